/*
 * Checks whether one face layer of the cube is solved, built from every piece that carries the
 * given color. Complete first requires that color to face one direction across those pieces. In
 * strict mode it also checks every other color found on those pieces. HideIgnoreColor changes how
 * pieces inside and outside the layer are drawn, and the strict setting decides which call the
 * layer's pieces get.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompleteOneFloorCondition : RubikCubeCompleteCondition
{
    private RubikCube rubikCube;
    private RubikColor color;
    private bool strict;
    private List<RubikCubeItem> itemList = new List<RubikCubeItem>();
    /// <summary>
    /// The piece set is fixed here. Complete later checks these same objects wherever they have
    /// moved.
    /// </summary>
    public CompleteOneFloorCondition(RubikCube rubikCube, RubikColor color, bool strict)
    {
        this.rubikCube = rubikCube;
        this.color = color;
        this.strict = strict;
        rubikCube.DoForEveryItem((item) =>
        {
            if(item.HasColor(color))
            {
                itemList.Add(item);
            }
        });
    }

    public override bool Complete()
    {
        // A failure here ends the check in both modes.
        if(!RubikCubeItem.IsColorFacingSameDirection(itemList, color, true))
        {
            return false;
        }

        if(!strict)
        {
            return true;
        }
        // Collects each side color once. Contains skips repeats, since several pieces share a side
        // color.
        List<RubikColor> otherColors = new List<RubikColor> { };
        foreach(var item in itemList)
        {
            foreach(var otherColor in item.colorFace)
            {
                if(otherColor != color &&
                    !otherColors.Contains(otherColor))
                {
                    otherColors.Add(otherColor);
                }
            }
        }

        foreach(var otherColor in otherColors)
        {
            // Uses false for side colors, unlike the true used for the layer color.
            if (!RubikCubeItem.IsColorFacingSameDirection(itemList, otherColor, false))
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
            // Layer pieces get HideColor with an empty list in strict mode, or ShowColor with the
            // layer color in loose mode. Every other piece gets ShowColor with an empty list.
            if (itemList.Contains(item))
            {
                if (strict)
                {
                    item.HideColor(new List<RubikColor> { }, ignoreMaterial);
                }
                else
                {
                    item.ShowColor(color, ignoreMaterial);
                }
            }
            else
            {
                item.ShowColor(new List<RubikColor> { }, ignoreMaterial);
            }
        });
    }
}
