/*
 * Builds and starts a looping DOTween sequence on target when this object starts.
 */
using UnityEngine;
using DG.Tweening;
public class Sequences : MonoBehaviour
{

    public Transform target;
    private void Start()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(target.DOMoveY(2, 1));  // 上移
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));  // 一边上移一边旋转
        sequence.Append(target.DOScaleY(0.2f, 1));  // 拉伸立方体
        // Placed after both Append calls so Duration() already reads 2 seconds and the drift spans
        // the whole sequence.
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration()).SetRelative());  // 从起始时间开始右移动（全程执行）
        sequence.SetLoops(4, LoopType.Yoyo);  // 设置序列动画的循环次数，类型
    }
}
