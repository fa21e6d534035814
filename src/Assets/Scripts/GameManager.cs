/*
 * Runs a level as a singleton. Awake records the instance, unpauses time and audio, and finds the
 * player and HUD; Start sets the camera bounds and fills the HUD from the progress stored in
 * PrefManager. Coin and score totals live in PrefManager and are mirrored on the HUD. A level ends
 * through GameWin, which saves progress and moves on, or through GameRestart and GameOver, which
 * reload the Info scene after restartDelay.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public int maxTime = 300;
    public float maxableY = 3.5f;
    public Vector2 standarMapMinXY;
    public Vector2 standarMapMaxXY;
    public Vector2 mapMinXY;
    public Vector2 mapMaxXY;
    public float restartDelay = 3f;

    public Color color { get; private set; }
    public GameMode gameMode { get; private set; }
    public Player Player { get; private set; }
    public PipeMovement PlayerTween { get; private set; }
    private HudManager hud;

    void Awake() {
        Instance = this;
        // Resets timeScale and the audio pause, which otherwise stay as a previous scene left
        // them. The Invoke delays below count scaled time.
        Time.timeScale = 1;
        AudioListener.pause = false;
        gameMode = PrefManager.GetGameMode();
        Player = FindObjectOfType<Player>();
        PlayerTween = Player.GetComponent<PipeMovement>();
        hud = FindObjectOfType<HudManager>();
        color = Camera.main.backgroundColor;
    }

    void Start() {
        CameraFollow cameraFollow = FindObjectOfType<CameraFollow>();
        bool largeScreenSize = GameContext.Instance.largeScreenSize;
        // largeScreenSize selects the standard bounds. The level built in Scenes sets both pairs
        // equal, so there the choice changes nothing.
        cameraFollow.minXAndY = largeScreenSize ? standarMapMinXY : mapMinXY;
        cameraFollow.ChangeConfig(largeScreenSize ? standarMapMaxXY : mapMaxXY, maxableY);

        hud.UpdateWorld(PrefManager.LevelToWorld(PrefManager.GetCurrentLevel()));
        hud.UpdateCoin(PrefManager.CurrentCoin());
        hud.UpdateScore(PrefManager.CurrentScore());
        SoundManager.Instance.playMusic("music_main");
    }

    public HudManager refHUD() {
        return hud;
    }

    public void AddCoin(int coin) {
        // Read, add and store: for example, 7 stored plus 1 saves and shows 8.
        int total = PrefManager.CurrentCoin() + coin;
        PrefManager.SaveCurrentCoin(total);
        hud.UpdateCoin(total);
    }

    public void AddScore(int score) {
        int total = PrefManager.CurrentScore() + score;
        PrefManager.SaveCurrentScore(total);
        hud.UpdateScore(total);
    }

    public void CheckPointArchive(int checkPoint) {
        PrefManager.SaveCurrentCheckPoint(checkPoint);
    }

    public void GameWin() {
        int level = PrefManager.GetCurrentLevel();
        int score = PrefManager.CurrentScore();
        PrefManager.SaveLevelHighScore(score, level);
        PrefManager.SaveScore(score);
        PrefManager.SavePlayerState(Player);
        // The high score is stored under the level just finished, and only then does the current
        // level advance: finishing level 3 records its score under 3 and makes 4 current.
        PrefManager.SaveCurrentLevel(level + 1);

        SceneConfig config = FindObjectOfType<SceneConfig>();
        // Without a SceneConfig, or when it is not an end-game scene, the game goes to the Info
        // scene.
        if (config != null && config.isEndGame) {
            Application.LoadLevel(config.nextSceneName);
        } else {
            LoadInfoScene();
        }
    }

    // a life is lost: the level starts again from the info scene
    public void GameRestart() {
        // Keeps the stored level and lives, unlike GameOver.
        Invoke("ReloadInfoScene", restartDelay);
    }

    public void GameOver() {
        // Sends progress back to the first checkpoint's level and refills the lives before
        // reloading.
        PrefManager.SaveCurrentLevel(PrefManager.FirstCheckPointLevel());
        PrefManager.ResetLife();
        Invoke("ReloadInfoScene", restartDelay);
    }

    /// <summary>
    /// Instance wrapper that Invoke calls by name.
    /// </summary>
    void ReloadInfoScene() {
        LoadInfoScene();
    }

    public static void LoadInfoScene() {
        Application.LoadLevel("Info");
    }

    public static void ResetAllGame() {
        GameMode mode = PrefManager.GetGameMode();
        PrefManager.SaveCurrentLevel(1);
        PrefManager.SaveCurrentCheckPoint(1);
        PrefManager.ResetLife();
        PrefManager.SaveCurrentCoin(0);
        PrefManager.SaveCurrentScore(0);
        PrefManager.SetInt(PrefKey.CurrentShot, 0);
        // These keys are made per game mode, such as "body" followed by the mode's name.
        PlayerPrefs.SetInt("body" + mode.ToString(), 0);
        PlayerPrefs.SetInt("flower" + mode.ToString(), 0);
    }
}
