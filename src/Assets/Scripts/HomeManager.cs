/*
 * Runs the home screen. Start first resets global audio pause and the status bar, and sets both
 * toggle sprites from the current mute flags. It then registers push notifications, shows floating
 * cross-promotion ads and loads the remote game config. When the config arrives, a callback sets
 * up ads, update prompts, analytics and the invite check. Each button handler plays a click sound
 * and usually reports an analytics event. The play buttons write preferences and hand scene
 * loading to GameManager. Update polls Escape to offer the quit dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using MyCrossAdPlugin;


public class HomeManager : BaseUIManager
{
    public UISprite toggleMusic;
    public UISprite toggleSound;

    /// <summary>
    /// Static, so the value is shared by every HomeManager and stays set across scene loads.
    /// </summary>
    public static GameMode gameMode;

    private int levelToPlay = 1;

    void Start() {
        // AudioListener.pause is a global Unity flag that persists across scenes. Clearing it here
        // lets the home screen play audio even if an earlier scene left audio paused.
        AudioListener.pause = false;
        ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;

        // Set image for sound + music button
        toggleMusic.spriteName = SoundManager.IsMusicMute ? "music_off" : "music_on";
        toggleSound.spriteName = SoundManager.IsSoundMute ? "sound_off" : "sound_on";

        // HandleNotification is registered as the callback for received notifications.
        OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
        // Shows incoming notifications as in-app alerts while the app is in the foreground.
        OneSignal.EnableInAppAlertNotification(true);

        // The float ad is shown here without waiting for the config, and shown again inside the
        // config callback.
        CrossAdsManager.Instance.ShowFloatAds(FloatAdPos.TOP_RIGHT);

        // The callback runs whether or not a config was loaded. Ad setup, banner, analytics and
        // the invite check always run, and only the update checks need a non-null config.
        GameConfigLoader.Instance.LoadConfig(delegate (GameConfig config) {
            MoneyAd.AdManager.Instance.Init(4, true, true, true);
            MoneyAd.AdManager.Instance.ShowBannerAd();

            // Check pubish update
            if (config != null) {

                // The two update checks are independent. If UpdateUrl is set and the version also
                // differs, ShowUpdate is called twice.
                if (!string.IsNullOrEmpty(config.UpdateUrl)) {
                    CrossAdsManager.Instance.ShowUpdate(config.UpdateMsg, config.UpdateUrl);
                }

                // An empty or missing GameVersion skips the comparison, so it never triggers the
                // store-page prompt.
                if (!string.IsNullOrEmpty(config.GameVersion) && config.GameVersion != GameConfigLoader.GAME_VERSION) {
                    CrossAdsManager.Instance.ShowUpdate(config.UpdateMsg, "market://details?id=" + GameConfigLoader.PACKAGE_NAME);
                }
            }

            GoogleAnalyticManager.Instance.Init();
            CrossAdsManager.Instance.ShowFloatAds(FloatAdPos.TOP_RIGHT);

            // Receives config even when it is null. The analytics event name is built from the
            // returned state.
            BPInviteFacebook.Instance.CheckInvite(config, (action, state, message) => {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, string.Format("HomeInvite{0}", state.ToString()));
            });
        });

        // Music starts only from the completion delegate passed to Show.
        Show(delegate {
            SoundManager.Instance.playMusic("music_normal");
        });
    }

    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }

    /// <summary>
    /// Sets the reset flag and Classic mode, and calls ResetAllGame, all before the info scene is
    /// requested.
    /// </summary>
    public void OnNewGameClick() {
        SoundManager.Instance.playSfx("click");
        PrefManager.SetBool(PrefKey.ResetGame, true);
        PrefManager.SetGameMode(GameMode.Classic);
        GameManager.ResetAllGame();
        GameManager.LoadInfoScene();
    }

    void LoadGameScence() {
        Application.LoadLevel(PrefManager.GetCurrentLevel());
    }

    /// <summary>
    /// Same as OnNewGameClick, except the reset flag is false and ResetAllGame is not called.
    /// </summary>
    public void OnContinueClick() {
        SoundManager.Instance.playSfx("click");
        PrefManager.SetBool(PrefKey.ResetGame, false);
        PrefManager.SetGameMode(GameMode.Classic);
        GameManager.LoadInfoScene();
    }

    public void OnRateClick() {
        SoundManager.Instance.playSfx("click");
        Application.OpenURL("market://details?id=com.telrotor.adture");
    }

    public void OnShareClick() {
        SoundManager.Instance.playSfx("click");
        BPFacebook.Instance.PostScreenShot("King of platform game (Old School game with new experience) Download for FREE https://play.google.com/store/apps/details?id=com.obvitia.bros", (action, state, message) => {
            if (state == TaskState.Success) {
                Utils.ShowPopup("Successfully. Thank you for sharing!");
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "ShareFBHomeSuccess");
            }
        });
        // Sent right after the post starts, before its callback. Only a Success state yields the
        // popup and success event, and other states show nothing.
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "ShareFBHomeClick");
    }

    public void OnFacebookClick() {
        SoundManager.Instance.playSfx("click");
        // When already logged in, only a popup appears. Otherwise the login handler is registered
        // before the Login coroutine starts, so it is in place when the result arrives.
        if (FB.IsLoggedIn) {
            Utils.ShowPopup("You already login facebook");
        } else {
            BPFacebook.Instance.RegisterLoginEvent((action, state, message) => {
                // Events for other Facebook actions are ignored. A successful login immediately
                // opens the friend invite with the cached config.
                if (action == FacebookAction.Login) {
                    GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "Login: " + state.ToString());
                    if (state == TaskState.Success) {
                        Utils.ShowPopup("You login facebook success");
                        BPInviteFacebook.Instance.InviteFriend(GameConfigLoader.Instance.gameConfig, (action1, state1, message1) => {
                            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, string.Format("FacebookClickHomeInvite{0}", state1.ToString()));
                        });
                    } else {
                        Utils.ShowPopup("You login facebook fail. Please try again later");
                    }
                }
            });
            // Login is an IEnumerator run by this component, so Unity stops it if this object is
            // destroyed.
            StartCoroutine(BPFacebook.Instance.Login());
            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Facebook, "ClickLoginAtHome");
        }
    }

    public void OnGooglePlusClick() {
        SoundManager.Instance.playSfx("click");
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.GooglePlus, "G+ClickAtHome");
    }

    public void OnTweeterClick() {
        SoundManager.Instance.playSfx("click");
        GoogleAnalyticManager.Instance.ReportEvent(EventCategory.Tweeter, "TweeterClickAtHome");
    }

    public void OnToogleSoundClick() {
        SoundManager.Instance.playSfx("click");
        SoundManager.ToggleSound();
        // The sprite is set from the flag read back after toggling, so it matches the stored state
        // rather than an assumed flip.
        toggleSound.spriteName = SoundManager.IsSoundMute ? "sound_off" : "sound_on";
    }

    public void OnToogleMusicClick() {
        SoundManager.Instance.playSfx("click");
        SoundManager.ToggleMusic();
        toggleMusic.spriteName = SoundManager.IsMusicMute ? "music_off" : "music_on";
    }

    public void OnMoreClick() {
        CrossAdsManager.Instance.ShowMoreAds(null);
    }

    void Update() {
        // On Android, Unity reports the back button as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            SoundManager.Instance.playSfx("click");
            CrossAdsManager.Instance.ShowQuitGame();
        }
    }
}
