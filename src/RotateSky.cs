/*
 * Turns this object about its local X axis by RotateSpeed degrees every frame.
 */
using UnityEngine;

public class RotateSky : MonoBehaviour {

	public float RotateSpeed = 0.07f;

	private void Update(){
		transform.Rotate(RotateSpeed, 0f, 0f);
	}
}
