/*
 * Loads from Unity Resources: a prefab named after type T, returned as its T component, or text
 * returned as a string.
 */
using UnityEngine;

public class ResourceProvider : MonoBehaviour {

	public static T LoadPrefab<T>(Transform parent){
		GameObject gameObject = GameObject.Instantiate(Resources.Load("DefaultTheme/Prefabs/" + typeof(T).ToString(), typeof(GameObject)), parent) as GameObject;
		return gameObject.GetComponent<T>();
	}

	public static string LoadString(string path){
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		// A missing text asset yields an empty string.
		return textAsset == null ? string.Empty : textAsset.ToString();
	}
}
