/*
 * While the left button is held after a press over this object's collider, the shadow is tweened
 * larger by scaleUpIndex in x and y. It shrinks back on release or on pointer exit.
 */
using UnityEngine;
using DG.Tweening;

public class ShadowButton : MonoBehaviour
{
    public Transform shadow;
    public Vector2 scaleUpIndex = new Vector2(1.05f, 1.05f);
    private Vector3 originScale = Vector3.one;
    private bool mouseOver;
    private bool isClick;

    private void Start()
    {
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && mouseOver)
        {
            // Read at each press, so the release restores this press's starting size: 1 becomes
            // 1.05, then 1.
            originScale = shadow.localScale;
            shadow.DOScale(new Vector3(originScale.x * scaleUpIndex.x, originScale.y * scaleUpIndex.y, originScale.z), 0.25f);
            isClick = true;
        }
        if (Input.GetMouseButtonUp(0) && isClick)
        {
            shadow.DOScale(originScale, 0.25f);
            isClick = false;
        }
    }

    private void OnMouseOver()
    {
        mouseOver = true;
    }

    private void OnMouseExit()
    {
        mouseOver = false;
        // Restoring here clears isClick, so the later release tweens nothing.
        if (isClick)
        {
            shadow.DOScale(originScale, 0.25f);
            isClick = false;
        }
    }
}
