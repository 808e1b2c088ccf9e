/*
 * Numbers six colors from 0 to 5, Yellow through Blue.
 */
using UnityEngine;

public enum RubikColor {
    Yellow = 0,
    White = 1,
    Red = 2,
    Orange = 3,
    Green = 4,
    Blue = 5,
}
