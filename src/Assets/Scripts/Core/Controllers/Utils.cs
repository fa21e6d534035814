/*
 * Small helpers: a popup that only logs its message, a factory for singletons kept across scenes,
 * and a pause that stops scaled time and all audio.
 */
using UnityEngine;

public static class Utils
{
	public static void ShowPopup(string message) {
		Debug.Log(message);
	}

	// a singleton's own object, kept across scene loads
	public static T CreateKept<T>() where T : Component, new() {
		GameObject go = new GameObject(typeof(T).Name);
		Object.DontDestroyOnLoad(go);
		return go.AddComponent<T>();
	}

	public static void ShowPause() {
		Time.timeScale = 0;
		AudioListener.pause = true;
	}
}
