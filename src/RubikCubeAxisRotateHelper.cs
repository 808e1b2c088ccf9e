/*
 * Animates one layer turn. ReadyToRotate makes an empty pivot under the cube at its local origin,
 * AddItem reparents each cubie onto it, and StartRotate tweens the pivot's local rotation with
 * DOTween. On completion the cubies go back under the cube, the pivot is destroyed and
 * animationCompleteAction fires. While a tween runs, all three calls are ignored.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RubikCubeAxisRotateHelper
{
    public EventHandler<EventArgs> animationCompleteAction;
    
    Transform rotateObject;
    List<Transform> children = new List<Transform>();
    private bool animFinished = true;
    
    public void AddItem(Transform item)
    {
        // 动画未完成不接受添加
        if (!animFinished)
        {
            return;
        }
        
        if (rotateObject == null)
        {
            return;
        }
        children.Add(item);
        item.SetParent(rotateObject);
    }

    public void ReadyToRotate(RubikCube rubikCube)
    {
        // 动画未完成不接受添加
        if (!animFinished)
        {
            return;
        }
        
        rotateObject = new GameObject().transform;
        rotateObject.parent = rubikCube.transform;
        rotateObject.localPosition = Vector3.zero;
        rotateObject.localRotation = Quaternion.identity;
    }

    public void StartRotate(Vector3 value, float duration)
    {
        // 动画未完成不接受添加
        if (!animFinished)
        {
            return;
        }
        animFinished = false;
        rotateObject
            .DOLocalRotate(value, duration)
            .OnComplete(() =>
            {
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].parent = rotateObject.parent;
                }
                children.Clear();
                GameObject.Destroy(rotateObject.gameObject);
                animFinished = true;
                // It is invoked without a null check, so a subscriber must be present, as
                // RubikCube's Awake provides.
                animationCompleteAction.Invoke(this, null);
            })
            ;
    }

    public bool IsAnimationFinished()
    {
        return animFinished;
    }
}
