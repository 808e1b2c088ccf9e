/*
 * Shows a frames-per-second readout in the top-right corner, averaged over the last 30 frames.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    private int index;
    private float[] data = new float[30];

    void Update()
    {
        data[index] = 1 / Time.deltaTime;
        // Ring buffer: the index wraps from 29 back to 0.
        index = ++index % data.Length;
    }

    void OnGUI()
    {
        GUIStyle textStyle = new GUIStyle();
        textStyle.normal.background = null;    //這是背景設定為空 
        textStyle.normal.textColor = new Color(1.0f, 0.5f, 0.0f);   //這是字體顏色   
        textStyle.fontSize = 40;    //當然這是字體大小
        GUI.Label(new Rect(Screen.width - 200, 0, 200, 100), "FPS: " + CurrentFPS(), textStyle);
    }

    public float CurrentFPS()
    {
        float v = 0;
        for (int i = 0; i < data.Length; ++i)
        {
            v += data[i];
        }

        // Empty slots count as 0 until the buffer fills. For example, after 10 frames at 60 FPS
        // the readout shows 600 / 30 = 20.
        return v / data.Length;
    }
}
