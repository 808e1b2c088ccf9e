/*
 * Stores an int shifted by a random bias of 0 or int.MaxValue; Get subtracts the bias, and
 * unchecked wraparound restores the original exactly.
 */
using UnityEngine;
using System;
[System.Serializable]
public class SecurityIntValue
{
    //幫未來可能公開變數保護
    private int value;
    private int bias;

    public SecurityIntValue(int value)
    {
        bias = UnityEngine.Random.Range(0, 2) * int.MaxValue;
        this.value = value + bias;
    }

    public int Get()
    {
        return value - bias;
    }
}
