/*
 * Numbers six axis names 0 to 5: X, Y, Z, then R_X, R_Y, R_Z.
 */
using UnityEngine;

public enum AxisName {
    X = 0,
    Y = 1,
    Z = 2,
    R_X = 3,
    R_Y = 4,
    R_Z = 5,
}
