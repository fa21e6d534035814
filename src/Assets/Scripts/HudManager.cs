/*
 * Runs the in-game HUD. Start caches the player, seeds a one-second countdown from
 * GameManager.maxTime, and sets the score label or background by game mode. Each frame, Update
 * turns the named virtual d-pad into the player's left/right flags. The on-screen buttons write
 * jump, fire, up and down flags into the same player object and swap button sprites. Pressing a
 * button sets a one-shot "Down" flag that a short Invoke clears, plus a held "Press" flag that
 * stays until release. The remaining methods write values into text meshes and toggle objects.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HudManager : MonoBehaviour
{
    private Player playerInputController;
    public tk2dSlicedSprite spriteRight;
    public tk2dSlicedSprite spriteLeft;
    public tk2dSlicedSprite spriteJump;
    public tk2dSlicedSprite spriteFire;
    public tk2dSlicedSprite spriteDown;
    public tk2dUIItem buttonDown;
    public GameObject buttonFire;
    public GameObject hand;
    public tk2dTextMesh world;
    public tk2dTextMesh message;
    public tk2dTextMesh coin;
    public tk2dTextMesh marioScore;
    public tk2dTextMesh shot;
    public tk2dTextMesh time;
    private int currentTime;
    public tk2dTextMesh ScoreLabel;
    public GameObject background;
    public Camera cam { get; set; }

    VCDPadBase dpad;
    // Use this for initialization
    void Start() {
        // Cached once. Every button handler and Update writes through this reference.
        playerInputController = GameManager.Instance.Player;
        currentTime = GameManager.Instance.maxTime;
        StartCoroutine(OnTick());
        // Modern mode only renames the label and leaves the background as the scene set it. All
        // other modes show or hide it per level.
        GameMode mode = GameManager.Instance.gameMode;
        switch (mode) {
            case GameMode.Modern:
                ScoreLabel.text = "SCORE";
                break;
            default:
                {
                    if (IsActiveBGLevel()) {
                        SetBackground(true);
                    } else {
                        SetBackground(false);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Hides the background on levels that are multiples of 4 from 4 to 32. For example, level 12
    /// returns false, while 13 and 36 return true.
    /// </summary>
    public static bool IsActiveBGLevel() {
        int level = PrefManager.GetCurrentLevel();
        if (level == 4 || level == 8 || level == 12 || level == 16 || level == 20 || level == 24 || level == 28
            || level == 32) {
            return false;
        }
        return true;
    }

    public void SetBackground(bool visible) {
        // The null check lets scenes without a background object use the HUD.
        if (background != null) {
            background.SetActive(visible);
        }
    }

    IEnumerator OnTick() {
        // Decrements before display, so maxTime 300 shows 299 at once, then one less each second
        // until 0. WaitForSeconds uses scaled time, so a zero timeScale halts the countdown.
        while (currentTime > 0) {
            currentTime--;
            time.text = currentTime.ToString();
            yield return new WaitForSeconds(1.0f);
        }
        yield return null;
    }

    // Update is called once per frame
    void Update() {
        // The lookup is retried every frame until a pad named "dpad" exists. The Unity object test
        // below also treats a destroyed pad as missing.
        if (dpad == null) {
            dpad = VCDPadBase.GetInstance("dpad");
        }
        if (dpad) {
            // Left takes priority over Right. Up leaves both flags as they were, while Down and no
            // input clear both.
            if (dpad.Left) {
                playerInputController.keyLeftDown = true;
                playerInputController.keyRightDown = false;
            } else if (dpad.Right) {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = true;
            } else if (dpad.Up) {
            } else if (dpad.Down) {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = false;
            } else {
                playerInputController.keyLeftDown = false;
                playerInputController.keyRightDown = false;
            }
        }
    }

    public void ShowMessage(string msg) {
        message.text = msg;
    }

    public void OnReplayClick() {
    }

    // Pad control
    public void OnDownClick() {
        playerInputController.keyDownPress = true;
    }

    /// <summary>
    /// keyDownDown lasts 0.1 s until OnDownAutoUp clears it. keyDownPress stays set until
    /// OnDownRelease. Invoke looks the method up by name, so renaming it breaks the timer without a
    /// compile error.
    /// </summary>
    public void OnDownDown() {
        playerInputController.keyDownDown = true;
        playerInputController.keyDownPress = true;
        spriteDown.SetSprite("control_circle_down_act");
        Invoke("OnDownAutoUp", 0.1f);
    }

    public void OnDownUp() {
    }

    public void OnDownRelease() {
        playerInputController.keyDownPress = false;
        spriteDown.SetSprite("control_circle_down");
    }

    void OnDownAutoUp() {
        playerInputController.keyDownDown = false;
    }

    public void OnUpClick() {
        playerInputController.keyUpPress = true;
    }

    /// <summary>
    /// Same pattern with a 0.05 s pulse. OnUpUp can clear keyUpDown before the timer does.
    /// </summary>
    public void OnUpDown() {
        playerInputController.keyUpDown = true;
        playerInputController.keyUpPress = true;
        Invoke("OnUpAutoUp", 0.05f);
    }

    public void OnUpUp() {
        playerInputController.keyUpDown = false;
    }

    public void OnUpRelease() {
        playerInputController.keyUpPress = false;
    }

    void OnUpAutoUp() {
        playerInputController.keyUpDown = false;
    }

    public void OnCtrl1Click() {
    }

    /// <summary>
    /// Jump uses a 0.05 s keyJumpDown pulse. Lifting the finger (OnCtrl1Up) ends the pulse early,
    /// and release restores the idle sprite.
    /// </summary>
    public void OnCtrl1Down() {
        playerInputController.keyJumpDown = true;
        playerInputController.keyJumpPress = true;
        spriteJump.SetSprite("control_circle_act");
        Invoke("OnCtrl1AutoUp", 0.05f);
    }

    public void OnCtrl1Up() {
        playerInputController.keyJumpDown = false;
    }

    public void OnCtrl1Release() {
        playerInputController.keyJumpPress = false;
        spriteJump.SetSprite("control_circle");
    }

    void OnCtrl1AutoUp() {
        playerInputController.keyJumpDown = false;
    }

    public void OnCtrl2Click() {
    }

    /// <summary>
    /// Fire uses the same 0.05 s pulse, but OnCtrl2Up does nothing, so only the timer clears
    /// keyFireDown.
    /// </summary>
    public void OnCtrl2Down() {
        playerInputController.keyFireDown = true;
        playerInputController.keyFirePress = true;
        spriteFire.SetSprite("control_circle_fire_active");
        Invoke("OnCtrl2AutoUp", 0.05f);
    }

    public void OnCtrl2Up() {
    }

    public void OnCtrl2Release() {
        playerInputController.keyFirePress = false;
        spriteFire.SetSprite("control_circle_fire");
    }

    void OnCtrl2AutoUp() {
        playerInputController.keyFireDown = false;
    }

    public void OnPauseClick() {
        SoundManager.Instance.playSfx("pause");
        Utils.ShowPause();
    }

    public void BlinkHand() {
        // Runs five half-second steps, about 2.5 s in total.
        StartCoroutine(StartBlink(5));
    }

    public void ShowFireButton() {
        buttonFire.SetActive(true);
    }

    public void HideFireButton() {
        buttonFire.SetActive(false);
    }

    IEnumerator StartBlink(int time) {
        bool isActive = true;
        while (time > 0) {
            yield return new WaitForSeconds(0.5f);
            isActive = !isActive;
            time--;
        }
        yield return null;
    }

    public void UpdateScore(int score) {
        this.marioScore.text = score.ToString();
    }

    public void UpdateCoin(int coin) {
        this.coin.text = coin.ToString();
    }

    public void UpdateWorld(string world) {
        this.world.text = world;
    }

    public void UpdateShot(int maxshot) {
    }
}
