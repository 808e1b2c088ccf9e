/*
 * Represents one cubie: up to six sticker renderers, the colors it carries in colorFace, and three
 * AxisName fields that give the yellow, red and green sticker directions. White, orange and blue
 * are read as the negations of those three, so each pair is treated as opposite. Awake caches each
 * present sticker's starting material so HideColor can put it back. The static
 * IsColorFacingSameDirection checks whether one color points the same way across a group of
 * cubies.
 */
using System.Collections.Generic;
using UnityEngine;

public class RubikCubeItem : MonoBehaviour
{
    public AxisName yellowFace;
    public AxisName redFace;
    public AxisName greenFace;
    
    public Renderer yellowQuad;
    public Renderer whiteQuad;
    public Renderer redQuad;
    public Renderer orangeQuad;
    public Renderer greenQuad;
    public Renderer blueQuad;
    
    Material yellowMaterial;
    Material whiteMaterial;
    Material redMaterial;
    Material orangeMaterial;
    Material greenMaterial;
    Material blueMaterial;
    
    public List<RubikColor> colorFace = new List<RubikColor>();

    /// <summary>
    /// The materials cached here are what HideColor restores, so Awake must run before any hiding.
    /// </summary>
    public void Awake()
    {
        if(yellowQuad!=null){
            yellowMaterial = yellowQuad.material;
        }
        if(whiteQuad!=null){
            whiteMaterial = whiteQuad.material;
        }
        if(redQuad!=null){
            redMaterial = redQuad.material;
        }
        if(orangeQuad!=null){
            orangeMaterial = orangeQuad.material;
        }
        if(greenQuad!=null){
            greenMaterial = greenQuad.material;
        }
        if(blueQuad!=null){
            blueMaterial = blueQuad.material;
        }
    }


    /// <summary>
    /// With yellowFace set to Y, yellow returns the vector Torvavex.Utils.GetAxisByName gives for
    /// Y, and white returns its negation; a color not listed gives zero.
    /// </summary>
    public Vector3 GetColorFace(RubikColor color)
    {
        switch (color)
        {
            case RubikColor.Yellow:
                return Torvavex.Utils.GetAxisByName(transform, yellowFace);
            case RubikColor.White:
                return -Torvavex.Utils.GetAxisByName(transform, yellowFace);
            case RubikColor.Red:
                return Torvavex.Utils.GetAxisByName(transform, redFace);
            case RubikColor.Orange:
                return -Torvavex.Utils.GetAxisByName(transform, redFace);
            case RubikColor.Green:
                return Torvavex.Utils.GetAxisByName(transform, greenFace);
            case RubikColor.Blue:
                return -Torvavex.Utils.GetAxisByName(transform, greenFace);
            default: return Vector3.zero;
        }
    }

    public bool HasColor(RubikColor color)
    {
        return colorFace.Contains(color);
    }
    
    /// <summary>
    /// True only when every listed color is present; an empty list gives true.
    /// </summary>
    public bool HasColor(List<RubikColor> color)
    {
        foreach (var v in color)
        {
            if (!colorFace.Contains(v))
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Only cubies carrying the color take part. When returnColorItem is set, the caller's list is
    /// emptied and refilled with just those cubies, so the argument is changed in place. The result
    /// is what Torvavex.Utils.IsTheSameDirection reports for their color directions.
    /// </summary>
    public static bool IsColorFacingSameDirection(List<RubikCubeItem> itemList,RubikColor color, bool returnColorItem)
    {
        List<RubikCubeItem> tempList = new List<RubikCubeItem>();
        List<Vector3> directionList = new List<Vector3>();
        foreach (var item in itemList)
        {
            if (item.HasColor(color))
            {
                tempList.Add(item);
                directionList.Add(item.GetColorFace(color));
            }
        }

        if (returnColorItem)
        {
            itemList.Clear();
            itemList.AddRange(tempList);
        }
        return Torvavex.Utils.IsTheSameDirection(directionList);
    }

    /// <summary>
    /// Each existing sticker gets hideMaterial when its color is in list and its cached material
    /// otherwise, so one call fully sets which colors are hidden; a null renderer is skipped.
    /// </summary>
    public void HideColor(List<RubikColor> list, Material hideMaterial)
    {
        if (yellowQuad != null)
        {
            if (list.Contains(RubikColor.Yellow))
            {
                yellowQuad.material = hideMaterial;
            }
            else
            {
                yellowQuad.material = yellowMaterial;
            }
        }
        if (whiteQuad != null)
        {
            if (list.Contains(RubikColor.White))
            {
                whiteQuad.material = hideMaterial;
            }
            else
            {
                whiteQuad.material = whiteMaterial;
            }
        }
        if (redQuad != null)
        {
            if (list.Contains(RubikColor.Red))
            {
                redQuad.material = hideMaterial;
            }
            else
            {
                redQuad.material = redMaterial;
            }
        }
        if (orangeQuad != null)
        {
            if (list.Contains(RubikColor.Orange))
            {
                orangeQuad.material = hideMaterial;
            }
            else
            {
                orangeQuad.material = orangeMaterial;
            }
        }
        if (greenQuad != null)
        {
            if (list.Contains(RubikColor.Green))
            {
                greenQuad.material = hideMaterial;
            }
            else
            {
                greenQuad.material = greenMaterial;
            }
        }
        if (blueQuad != null)
        {
            if (list.Contains(RubikColor.Blue))
            {
                blueQuad.material = hideMaterial;
            }
            else
            {
                blueQuad.material = blueMaterial;
            }
        }
    }

    /// <summary>
    /// Builds the complement of list and hides it; for example, ShowColor with only Red hides
    /// yellow, white, orange, green and blue and restores red.
    /// </summary>
    public void ShowColor(List<RubikColor> list, Material hideMaterial)
    {
        List<RubikColor> hideColor = new List<RubikColor>();
        if (!list.Contains(RubikColor.Yellow))
        {
            hideColor.Add(RubikColor.Yellow);
        }
        if (!list.Contains(RubikColor.White))
        {
            hideColor.Add(RubikColor.White);
        }
        if (!list.Contains(RubikColor.Red))
        {
            hideColor.Add(RubikColor.Red);
        }
        if (!list.Contains(RubikColor.Orange))
        {
            hideColor.Add(RubikColor.Orange);
        }
        if (!list.Contains(RubikColor.Green))
        {
            hideColor.Add(RubikColor.Green);
        }
        if (!list.Contains(RubikColor.Blue))
        {
            hideColor.Add(RubikColor.Blue);
        }
        HideColor(hideColor, hideMaterial);
    }

    public void ShowColor(RubikColor color, Material hideMaterial)
    {
        ShowColor(new List<RubikColor>{color},hideMaterial);
    }
}
