/*
 * Mode buttons store the chosen game mode. When the ResetGame preference is set, they reset
 * progress first, then load the info scene.
 */
using UnityEngine;

public class ModeScene : MonoBehaviour {

	public UIInput input;
	public UIToggle toggle;
    public void OnClassicModeClick() {
        PrefManager.SetGameMode(GameMode.Classic);

        var resetGame = PrefManager.GetBool(PrefKey.ResetGame, false);
        if (resetGame) {
            ResetGameState();
        }

        // load scene
        GameManager.LoadInfoScene();
    }

    public void OnModernModeClick() {
        PrefManager.SetGameMode(GameMode.Modern);

        var resetGame = PrefManager.GetBool(PrefKey.ResetGame, false);
        if (resetGame) {
            ResetGameState();
        }

        GameManager.LoadInfoScene();
    }

    void ResetGameState()
    {
		// The reset runs before the saves below, so the double-jump flag and starting level are
		// written after it.
		GameManager.ResetAllGame();
		if (toggle != null) {
			PrefManager.SetBool(PrefKey.DoubleJumpEnable, toggle.value);
		}

		if (input != null && !string.IsNullOrEmpty(input.value)) {
			PrefManager.SaveCurrentLevel(int.Parse(input.value));
		}
    }
}
