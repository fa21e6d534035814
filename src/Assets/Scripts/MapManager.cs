/*
 * Switches the camera, background and player between the main map and a bonus area. Start stores
 * the main map's camera bounds from GameManager, choosing the large-screen or normal set.
 * SetupBonusMap applies this component's own bounds, colour and down pipe. SetupMainMap restores
 * the stored bounds, default colour and background, and brings the player out of the up pipe.
 * Start must run before either setup call, because it caches the camera and the stored values.
 */
using UnityEngine;
using Holoville.HOTween;

public class MapManager : MonoBehaviour
{
    public Vector2 standardCameraMinXAndY;
    public Vector2 standardCameraMaxXAndY;
    public Vector2 cameraMinXAndY;
    public Vector2 cameraMaxXAndY;
    private Vector2 previousCameraMinXAndY;
    private Vector2 previousCameraMaxXAndY;
    private CameraFollow cameraFolow;
    public EntryPipe EntryDown;
    public EntryPipe EntryUp;
    Color cameraDefaulColor;
    public string music;
    public bool isWaterMap;
    public float maxableY = 3.5f;
    bool largeScreenSize = true;

    void Start() {
        cameraFolow = FindObjectOfType<CameraFollow>();
        cameraDefaulColor = GameManager.Instance.color;

        if (isWaterMap) {
            // Overwrites any music value set in the inspector.
            music = "underwater";
        } else {
            music = "underworld";
        }

        largeScreenSize = GameContext.Instance.largeScreenSize;

        // largeScreenSize selects the standard bounds sets, both here and in SetupBonusMap.
        if (largeScreenSize) {
            previousCameraMinXAndY = GameManager.Instance.standarMapMinXY;
            previousCameraMaxXAndY = GameManager.Instance.standarMapMaxXY;
        } else {
            previousCameraMinXAndY = GameManager.Instance.mapMinXY;
            previousCameraMaxXAndY = GameManager.Instance.mapMaxXY;
        }
    }
    public void SetupBonusMap() {
        GameManager.Instance.refHUD().SetBackground(false);

        if (largeScreenSize) {
            cameraFolow.maxXAndY = standardCameraMaxXAndY;
            cameraFolow.minXAndY = standardCameraMinXAndY;
        } else {
            cameraFolow.maxXAndY = cameraMaxXAndY;
            cameraFolow.minXAndY = cameraMinXAndY;
        }

        // The bonus map passes its own maxableY, while SetupMainMap passes GameManager's.
        cameraFolow.ChangeConfig(cameraFolow.maxXAndY, maxableY);
        if (isWaterMap) {
            cameraFolow.GetComponent<Camera>().backgroundColor = Color.blue;
        } else {
            cameraFolow.GetComponent<Camera>().backgroundColor = Color.black;
        }

        // The bonus map uses EntryDown with false, and the main map uses EntryUp with true.
        GameManager.Instance.PlayerTween.MoveOutPipe(EntryDown, false);

        if (isWaterMap) {
            GameManager.Instance.Player.EnableSwimable();
        }
    }

    public void SetupMainMap() {
        if (HudManager.IsActiveBGLevel()) {
            GameManager.Instance.refHUD().SetBackground(true);
        }

        cameraFolow.GetComponent<Camera>().backgroundColor = cameraDefaulColor;

        cameraFolow.maxXAndY = previousCameraMaxXAndY;
        cameraFolow.minXAndY = previousCameraMinXAndY;
        cameraFolow.ChangeConfig(previousCameraMaxXAndY, GameManager.Instance.maxableY);

        // In Modern mode the background is turned on whatever the level, overriding the
        // IsActiveBGLevel check above.
        if (GameManager.Instance.gameMode == GameMode.Modern) {
            GameManager.Instance.refHUD().SetBackground(true);
        }

        GameManager.Instance.PlayerTween.MoveOutPipe(EntryUp, true);

        if (isWaterMap) {
            GameManager.Instance.Player.DisableSwimable();
        }
    }
}
