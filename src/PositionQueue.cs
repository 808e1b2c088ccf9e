/*
 * Keeps the most recent points in a fixed-size first-in, first-out list and averages them, which
 * smooths pointer positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class PositionQueue
{
    private int maxLength;
    private List<Vector3> list = new List<Vector3>();

    public PositionQueue(int maxLength){
        this.maxLength = maxLength;
    }

    public void Push(Vector3 v){
        // When the list is full the oldest point goes first, so it never holds more than maxLength
        // points.
        if(list.Count == maxLength){
            list.RemoveAt(0);
        }
        list.Add(v);
    }

    public Vector3 Average(){
        Vector3 total = Vector3.zero;
        // An empty queue averages to zero instead of dividing by zero.
        if(list.Count == 0) return total;
        for(int i = 0; i < list.Count; i++){
            total += list[i];
        }
        return total / list.Count;
    }

    public void Clear(){
        list.Clear();
    }
}
