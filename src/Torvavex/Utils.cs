using System.Collections.Generic;
using UnityEngine;

namespace Torvavex
{
    /// <summary>
    /// Shared helpers for the cube: colours, axes by name, and tests on directions and children.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// A new list on every call, so callers may change their own copy.
        /// </summary>
        public static List<RubikColor> GetRubikCubeColorList()
        {
            return new List<RubikColor>
            {
                RubikColor.Yellow, RubikColor.White, RubikColor.Red, RubikColor.Orange, RubikColor.Green, RubikColor.Blue
            };
        }

        /// <summary>
        /// Yellow-white, red-orange and green-blue face each other.
        /// </summary>
        public static RubikColor GetOppositeColor(RubikColor color)
        {
            switch (color)
            {
                case RubikColor.Yellow: return RubikColor.White;
                case RubikColor.White: return RubikColor.Yellow;
                case RubikColor.Red: return RubikColor.Orange;
                case RubikColor.Orange: return RubikColor.Red;
                case RubikColor.Green: return RubikColor.Blue;
                default: return RubikColor.Green;
            }
        }

        /// <summary>
        /// The transform's right, up or forward; the R_ names give the negated one.
        /// </summary>
        public static Vector3 GetAxisByName(Transform transform, AxisName name)
        {
            switch (name)
            {
                case AxisName.X: return transform.right;
                case AxisName.Y: return transform.up;
                case AxisName.Z: return transform.forward;
                case AxisName.R_X: return -transform.right;
                case AxisName.R_Y: return -transform.up;
                default: return -transform.forward;
            }
        }

        public static AxisName GetOppositeAxisName(AxisName name)
        {
            return (AxisName)(((int)name + 3) % 6);
        }

        /// <summary>
        /// True when every vector is within half a degree of the first; an empty list gives true.
        /// </summary>
        public static bool IsTheSameDirection(List<Vector3> list)
        {
            foreach (var v in list)
            {
                if (Vector3.Angle(list[0], v) > 0.5f)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the transform is the object's own or one of its descendants.
        /// </summary>
        public static bool HasChild(GameObject gameObject, Transform transform)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t == gameObject.transform)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
