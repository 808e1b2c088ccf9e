/*
 * Holds a rounded copy of one transform's local state: position to the nearest integers and each
 * Euler angle to a multiple of 90. Small tween errors therefore do not affect Equals, which
 * compares all six integers.
 */
using UnityEngine;

[System.Serializable]
public class RubikCubeItemInfo
{
    public int px;
    public int py;
    public int pz;

    public int rx;
    public int ry;
    public int rz;
    
    public RubikCubeItemInfo(Transform t)
    {
        px = Mathf.RoundToInt(t.localPosition.x);
        py = Mathf.RoundToInt(t.localPosition.y);
        pz = Mathf.RoundToInt(t.localPosition.z);

        rx = RoundAngle(t.localEulerAngles.x);
        ry = RoundAngle(t.localEulerAngles.y);
        rz = RoundAngle(t.localEulerAngles.z);
    }

    /// <summary>
    /// For inputs from 0 to 360 the result is 0, 90, 180 or 270.
    /// </summary>
    int RoundAngle(float angle)
    {
        // Example: 89.7 becomes 90 and 359.9 becomes 0, so a full turn is always stored as 0.
        return Mathf.RoundToInt(angle / 90f) % 4 * 90;
    }

    public bool Equals(RubikCubeItemInfo info)
    {
        return info.px == this.px && info.py == py && info.pz == pz &&
               info.rx == rx && info.ry == ry && info.rz == rz;
    }
}
