// Stand-in for Unity's camera, raycasts, input, time and screen: a perspective camera and box
// colliders hit by rays, fed by the mouse and keys that the host passes to Player.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        /// <summary>The first camera on an active object.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView { get; set; } = 60;
        /// <summary>Every object is in the default layer here, so the mask selects nothing away.</summary>
        public int cullingMask { get; set; } = -1;

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * View(position, 1));

        /// <summary>z is the depth in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * View(position, position.z);

        Vector3 View(Vector3 screen, float depth)
        {
            float height = System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
            return new Vector3((screen.x / Screen.width * 2 - 1) * height * Screen.width / Screen.height,
                (screen.y / Screen.height * 2 - 1) * height, depth);
        }
    }

    public class Collider : Component
    {
        internal virtual bool Hit(Ray ray, out float distance)
        {
            distance = 0;
            return false;
        }
    }

    /// <summary>Has no shape here and is never hit.</summary>
    public class MeshCollider : Collider { }

    public class BoxCollider : Collider
    {
        /// <summary>In the transform's space, scaled with it; a zero thickness is a flat box.</summary>
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool Hit(Ray ray, out float distance)
        {
            float near = 0, far = float.MaxValue;
            Vector3 scale = transform.lossyScale, toCentre = transform.position - ray.origin;
            Vector3[] axes = { transform.right, transform.up, transform.forward };
            float[] halves = { scale.x * size.x, scale.y * size.y, scale.z * size.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float half = Mathf.Abs(halves[i]) / 2 + 1e-4f;
                float offset = Vector3.Dot(toCentre, axes[i]), speed = Vector3.Dot(ray.direction, axes[i]);
                if (Mathf.Abs(speed) < 1e-9f)
                {
                    if (Mathf.Abs(offset) > half)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (offset - half) / speed, t2 = (offset + half) / speed;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            distance = near;
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest collider on an active object that the ray hits within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.Hit(ray, out float distance) && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class Screen
    {
        public static int width => 640;
        public static int height => 480;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        /// <summary>In pixels from the bottom left of the screen.</summary>
        public static Vector3 mousePosition => Player.mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && Player.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Player.mouseUp;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == Player.key;
    }

    public static class Time
    {
        /// <summary>The length of this frame, or of the fixed step inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>Seconds since the launch, at the start of this frame.</summary>
        public static float time { get; internal set; }
    }
}
