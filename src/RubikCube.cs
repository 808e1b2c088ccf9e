/*
 * Drives a cube puzzle made of center, edge and corner cubies. Mouse drags, move strings,
 * scrambles and undo all end in Rotate, which picks one layer's cubies by angle tests and turns
 * them about the cube's position. A turn happens either at once through Transform.RotateAround or
 * as an animation by a RubikCubeAxisRotateHelper, and only one animation can run at a time. When
 * an animation ends, the layout is snapshotted into a RubikCubeInfo, rounded, written back, and
 * onCubeRotateCallback fires. Each accepted turn not flagged as undo is appended to the history
 * that Undo pops from the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Torvavex;

public class RubikCube : MonoBehaviour
{
    /// <summary>
    /// Raised with null event args after an animated turn has been snapped into place; instant
    /// turns do not raise it.
    /// </summary>
    public EventHandler<EventArgs> onCubeRotateCallback;
    /// <summary>
    /// Put on stickers whose colors are hidden; shown stickers get each cubie's own cached material
    /// back instead.
    /// </summary>
    public Material hideCubeQuadMaterial;
    
    /// <summary>
    /// RubikCubeInfo reads these lists by index and expects at least 6 centers, 12 edges and 8
    /// corners, so their order must stay the same between snapshots.
    /// </summary>
    public List<RubikCubeItem> centerCubeItems = new List<RubikCubeItem>();
    public List<RubikCubeItem> edgeCubeItems = new List<RubikCubeItem>();
    public List<RubikCubeItem> cornerCubeItems = new List<RubikCubeItem>();
    
    /// <summary>
    /// 是否允许转动
    /// </summary>
    public bool rotatable = true;
    /// <summary>
    /// Its finished flag is the lock that stops a second animated turn, or an undo, from starting
    /// while one is running.
    /// </summary>
    RubikCubeAxisRotateHelper rotateHelper = new RubikCubeAxisRotateHelper();

    /// <summary>
    /// 历史记录只保存正向转动的结果(小动画不保存)
    /// </summary>
    List<RotateActionInfo> rotateActionHistory = new List<RotateActionInfo>();
    /// <summary>
    /// Captured in Awake; ResetPosition writes it back.
    /// </summary>
    RubikCubeInfo originPositionInfo;
    /// <summary>
    /// Refilled from the live cubies after each animation and written straight back, which rounds
    /// away drift from the tween.
    /// </summary>
    RubikCubeInfo currentPositionInfo;
    
    /// <summary>
    /// Collider pressed at the start of a drag, or null when no drag is active; it is cleared after
    /// one turn, so a single drag makes at most one move.
    /// </summary>
    Collider startTouchQuad;
    
    /// <summary>
    /// Both snapshots come from the cubies' starting transforms, so the lists must already be
    /// filled when Awake runs.
    /// </summary>
    public void Awake()
    {
        originPositionInfo = new RubikCubeInfo(this);
        currentPositionInfo = new RubikCubeInfo(this);
        rotateHelper.animationCompleteAction += OnHandleRotateAnimationFinish;
    }

    /// <summary>
    /// A drag is a press on a collider under this cube followed by the pointer reaching a different
    /// collider under it; the world positions of those two colliders become the turn's from and to
    /// points.
    /// </summary>
    private void Update()
    {
        if (rotatable)
        {
            if (startTouchQuad==null&&Input.GetMouseButtonDown(0))
            {
                if (startTouchQuad == null)
                {
                    var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // The ray is 1000 units long and uses the main camera's culling mask as its
                    // layer mask; a hit counts only when Utils.HasChild accepts the hit transform
                    // for this cube.
                    if (Physics.Raycast(ray, out var quad, 1000f, Camera.main.cullingMask))
                    {
                        if (Utils.HasChild(gameObject,quad.collider.transform))
                        {
                            startTouchQuad = quad.collider;
                        }
                    }
                }
                else
                {
                    startTouchQuad = null;
                }

            }
            
            // The release check runs before the drag check, so a release in the same frame cancels
            // the drag without a turn.
            if (Input.GetMouseButtonUp(0))
            {
                startTouchQuad = null;
            }
            if (startTouchQuad!=null)//方块还是按下状态
            {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out var quad, 1000f, Camera.main.cullingMask))
                {
                    if (Utils.HasChild(gameObject,quad.collider.transform))
                    {
                        // Staying on the pressed collider does nothing; the turn fires on the
                        // first frame the ray lands on another collider of the cube.
                        if (startTouchQuad != quad.collider)
                        {
                            AudioController.instance.PlayRotate(true);
                            TryToRotate(startTouchQuad.transform.position, quad.collider.transform.position);
                            startTouchQuad = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// R.U.F.L.D.B.r.u.f.l.d.b.x.y.z.M.E.S
    /// </summary>
    /// <param name="algorithms"></param>
    public bool Rotate(String algorithms, AxisName rFace = AxisName.X, AxisName uFace = AxisName.Y,
        AxisName fFace = AxisName.Z)
    {
        // Every parsed move is applied instantly with duration -1, and each one is still added to
        // the undo history. While a turn animates, none is applied and false is returned.
        var list = RotateActionInfo.ParseAlgorithms(algorithms, rFace, uFace, fFace);
        foreach (var v in list)
        {
            // A refused move ends the loop, and the moves before it stay applied and recorded.
            if (!Rotate(v.axis, v.floor, v.angle, -1f))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Finds the layer that holds both points by testing each center's forward for being within 0.5
    /// degrees of perpendicular to the points' offsets. The first pass measures from the center
    /// cubie itself, which gives that center's outer layer (floor 0). If that fails, the second
    /// pass measures from the cube's position, which gives the middle slice (floor 1). If neither
    /// pass matches, the drag is ignored.
    /// </summary>
    void TryToRotate(Vector3 from, Vector3 to)
    {
        //在方块的自身坐标系中
        //先尝试获取同时垂直的方块面
        RubikCubeItem centerItem = centerCubeItems.Find(item =>
        {
            var fromAngle = Vector3.Angle(item.transform.forward, (from - item.transform.position));
            var toAngle = Vector3.Angle(item.transform.forward, (to - item.transform.position));
            return fromAngle > 89.5 &&
                   fromAngle < 90.5 &&
                   toAngle > 89.5 &&
                   toAngle < 90.5;
        });
        bool edgeItem = centerItem == null;
        //没找到对应的面
        if (centerItem == null)
        {
            centerItem = centerCubeItems.Find(item =>
            {
                var fromAngle = Vector3.Angle(item.transform.forward, (from - transform.position));
                var toAngle = Vector3.Angle(item.transform.forward, (to - transform.position));
                return fromAngle > 89.5 &&
                       fromAngle < 90.5 &&
                       toAngle > 89.5 &&
                       toAngle < 90.5;
            });
        }

        if (centerItem == null)
        {
            return;
        }

        if (edgeItem)//边棱块
        {
            // The cross product of the pivot-to-start offset and the drag vector sets the sign:
            // within 0.5 degrees of the center's outward direction gives +90, anything else gives
            // -90. Reversing the drag flips the cross product and so flips the angle.
            Vector3 fromTo = Vector3.Cross(from - transform.position, to - from);
            float angle = (Vector3.Angle(fromTo, centerItem.transform.position - transform.position) < 0.5 ? 1 : -1) * 90;
            // Floor 1 around the axis nearest the center's forward is the middle slice.
            Rotate(GetNearestAxis(centerItem.transform.forward), new int[] { 1 }, angle);
        }
        else
        {
            Vector3 fromTo = Vector3.Cross(from - centerItem.transform.position, to - from);
            float angle = (Vector3.Angle(fromTo, centerItem.transform.position - transform.position) < 0.5 ? 1 : -1) * 90;
            // Floor 0 selects the layer of the center closest to that axis direction, which is
            // this center when its forward lines up with the axis.
            Rotate(GetNearestAxis(centerItem.transform.forward), new int[] { 0 }, angle);
        }
    }
    
    
    /// <summary>
    /// Linear scan for the center nearest the main camera; ties keep the earlier index, and an
    /// empty list throws.
    /// </summary>
    RubikCubeItem GetNearestCenterItem()
    {
        RubikCubeItem nearest = centerCubeItems[0];
        float dis = Vector3.Distance(Camera.main.transform.position, nearest.transform.position);
        for (int i = 1; i < centerCubeItems.Count; i++)
        {
            float temp = Vector3.Distance(Camera.main.transform.position, centerCubeItems[i].transform.position);
            if (temp < dis)
            {
                dis = temp;
                nearest = centerCubeItems[i];
            }
        }
        return nearest;
    }
    
    /// <summary>
    /// Turns the middle slice 90 degrees about the axis nearest to cross(center forward,
    /// direction). The bool returned by Rotate is not passed on.
    /// </summary>
    public void RotateCenter(RubikCubeItem facingCenter, Vector3 direction,float duration = 0.3f,bool isUndo = false)
    {
        Rotate(GetNearestAxis(Vector3.Cross(facingCenter.transform.forward, direction)), new int[] { 1 }, 90,duration,isUndo);
    }

    /// <summary>
    /// Returns false without recording while an animation runs. Otherwise it records the move
    /// (unless isUndo is set), gathers the cubies of every listed floor and turns them. The helper
    /// calls must come in this order: ReadyToRotate, then AddItem, then StartRotate.
    /// </summary>
    public bool Rotate(AxisName axisName, int[] floor, float angle, float duration = 0.3f,bool isUndo = false)
    {
        if (!rotateHelper.IsAnimationFinished())
        {
            return false;
        }
        
        if (!isUndo)
        {
            rotateActionHistory.Add(new RotateActionInfo(axisName, floor, angle));
        }
        List<Transform> needRotateItems = new List<Transform>();
        foreach (var v in floor)
        {
            needRotateItems.AddRange(GetItemToRotate(axisName,v));
        }
        Vector3 axis = GetAxis(axisName);
        // This path neither snaps the cubies nor raises onCubeRotateCallback; only a finished
        // animation does that.
        if (duration < 0)//没有动画
        {
            for (int i = 0; i < needRotateItems.Count; i++)
            {
                needRotateItems[i].RotateAround(transform.position, axis, angle);
            }
        }
        else
        {
            rotateHelper.ReadyToRotate(this);
            for (int i = 0; i < needRotateItems.Count; i++)
            {
                rotateHelper.AddItem(needRotateItems[i]);
            }
            // The pivot is tweened in the cube's local frame, so GetHandleRotation turns the world
            // axis into an Euler triple on one local axis.
            rotateHelper.StartRotate(GetHandleRotation(axis,angle),duration);
        }
        return true;
    }

    /// <summary>
    /// Floor 0 takes the center nearest +axis as its reference point, and any floor other than 0 or
    /// 1 takes the center nearest -axis. Floor 1 uses the cube's position. A cubie belongs to the
    /// layer when its offset from the reference is within 0.5 degrees of perpendicular to the axis.
    /// </summary>
    public List<Transform> GetItemToRotate(AxisName axisName, int floor)
    {
        List<Transform> ret = new List<Transform>();
        //找到旋转的方块
        Vector3 axis = GetAxis(axisName);
        //找到经过旋转轴的中心方块,作为一个比较的参考方块,用于区分center的方块是否要旋转
        Vector3 forwardAxisObjectPosition = transform.position;
        if (floor != 1)//正或负方向
        {
            // The reference center is added directly because its zero offset from itself gets an
            // angle of 0 from Vector3.Angle, so the test below would leave it out.
            var tempAxisItem = GetCenterItem(floor==0 ? axis : -axis);
            ret.Add(tempAxisItem.transform);
            forwardAxisObjectPosition = tempAxisItem.transform.position;
        }
        else//1层的时候,不是只有中心方块,可以说从任何一个中心方块看过去,都是层1
        {
            // Centers lying on the axis give 0 or 180 degrees and are left out, so only the ring
            // of centers around the axis is kept.
            foreach (var v in centerCubeItems)
            {
                float angle = Vector3.Angle(v.transform.position-forwardAxisObjectPosition,axis);
                if (angle < 90.5 && angle > 89.5)
                {
                    ret.Add(v.transform);
                }
            }
        }

        //与旋转轴垂直的边边块 和 角角块
        foreach (var v in edgeCubeItems)
        {
            float angle = Vector3.Angle(v.transform.position-forwardAxisObjectPosition,axis);
            if (angle < 90.5 && angle > 89.5)
            {
                ret.Add(v.transform);
            }
        }

        // On a 3x3 layout with unit spacing, an outer layer collects 1 center, 4 edges and 4
        // corners, and the middle slice collects 4 centers, 4 edges and no corners.
        foreach (var v in cornerCubeItems)
        {
            float angle = Vector3.Angle(v.transform.position-forwardAxisObjectPosition,axis);
            if (angle < 90.5 && angle > 89.5)
            {
                ret.Add(v.transform);
            }
        }

        return ret;
    }

    /// <summary>
    /// Visits centers, then edges, then corners, each in list order.
    /// </summary>
    public void DoForEveryItem(Action<RubikCubeItem> action)
    {
        for (int i = 0; i < centerCubeItems.Count; i++)
        {
            action.Invoke(centerCubeItems[i]);
        }

        for (int i = 0; i < edgeCubeItems.Count; i++)
        {
            action.Invoke(edgeCubeItems[i]);
        }

        for (int i = 0; i < cornerCubeItems.Count; i++)
        {
            action.Invoke(cornerCubeItems[i]);
        }
    }
    
    /// <summary>
    /// True for the center itself. Otherwise it is true when the other cubie lies, within 0.5
    /// degrees, in the plane through the center that is perpendicular to cross(center forward,
    /// direction).
    /// </summary>
    bool IsItemOnCenterFloor(RubikCubeItem centerItem, RubikCubeItem other, Vector3 direction)
    {
        if (centerItem == other)
        {
            return true;
        }

        Vector3 axis = Vector3.Cross(centerItem.transform.forward, direction);
        
        var angle = Vector3.Angle(other.transform.position-centerItem.transform.position,axis);
        return angle < 90.5 && angle > 89.5;
    }
    
    public Vector3 GetAxis(AxisName name)
    {
        return Utils.GetAxisByName(transform, name);
    }

    /// <summary>
    /// Picks the name whose GetAxis vector has the largest dot product with v, checked in the order
    /// X, Y, Z, R_X, R_Y, R_Z. The strict comparison keeps the earlier name on a tie, so a zero
    /// vector gives X.
    /// </summary>
    public AxisName GetNearestAxis(Vector3 v)
    {
        AxisName retAxis = AxisName.X;
        float maxDot = Vector3.Dot(GetAxis(AxisName.X), v);
        float currentDot = Vector3.Dot(GetAxis(AxisName.Y), v);
        if (currentDot > maxDot)
        {
            retAxis = AxisName.Y;
            maxDot = currentDot;
        }
        currentDot = Vector3.Dot(GetAxis(AxisName.Z), v);
        if (currentDot > maxDot)
        {
            retAxis = AxisName.Z;
            maxDot = currentDot;
        }
        currentDot = Vector3.Dot(GetAxis(AxisName.R_X), v);
        if (currentDot > maxDot)
        {
            retAxis = AxisName.R_X;
            maxDot = currentDot;
        }
        currentDot = Vector3.Dot(GetAxis(AxisName.R_Y), v);
        if (currentDot > maxDot)
        {
            retAxis = AxisName.R_Y;
            maxDot = currentDot;
        }
        currentDot = Vector3.Dot(GetAxis(AxisName.R_Z), v);
        if (currentDot > maxDot)
        {
            retAxis = AxisName.R_Z;
        }

        return retAxis;
    }

    /// <summary>
    /// Returns the center whose forward makes the smallest angle with faceTo; ties keep the earlier
    /// index, and an empty list throws.
    /// </summary>
    public RubikCubeItem GetCenterRubikCubeItem(Vector3 faceTo)
    {
        var item = centerCubeItems[0];
        var shortest = Vector3.Angle(item.transform.forward, faceTo);
        for (int i = 1; i < centerCubeItems.Count; i++)
        {
            var current = centerCubeItems[i];
            var len = Vector3.Angle(current.transform.forward, faceTo);
            if (len < shortest)
            {
                shortest = len;
                item = current;
            }
        }

        return item;
    }

    /// <summary>
    /// Returns the first center that holds the color, or null when none does.
    /// </summary>
    public RubikCubeItem GetCenterItemByColor(RubikColor color)
    {
        foreach (var item in centerCubeItems)
        {
            if (item.HasColor(color))
            {
                return item;
            }
        }

        return null;
    }
    
    
    /// <summary>
    /// 随机打乱魔方
    /// </summary>
    /// <param name="step">转动次数</param>
    public void Upset(int step)
    {
        // The index is 0 to 5, because the float Random.Range includes its 5.999 maximum and the
        // cast truncates it. Each new axis is redrawn until it is within 0.5 degrees of
        // perpendicular to the previous one, so two turns in a row never share or reverse an axis.
        var preAxis = centerCubeItems[(int) UnityEngine.Random.Range(0, 5.999f)].transform.forward;
        var axis=preAxis;
        // A step of zero or less does nothing.
        while (step-- > 0)
        {
            float angle = 0;
            while (angle < 89.5 || angle > 90.5)
            {
                axis = centerCubeItems[(int) UnityEngine.Random.Range(0, 5.999f)].transform.forward;
                angle = Vector3.Angle(axis, preAxis);
            }
            // The floor is 0, 1 or 2 because the int overload excludes 3, and the angle is plus or
            // minus 90. Each accepted turn is added to the history, so Undo can step back through
            // the scramble.
            Rotate(GetNearestAxis(axis), new int[] { UnityEngine.Random.Range(0,3) }, (UnityEngine.Random.Range(0f,1f)>0.5f?-1:1) * 90, -1f);//瞬间即完成
            preAxis = axis;
        }
    }

    /// <summary>
    /// 获取与指定块所在面同一平面的所有边边块，包括边边块的指定块
    /// </summary>
    /// <param name="centerItem"></param>
    /// <returns></returns>
    List<RubikCubeItem> GetEdgeItemInFace(RubikCubeItem centerItem)
    {
        List<RubikCubeItem> list = new List<RubikCubeItem>();
        for (int i = 0; i < edgeCubeItems.Count; i++)
        {
            // On a 3x3 layout this keeps the face's 4 edges.
            float angle = Vector3.Angle(edgeCubeItems[i].transform.position - centerItem.transform.position, centerItem.transform.forward);
            if (angle > 89.5f && angle < 90.5f)
            {
                list.Add(edgeCubeItems[i]);
            }
        }
        return list;
    }
    
    /// <summary>
    /// Fails when the history is empty or an animation is running. The entry is removed first, then
    /// the reverse turn runs animated for 0.3 s with isUndo set, so it is not recorded again. The
    /// animation check above ensures Rotate accepts it.
    /// </summary>
    public bool Undo()
    {
        if (rotateActionHistory.Count == 0 || !rotateHelper.IsAnimationFinished())
        {
            return false;
        }
        
        
        var lastIndex = rotateActionHistory.Count - 1;
        var last = rotateActionHistory[lastIndex];
        rotateActionHistory.RemoveAt(lastIndex);
        Rotate(last.axis, last.floor, -last.angle, 0.3f,true);
        return true;
    }

    /// <summary>
    /// Returns a new list with the same entries, so adding to it or removing from it leaves the
    /// history unchanged.
    /// </summary>
    public List<RotateActionInfo> GetRotateActionHistory()
    {
        List<RotateActionInfo> ret = new List<RotateActionInfo>();
        for (int i = 0; i < rotateActionHistory.Count; i++)
        {
            ret.Add(rotateActionHistory[i]);
        }
        return ret;
    }

    /// <summary>
    /// Replaces the whole history with the entries of list in their order, for example a list saved
    /// earlier by GetRotateActionHistory.
    /// </summary>
    public void SetRotateActionHistory(List<RotateActionInfo> list)
    {
        rotateActionHistory.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            rotateActionHistory.Add(list[i]);
        }
    }
    
    /// <summary>
    /// SaveInfo rounds positions to integers and angles to multiples of 90, and ApplyToCube writes
    /// those values back, so the tween's rounding error is removed before listeners are told.
    /// </summary>
    void OnHandleRotateAnimationFinish(object sender, EventArgs args)
    {
        currentPositionInfo.SaveInfo(this);
        currentPositionInfo.ApplyToCube(this);
        if (onCubeRotateCallback != null)
        {
            onCubeRotateCallback.Invoke(this, null);
        }
    }
    
    /// <summary>
    /// Writes back the layout captured in Awake and empties the undo history.
    /// </summary>
    public void ResetPosition()
    {
        rotateActionHistory.Clear();
        originPositionInfo.ApplyToCube(this);
    }

    /// <summary>
    /// A nearest name of X, Y or Z puts angle on that component, and an R_ name puts -angle on it.
    /// For example, an axis nearest R_Y with angle 90 gives (0, -90, 0).
    /// </summary>
    public Vector3 GetHandleRotation(Vector3 centerForward, float angle)
    {
        switch (GetNearestAxis(centerForward))
        {
            case AxisName.X: return new Vector3(angle, 0, 0); 
            case AxisName.Y: return new Vector3(0, angle, 0); 
            case AxisName.Z: return new Vector3(0, 0, angle); 
            case AxisName.R_X: return new Vector3(-angle, 0, 0); 
            case AxisName.R_Y: return new Vector3(0, -angle, 0); 
            case AxisName.R_Z: return new Vector3(0, 0, -angle);
            default:
                return Vector3.zero;
        }
    }

    public void ClearUndoHistory()
    {
        rotateActionHistory.Clear();
    }

    public RubikCubeItem GetCenterItem(Vector3 direction)
    {
        RubikCubeItem item = centerCubeItems[0];
        var shortest = Vector3.Angle(direction, item.transform.forward);
        for (int i = 1; i < centerCubeItems.Count; i++)
        {
            var current = centerCubeItems[i];
            var len = Vector3.Angle(direction, current.transform.forward);
            if (len < shortest)
            {
                shortest = len;
                item = current;
            }
        }

        return item;
    }

    /// <summary>
    /// Does nothing unless a RotateByFinger component is on the same GameObject;
    /// SetFingerRotateEnable follows the same rule.
    /// </summary>
    public void StartAutoRotate(Vector3 axis, float speed, float drag)
    {
        RotateByFinger rotateByFinger = GetComponent<RotateByFinger>();
        if (rotateByFinger == null)
        {
            return;
        }
        rotateByFinger.SetStartSpeed(axis,speed,drag);
    }

    public void SetFingerRotateEnable(bool enable)
    {
        RotateByFinger rotateByFinger = GetComponent<RotateByFinger>();
        if (rotateByFinger == null)
        {
            return;
        }
        rotateByFinger.fingerEnable = enable;
    }

    /// <summary>
    /// A center holding the color is required, because FindCenterItemByColor returns null otherwise
    /// and the call on the result throws.
    /// </summary>
    public AxisName GetAxisByCenterColor(RubikColor color)
    {
        return GetNearestAxis(FindCenterItemByColor(color).GetColorFace(color));
    }

    public RubikCubeItem FindCenterItemByColor(RubikColor color)
    {
        return centerCubeItems.Find(i => i.HasColor(color));
    }

    /// <summary>
    /// Every sticker is set on each call: colors in list get hideCubeQuadMaterial, and all others
    /// get their own material back.
    /// </summary>
    public void HideColor(List<RubikColor> list)
    {
        DoForEveryItem(item =>
        {
            item.HideColor(list,this.hideCubeQuadMaterial);
        });
    }

    /// <summary>
    /// Shows only the listed colors and hides every other color on every cubie.
    /// </summary>
    public void ShowColor(List<RubikColor> list)
    {
        DoForEveryItem(item =>
        {
            item.ShowColor(list,this.hideCubeQuadMaterial);
        });
    }

    public RubikColor GetCenterColor(AxisName axis)
    {
        var item = GetCenterItem(Utils.GetAxisByName(transform, axis));
        // Reads colorFace[0], so the center found must list at least one color.
        return item.colorFace[0];
    }
}
