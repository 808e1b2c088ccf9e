/*
 * Fills one list row with a picture and a sequence, and makes its button pass that same sequence
 * string to the given callback.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AlgorithmsListItem : MonoBehaviour
{
    public Button button;
    public Image image;
    public Text text;

    public void SetData(Sprite sprite, string algorithms, Action<string> clickAction)
    {
        image.sprite = sprite;
        text.text = algorithms;
        button.onClick.AddListener(() => clickAction(algorithms));
    }
}
