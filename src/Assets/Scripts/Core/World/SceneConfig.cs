/*
 * Inspector settings: whether this scene ends the game, and the next scene's name.
 */
using UnityEngine;

public class SceneConfig : MonoBehaviour
{
	public bool isEndGame;
	public string nextSceneName;
}
