/*
 * Abstract contract for a completion check and for hiding ignored colors with a material.
 */
using UnityEngine;

public abstract class RubikCubeCompleteCondition
{
    public abstract bool Complete();
    public abstract void HideIgnoreColor(Material ignoreMaterial);
}
