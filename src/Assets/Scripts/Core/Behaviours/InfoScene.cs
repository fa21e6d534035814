/*
 * Waits delay seconds, 2 by default, and then loads the scene for the saved current level.
 */
using UnityEngine;

public class InfoScene : MonoBehaviour {

	public float delay = 2f;

    void Start() {
        Invoke("LoadLevelScene", delay);
    }

    void LoadLevelScene() {
        Application.LoadLevel(PrefManager.LevelToSceneName(PrefManager.GetCurrentLevel()));
    }
}
