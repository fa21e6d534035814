/*
 * Holds one flag, largeScreenSize (true by default), on a singleton created on first use and kept
 * across scenes.
 */
using UnityEngine;

public class GameContext : MonoBehaviour
{
	static GameContext instance;
	public bool largeScreenSize = true;

	public static GameContext Instance {
		get {
			if (instance == null) {
				instance = Utils.CreateKept<GameContext>();
			}
			return instance;
		}
	}
}
