/*
 * Spins this object by dragging the pointer, with inertia after release. A press that passes the
 * touchArea raycast filter starts a drag. While dragging, each frame turns the object about an
 * axis perpendicular to the drag and to the camera line. Its speed is derived from how far the
 * pointer is from the average of its last ten positions. On release, FixedUpdate keeps spinning
 * and multiplies the speed by drag each step until it nearly stops; SetStartSpeed starts such a
 * spin directly.
 */
using UnityEngine;

using Torvavex;

public class RotateByFinger : MonoBehaviour {
    public TouchArea touchArea;

    public float rotateSpeed = 5f;

    public bool fingerEnable = true;

    private static readonly int SHAKE_SAMEPLE_COUNT = 10;
    /// <summary>
    /// Multiplier used only for the inertial spin, where it is applied together with
    /// Time.deltaTime.
    /// </summary>
    private static readonly float DRAG_INDEX = 30f;
    private static readonly float fingerDrag = 0.9f;

    private bool isDragging;

    private PositionQueue lastMouse = new PositionQueue(SHAKE_SAMEPLE_COUNT);

    private bool isMoving;

    private float drag = fingerDrag;
    private float lastSpeed;
    private Vector3 rotateAxis = Vector3.up;
    
    void FixedUpdate () {
        if(isMoving){
            // Speed shrinks by the drag factor each fixed step. With a factor of 0.9, a release
            // speed of 0.2 falls below 0.001 after 51 steps, and the spin ends.
            lastSpeed *= drag;
            transform.RotateAround(
                transform.position, 
                rotateAxis,
                lastSpeed * rotateSpeed * DRAG_INDEX * Time.deltaTime);
            if(Mathf.Abs(lastSpeed) < 0.001){
                isMoving = false;
            }
        }
    }

    void Update () {
		if(fingerEnable && Input.GetMouseButtonDown(0)){
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool flag = true;
            // InObject accepts presses whose ray hits this object or one of its children,
            // OutObject accepts the reverse, and Anywhere accepts every press.
            if(touchArea == TouchArea.InObject){
                RaycastHit hit;
                flag = Physics.Raycast(ray, out hit, 1000f, Camera.main.cullingMask)
                    && Utils.HasChild(gameObject, hit.collider.transform);
            }else if(touchArea == TouchArea.OutObject){
                RaycastHit hit;
                flag = Physics.Raycast(ray, out hit, 1000f, Camera.main.cullingMask)
                    && Utils.HasChild(gameObject, hit.collider.transform);
                flag = !flag;
            }
            if(flag){
                drag = fingerDrag;
                isDragging = true;
                isMoving = false;
                lastMouse.Clear();
                lastMouse.Push(GetMousePosition());
            }
        }else if(isDragging) {
            Vector3 currentMouse = GetMousePosition();
            // Speed is the square root of the pointer's distance from the recent average, so fast
            // drags speed up less than in proportion. A distance of 0.04 world units gives 0.2,
            // which is 1 degree per frame at rotateSpeed 5.
            lastSpeed = -Mathf.Pow(Vector3.Distance(lastMouse.Average(), currentMouse), 0.5f);
            Vector3 diff = currentMouse - lastMouse.Average();
            Vector3 cameraToObject = Camera.main.transform.position - transform.position;
            // An axis perpendicular to both the drag and the camera line makes the surface follow
            // the pointer across the screen.
            rotateAxis = Vector3.Cross(diff, cameraToObject);
            transform.RotateAround(
                transform.position,
                rotateAxis,
                lastSpeed * rotateSpeed);
            lastMouse.Push(currentMouse);
            if(Input.GetMouseButtonUp(0)){
                isDragging = false;
                isMoving = true;
            }
        }
	}

    private Vector3 GetMousePosition(){
        Vector3 p = Input.mousePosition;
        // Using the camera-to-object distance as depth puts the world point in the object's plane,
        // so drag distances are measured there.
        p.z = Vector3.Distance(transform.position, Camera.main.transform.position);
        return Camera.main.ScreenToWorldPoint(p);
    }

    public void SetStartSpeed(Vector3 axis, float speed, float drag) {
        this.drag = drag;
        isDragging = false;
        isMoving = true;
        lastSpeed = speed;
        rotateAxis = axis;
    }

    public enum TouchArea{
        InObject,
        OutObject,
        Anywhere
    }
}
