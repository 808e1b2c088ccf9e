/*
 * On start, for each item of rubikCube, swaps the MeshCollider of each leading child named "Quad"
 * for a new flat BoxCollider child and snaps the quad's position.
 */
using UnityEngine;

public class TestController : MonoBehaviour
{
    public RubikCube rubikCube;

    private void Start()
    {
        rubikCube.DoForEveryItem(item =>
        {
            for (int i = 0; i < item.transform.childCount; i++)
            {
                var child = item.transform.GetChild(i);
                // Stops at the first child not named "Quad"; any quads after it are left
                // unchanged.
                if (child.gameObject.name != "Quad")
                {
                    break;
                }
                Destroy(child.gameObject.GetComponent<MeshCollider>());

                var newLoc = child.localPosition;
                // Each axis becomes 0 when at most 0.5, otherwise 0.501; e.g. (0.2, 0.9, 0.5)
                // becomes (0, 0.501, 0).
                child.localPosition = new Vector3(newLoc.x <= 0.5f ? 0f : 0.501f,
                                                  newLoc.y <= 0.5f ? 0f : 0.501f,
                                                  newLoc.z <= 0.5f ? 0f : 0.501f);
                // With localScale 1.25 and a 1×1 size, the box spans 1.25×1.25 in the quad's space
                // and has zero depth.
                var colliderObj = new GameObject("Collider") { transform = { parent = child, localPosition = Vector3.zero, localRotation = Quaternion.identity, localScale = new Vector3(1.25f, 1.25f, 0) } };
                var boxCollider = colliderObj.AddComponent<BoxCollider>();
                boxCollider.size = new Vector3(1f, 1f, 0);
            }
        });
    }

    private void Update()
    {
    }
}
