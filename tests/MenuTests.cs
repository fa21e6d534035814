/*
 * Loads the Home and Mode menu scenes and presses their buttons through Click, naming the target
 * object and handler as strings. It then checks sprite names, saved preferences, the loaded scene
 * and the lines in Output. Saved state is written before Load when the scene must read it on
 * start, and after Load when only the button should see it.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void HomeOpensWithSavedSoundStateConfigServicesAndMusic()
	{
		// With sound saved as muted, only the sound button shows its off sprite; music stays on.
		PrefManager.SetBool(PrefKey.SoundMute, true);
		Load("Home");
		Assert.Equal("sound_off", Host.Find("SoundButton").GetComponent<UISprite>().spriteName);
		Assert.Equal("music_on", Host.Find("MusicButton").GetComponent<UISprite>().spriteName);
		Assert.Equal(7f, GameConfigLoader.Instance.gameConfig.AccelerationDown);
		Assert.Equal(GameConfigLoader.GAME_VERSION, GameConfigLoader.Instance.gameConfig.GameVersion);
		Assert.Contains("push: Init", Output);
		Assert.Contains("ads: ShowBannerAd", Output);
		Assert.Contains("analytics: Facebook HomeInviteFailed", Output);
		Assert.Contains("sound: music_normal", Output);
	}

	[Fact]
	public void NewGameResetsProgressInClassicModeAndContinueKeepsIt()
	{
		Load("Home");
		PrefManager.SetGameMode(GameMode.Classic);
		PrefManager.SaveCurrentLevel(6);
		PrefManager.SaveCurrentCoin(12);
		Click("Home", "OnContinueClick");
		Assert.Equal("Info", Application.loadedLevelName);
		// Each GetBool passes the opposite of the expected value as its default, so the assert
		// fails if the key was never written.
		Assert.False(PrefManager.GetBool(PrefKey.ResetGame, true));
		Assert.Equal(6, PrefManager.GetCurrentLevel());

		Load("Home");
		PlayerPrefs.SetInt("bodyClassic", 1);
		PrefManager.SaveCurrentLife(1);
		Click("Home", "OnNewGameClick");
		Assert.Equal("Info", Application.loadedLevelName);
		Assert.Equal(GameMode.Classic, PrefManager.GetGameMode());
		Assert.True(PrefManager.GetBool(PrefKey.ResetGame, false));
		// A new game in Classic mode resets to level 1, three lives, zero coins and checkpoint 1,
		// and clears the saved large body, whatever was stored before.
		Assert.Equal(new[] { 1, 3, 0, 1 }, new[] { PrefManager.GetCurrentLevel(), PrefManager.CurrentLife(), PrefManager.CurrentCoin(), PrefManager.GetCurrentCheckPoint() });
		Assert.False(PrefManager.IsLargeBody());
		Host.Step(130);
		Assert.Equal("Level_1.1", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("OnModernModeClick", true, "5", GameMode.Modern, 5)]
	[InlineData("OnClassicModeClick", true, "", GameMode.Classic, 1)]
	[InlineData("OnClassicModeClick", false, "5", GameMode.Classic, 7)]
	public void ModeSelectSavesModeAndResetsWhenAsked(string click, bool reset, string level, GameMode mode, int expectedLevel)
	{
		// In the first row, Modern with reset takes the typed level 5. In the second, Classic with
		// reset and empty input falls back to level 1. In the third, Classic without reset ignores
		// the input and keeps the saved 7. The double-jump toggle is on in every row but is saved
		// only when resetting.
		PrefManager.SetGameMode(mode);
		PrefManager.SaveCurrentLevel(7);
		PrefManager.SetBool(PrefKey.ResetGame, reset);
		Load("Mode");
		Find<UIInput>().value = level;
		Find<UIToggle>().value = true;
		Click("Mode", click);
		Assert.Equal("Info", Application.loadedLevelName);
		Assert.Equal(mode, PrefManager.GetGameMode());
		Assert.Equal(expectedLevel, PrefManager.GetCurrentLevel());
		Assert.Equal(reset, PrefManager.GetBool(PrefKey.DoubleJumpEnable, false));
	}

	[Fact]
	public void SoundAndMusicTogglesFlipKeepAndSilence()
	{
		Load("Home");
		Click("Home", "OnToogleSoundClick");
		Click("Home", "OnToogleMusicClick");
		Assert.Equal("sound_off", Host.Find("SoundButton").GetComponent<UISprite>().spriteName);
		Assert.Equal("music_off", Host.Find("MusicButton").GetComponent<UISprite>().spriteName);
		Assert.True(SoundManager.IsSoundMute && SoundManager.IsMusicMute);
		// Only output after this mark is searched, so the muted playSfx and playMusic calls must
		// log nothing, and unmuting the music then starts the music last asked for.
		int before = Output.Length;
		SoundManager.Instance.playSfx("coin");
		SoundManager.Instance.playMusic("music_main");
		Assert.DoesNotContain("sound:", Output.Substring(before));
		Click("Home", "OnToogleMusicClick");
		Assert.Contains("sound: music_main", Output.Substring(before));
	}

	[Fact]
	public void RateMoreGamesAndEscapeGoThroughTheStandIns()
	{
		Load("Home");
		Click("Home", "OnRateClick");
		Click("Home", "OnMoreClick");
		Hold(KeyCode.Escape, 1);
		Assert.Contains("url: market://details?id=com.telrotor.adture", Output);
		Assert.Contains("ads: ShowMoreAds", Output);
		Assert.Contains("ads: ShowQuitGame", Output);
	}

	[Fact]
	public void SocialClicksReportEventsAndShowTheSignInFailure()
	{
		Load("Home");
		Click("Home", "OnShareClick");
		Click("Home", "OnFacebookClick");
		Click("Home", "OnGooglePlusClick");
		Click("Home", "OnTweeterClick");
		Host.Step(2);
		Assert.Contains("analytics: Facebook ShareFBHomeClick", Output);
		// Sharing reports its event but the success text must never appear; the login reports a
		// failure and logs the failure message.
		Assert.DoesNotContain("Thank you for sharing", Output);
		Assert.Contains("analytics: Facebook ClickLoginAtHome", Output);
		Assert.Contains("analytics: Facebook Login: Failed", Output);
		Assert.Contains("log: You login facebook fail. Please try again later", Output);
		Assert.Contains("analytics: GooglePlus G+ClickAtHome", Output);
		Assert.Contains("analytics: Tweeter TweeterClickAtHome", Output);
	}

	[Fact]
	public void RatingStarsLightUpToTheClickedOneAndLower()
	{
		Load("Home");
		StarManager stars = Find<StarManager>();
		// Clicking Star3 twice gives "Bad", with three lit sprites and two held. Clicking Star1
		// twice gives "Extremely Bad", and a single Star4 click gives "Normal".
		Assert.Equal("Good", stars.content.text);
		Click("Star3", "OnClick");
		Click("Star3", "OnClick");
		Assert.Equal("Bad", stars.content.text);
		Assert.Equal(3, stars.MaxStar);
		Assert.Equal(new[] { "star", "star", "star", "star_hold", "star_hold" }, System.Array.ConvertAll(stars.stars, s => s.sprite.spriteName));
		Click("Star1", "OnClick");
		Click("Star1", "OnClick");
		Assert.Equal("Extremely Bad", stars.content.text);
		Click("Star4", "OnClick");
		Assert.Equal("Normal", stars.content.text);
	}

	[Fact]
	public void FeedbackPopupSendsTheRatingAndTellsTheOpener()
	{
		Load("Home");
		SendMailPopup popup = Host.Find("SendMailPopup").GetComponent<SendMailPopup>();
		var closed = new System.Collections.Generic.List<ButtonName>();
		// Each close of the popup adds its button to the list, so sending counts as Yes and the No
		// button as No, in that order.
		popup.ButtonFinished += closed.Add;
		popup.ShowPopup(2);
		Assert.True(popup.gameObject.activeSelf);
		Find<UIInput>().value = "too hard";
		popup.OnSendClick();
		// The feedback line carries the rating given to ShowPopup and the typed message.
		Assert.Contains("analytics: UserFeedback Rate 2 with message: too hard", Output);
		Assert.False(popup.gameObject.activeSelf);
		popup.ShowPopup(4);
		popup.OnNoClick();
		Assert.Equal(new[] { ButtonName.Yes, ButtonName.No }, closed);
	}
}
