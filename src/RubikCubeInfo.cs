/*
 * Takes a snapshot of every cubie's local position and Euler angles, rounded by RubikCubeItemInfo,
 * in fixed arrays of 6 centers, 12 edges and 8 corners. SaveInfo and ApplyToCube pair entries with
 * the cube's lists by index, so a snapshot only fits a cube whose lists keep the same order and
 * have at least these counts. Saving and then applying snaps cubies to whole positions and
 * quarter-turn angles.
 */
using UnityEngine;

[System.Serializable]
public class RubikCubeInfo
{
    public RubikCubeItemInfo[] centerCubeInfo = new RubikCubeItemInfo[6];
    public RubikCubeItemInfo[] edgeCubeInfo = new RubikCubeItemInfo[12];
    public RubikCubeItemInfo[] cornerCubeInfo = new RubikCubeItemInfo[8];

    public RubikCubeInfo(RubikCube cube)
    {
        SaveInfo(cube);
    }
    
    public void SaveInfo(RubikCube cube)
    {
        for (int i = 0; i < 6; i++)
        {
            centerCubeInfo[i] = new RubikCubeItemInfo(cube.centerCubeItems[i].transform);
        }
        for (int i = 0; i < 12; i++)
        {
            edgeCubeInfo[i] = new RubikCubeItemInfo(cube.edgeCubeItems[i].transform);
        }
        for (int i = 0; i < 8; i++)
        {
            cornerCubeInfo[i] = new RubikCubeItemInfo(cube.cornerCubeItems[i].transform);
        }
    }
    
        
    /// <summary>
    /// Compares entry by entry at the same index through RubikCubeItemInfo.Equals and returns false
    /// at the first mismatch.
    /// </summary>
    public bool _IsSameInfo(RubikCubeInfo info)
    {
        for (int i = 0; i < 6; i++)
        {
            if (!info.centerCubeInfo[i].Equals(centerCubeInfo[i]))
            {
                return false;
            }
        }
        for (int i = 0; i < 12; i++)
        {
            if (!info.edgeCubeInfo[i].Equals(edgeCubeInfo[i]))
            {
                return false;
            }
        }
        for (int i = 0; i < 8; i++)
        {
            if (!info.cornerCubeInfo[i].Equals(cornerCubeInfo[i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Snapshots the cube as it is now and compares that snapshot with this one.
    /// </summary>
    public bool _IsSameInfo(RubikCube cube)
    {
        return new RubikCubeInfo(cube)._IsSameInfo(this);
    }
    
    /// <summary>
    /// Values go into local space, so the cubies must be direct children of the cube again, as they
    /// are after the helper's tween completes.
    /// </summary>
    public void ApplyToCube(RubikCube cube)
    {
        for (int i = 0; i < 6; i++)
        {
            cube.centerCubeItems[i].transform.localPosition =
                new Vector3(centerCubeInfo[i].px, centerCubeInfo[i].py, centerCubeInfo[i].pz);
            cube.centerCubeItems[i].transform.localEulerAngles =
                new Vector3(centerCubeInfo[i].rx, centerCubeInfo[i].ry, centerCubeInfo[i].rz);
        }
        for (int i = 0; i < 12; i++)
        {
            cube.edgeCubeItems[i].transform.localPosition =
                new Vector3(edgeCubeInfo[i].px, edgeCubeInfo[i].py, edgeCubeInfo[i].pz);
            cube.edgeCubeItems[i].transform.localEulerAngles =
                new Vector3(edgeCubeInfo[i].rx, edgeCubeInfo[i].ry, edgeCubeInfo[i].rz);
        }
        for (int i = 0; i < 8; i++)
        {
            cube.cornerCubeItems[i].transform.localPosition =
                new Vector3(cornerCubeInfo[i].px, cornerCubeInfo[i].py, cornerCubeInfo[i].pz);
            cube.cornerCubeItems[i].transform.localEulerAngles =
                new Vector3(cornerCubeInfo[i].rx, cornerCubeInfo[i].ry, cornerCubeInfo[i].rz);
        }
    }
}
