/*
 * Checks whether the first two layers are solved. The group holds every piece of the given color
 * plus the edges and centers that carry neither that color nor its opposite. Complete requires
 * every color except the opposite to face one direction across the group. HideIgnoreColor calls
 * HideColor on group pieces and ShowColor on the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompleteTwoFloorCondition : RubikCubeCompleteCondition
{
    private RubikCube rubikCube;
    private List<RubikCubeItem> itemList = new List<RubikCubeItem>();
    private List<RubikColor> colorist = Torvavex.Utils.GetRubikCubeColorList();
    public CompleteTwoFloorCondition(RubikCube rubikCube, RubikColor color)
    {
        this.rubikCube = rubikCube;
        rubikCube.DoForEveryItem((item) =>
        {
            if (item.HasColor(color))
            {
                itemList.Add(item);
            }
        });

        var opposite = Torvavex.Utils.GetOppositeColor(color);
        foreach (var edgeCubeItem in rubikCube.edgeCubeItems)
        {
            // Edges without the base color or its opposite are the ones in the middle layer.
            if (!edgeCubeItem.HasColor(color) && !edgeCubeItem.HasColor(opposite))
            {
                itemList.Add(edgeCubeItem);
            }
        }

        foreach (var centerCubeItem in rubikCube.centerCubeItems)
        {
            // The same test picks the side centers and leaves out the two centers on the base and
            // opposite faces.
            if (!centerCubeItem.HasColor(color) && !centerCubeItem.HasColor(opposite))
            {
                itemList.Add(centerCubeItem);
            }
        }

        // No piece in the group carries the opposite color, so it is dropped from the colors
        // Complete checks.
        colorist.Remove(opposite);
    }

    public override bool Complete()
    {
        foreach(var color in colorist)
        {
            // Stops at the first color that fails.
            if(!RubikCubeItem.IsColorFacingSameDirection(itemList, color, false))
            {
                return false;
            }
        }
        return true;
    }

    public override void HideIgnoreColor(Material ignoreMaterial)
    {
        rubikCube.DoForEveryItem((item) =>
        {
            if (itemList.Contains(item))
            {
                item.HideColor(new List<RubikColor> { }, ignoreMaterial);
            }
            else
            {
                item.ShowColor(new List<RubikColor> { }, ignoreMaterial);
            }
        });
    }
}
