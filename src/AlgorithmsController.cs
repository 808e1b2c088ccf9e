/*
 * Sets up a cube for stepping through the algorithm held in a shared string. The algorithm is
 * parsed against the chosen face axes and reversed. Every reversed move is applied in Start. Next
 * then undoes one applied move, and Previous re-applies one, with buttons enabled by how many are
 * applied.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AlgorithmsController : MonoBehaviour
{
    public static readonly RubikColor FRONT_COLOR = RubikColor.Red;
    public static readonly RubikColor UP_COLOR;

    public static String algorithms = String.Empty;
    /// <summary>
    /// Run on every cube item in Start; cleared when leaving so it is not reused.
    /// </summary>
    public static Action<RubikCubeItem> cubeItemInitAction;

    public RubikCube rubikCube;
    public AxisName UFace = AxisName.Y;
    public AxisName RFace = AxisName.X;
    public AxisName FFace = AxisName.Z;

    public Button previousButton;
    public Button nextButton;

    /// <summary>
    /// Count of reversed moves currently applied; the next one Previous re-applies is rotateList at
    /// this index. With three moves it starts at 3, Next drops it to 2, Previous applies
    /// rotateList[2] and returns it to 3.
    /// </summary>
    private int previousActionIndex;

    private List<RotateActionInfo> rotateList = new List<RotateActionInfo>();

    public void LoadAlgorithms()
    {
        if (algorithms == null)
        {
            // A null string keeps the earlier list and button states.
            return;
        }

        rotateList = RotateActionInfo.ParseAlgorithms(algorithms, RFace, UFace, FFace);
        RotateActionInfo.ReverseRotateActionInfoList(rotateList);

        previousActionIndex = rotateList.Count;
        previousButton.interactable = false;
        nextButton.interactable = previousActionIndex > 0;
    }

    public void Start()
    {
        if (cubeItemInitAction != null)
        {
            rubikCube.DoForEveryItem(item => cubeItemInitAction(item));
        }

        LoadAlgorithms();
        foreach (RotateActionInfo info in rotateList)
        {
            Rotate(info);
        }
    }

    public void OnPreviousClick()
    {
        // Only moves the index when the cube accepts the rotation.
        if (Rotate(rotateList[previousActionIndex], 0.3f))
        {
            previousActionIndex++;
            nextButton.interactable = true;
            previousButton.interactable = previousActionIndex < rotateList.Count;
        }
    }

    public void OnNextClick()
    {
        if (rubikCube.Undo())
        {
            previousActionIndex--;
            nextButton.interactable = previousActionIndex > 0;
            previousButton.interactable = true;
        }
    }

    private bool Rotate(RotateActionInfo info, float duration = -1)
    {
        return rubikCube.Rotate(info.axis, info.floor, info.angle, duration, false);
    }

    public void OnBackClick()
    {
        cubeItemInitAction = null;
        SceneAdapter.LoadAlgorithmsListScene();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClick();
        }
    }
}
