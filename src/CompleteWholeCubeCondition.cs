/*
 * Treats the whole cube as solved when each of the six colors faces a single direction across
 * every piece. The check stops at the first color that fails. HideIgnoreColor calls HideColor with
 * an empty list on every piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompleteWholeCubeCondition : RubikCubeCompleteCondition
{
    private List<RubikCubeItem> allItem = new List<RubikCubeItem>();
    public CompleteWholeCubeCondition(RubikCube cube)
    {
        // All pieces are gathered once here and reused by both methods.
        cube.DoForEveryItem((item) =>
        {
            allItem.Add(item);
        });
    }

    public override bool Complete()
    {
        return RubikCubeItem.IsColorFacingSameDirection(allItem, RubikColor.Yellow, false) &&
            RubikCubeItem.IsColorFacingSameDirection(allItem, RubikColor.White, false) &&
            RubikCubeItem.IsColorFacingSameDirection(allItem, RubikColor.Red, false) &&
            RubikCubeItem.IsColorFacingSameDirection(allItem, RubikColor.Orange, false) &&
            RubikCubeItem.IsColorFacingSameDirection(allItem, RubikColor.Green, false) &&
            RubikCubeItem.IsColorFacingSameDirection(allItem, RubikColor.Blue, false);
    }

    public override void HideIgnoreColor(Material ignoreMaterial)
    {
        foreach (var item in allItem)
        {
            item.HideColor(new List<RubikColor> { }, ignoreMaterial);
        }
    }
}
