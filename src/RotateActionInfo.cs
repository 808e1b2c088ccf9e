/*
 * Describes one cube turn as an axis, the layers to turn and a signed angle in degrees.
 * ParseAlgorithms builds lists of these from move notation: letters choose face and layers, a
 * prime reverses direction, and 2 or 3 repeat a move. Parenthesised groups are kept on a stack so
 * a whole group can be repeated. Repeats are deep copies, so ReverseRotateActionInfoList, which
 * negates angles in place, never flips the same object twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Torvavex;

public class RotateActionInfo {
    public AxisName axis;
    /// <summary>
    /// Layer indices counted inward from the turned face: 0 is that face, 1 the middle, 2 the far
    /// side.
    /// </summary>
    public int[] floor;
    /// <summary>
    /// Degrees; the sign sets direction.
    /// </summary>
    public float angle;

    private RotateActionInfo() {}

    public RotateActionInfo(AxisName axis, int[] floor, float angle) {
        this.axis = axis;
        this.angle = angle;
        this.floor = floor;
    }

    /// <summary>
    /// Deep copy: the floor array is duplicated too, so changing one copy never affects another.
    /// </summary>
    public RotateActionInfo Copy() {
        int[] newFloor = new int[floor.Length];
        for (int i = 0; i < newFloor.Length; i++) {
            newFloor[i] = floor[i];
        }
        return new RotateActionInfo() {
            axis = axis,
            floor = newFloor,
            angle = angle
        };
    }

    public static List<RotateActionInfo> CopyList(List<RotateActionInfo> list) {
        List<RotateActionInfo> newList = new List<RotateActionInfo>();
        foreach (RotateActionInfo rotateActionInfo in list) {
            newList.Add(rotateActionInfo.Copy());
        }
        return newList;
    }

    /// <summary>
    /// Turns a sequence into its inverse in place by negating each angle and reversing the order,
    /// so [R, U] becomes [U', R'].
    /// </summary>
    public static void ReverseRotateActionInfoList(List<RotateActionInfo> list) {
        foreach (RotateActionInfo rotateActionInfo in list) {
            rotateActionInfo.angle *= -1;
        }
        list.Reverse();
    }

    /// <summary>
    /// rFace, uFace and fFace choose the axes for R, U and F; L, D and B use the opposite axes. For
    /// example, "R U' (R U)2" gives R 90, U -90, then R 90 and U 90 twice, six actions in all.
    /// </summary>
    public static List<RotateActionInfo> ParseAlgorithms(string algorithms, AxisName rFace = AxisName.X, AxisName uFace = AxisName.Y, AxisName fFace = AxisName.Z){
        RotateActionInfo rotateAction;
        List<RotateActionInfo> actionInfoList = new List<RotateActionInfo>();
        // Spaces are removed first so that modifiers sit directly after their letter or
        // parenthesis.
        algorithms = algorithms.Replace(" ", string.Empty);

        actionInfoList.Clear();
        // Each opening parenthesis pushes a new list; the bottom list collects the top-level
        // moves.
        Stack<List<RotateActionInfo>> stack = new Stack<List<RotateActionInfo>>();
        stack.Push(new List<RotateActionInfo>());

        char[] alg = algorithms.ToCharArray();
        for(int i = 0; i < alg.Length; ){
            if(alg[i] == '(' || alg[i] == ')'){
                if(alg[i] == ')'){
                    // A closing parenthesis appends the group to its parent; a following 2 adds
                    // one more copy and 3 adds two more.
                    List<RotateActionInfo> popList = stack.Pop();
                    stack.Peek().AddRange(popList);
                    i++;
                    if(i < alg.Length && alg[i] == '2'){
                        stack.Peek().AddRange(CopyList(popList));
                        i ++;
                    }
                    if(i < alg.Length && alg[i] == '3'){
                        stack.Peek().AddRange(CopyList(popList));
                        stack.Peek().AddRange(CopyList(popList));
                        i ++;
                    }
                }else{
                    if(alg[i] == '('){
                        stack.Push(new List<RotateActionInfo>());
                    }
                    i++;
                }
                continue;
            }
            switch (alg[i]) {
                case 'R':
                    rotateAction = new RotateActionInfo(rFace, new int[1] { 0 }, 90);
                    break;
                case 'r':
                    rotateAction = new RotateActionInfo(rFace, new int[2] { 0, 1 }, 90);
                    break;
                case 'l':
                    rotateAction = new RotateActionInfo(Utils.GetOppositeAxisName(rFace), new int[2] { 0, 1 }, 90);
                    break;
                case 'L':
                    rotateAction = new RotateActionInfo(Utils.GetOppositeAxisName(rFace), new int[1] { 0 }, 90);
                    break;
                case 'M':
                    // Middle slice: layer 1 counted from the R side, turned against R.
                    rotateAction = new RotateActionInfo(rFace, new int[1] { 1 }, -90);
                    break;

                case 'U':
                    rotateAction = new RotateActionInfo(uFace, new int[1] { 0 }, 90);
                    break;
                case 'u':
                    rotateAction = new RotateActionInfo(uFace, new int[2] { 0, 1 }, 90);
                    break;
                case 'D':
                    rotateAction = new RotateActionInfo(Utils.GetOppositeAxisName(uFace), new int[1] { 0 }, 90);
                    break;
                case 'd':
                    rotateAction = new RotateActionInfo(Utils.GetOppositeAxisName(uFace),new int[2] { 0, 1 }, 90);
                    break;

                case 'F':
                    rotateAction = new RotateActionInfo(fFace, new int[1] { 0 }, 90);
                    break;
                case 'f':
                    rotateAction = new RotateActionInfo(fFace, new int[2] { 0, 1 }, 90);
                    break;
                case 'B':
                    rotateAction = new RotateActionInfo(Utils.GetOppositeAxisName(fFace), new int[1] { 0 }, 90);
                    break;
                case 'b':
                    rotateAction = new RotateActionInfo(Utils.GetOppositeAxisName(fFace), new int[2] { 0, 1 }, 90);
                    break;

                // Lowercase x, y and z turn all three layers, rotating the whole cube.
                case 'x':
                    rotateAction = new RotateActionInfo(rFace, new int[3] { 0, 1, 2 }, 90);
                    break;
                case 'y':
                    rotateAction = new RotateActionInfo(uFace, new int[3] { 0, 1, 2 }, 90);
                    break;
                case 'z':
                    rotateAction = new RotateActionInfo(fFace, new int[3] { 0, 1, 2 }, 90);
                    break;
                default:
                    // Any unknown character stops parsing; actionInfoList is still empty at this
                    // point, so the whole result is empty.
                    Debug.LogError("Unknown algorithms char '" + alg[i] + "'");
                    return actionInfoList;
            }
            i ++;
            // The prime is applied before repeats are copied, so R'2 means two reversed turns.
            if(i < alg.Length && alg[i] == '\''){
                rotateAction.angle *= -1;
                i ++;
            }
            stack.Peek().Add(rotateAction);
            if(i < alg.Length && alg[i] == '2'){
                stack.Peek().Add(rotateAction.Copy());
                i ++;
            }
            if(i < alg.Length && alg[i] == '3'){
                stack.Peek().Add(rotateAction.Copy());
                stack.Peek().Add(rotateAction.Copy());
                i ++;
            }
        }
        actionInfoList.AddRange(stack.Peek());
        return actionInfoList;
    }
}
