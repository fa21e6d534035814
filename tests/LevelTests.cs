/*
 * Plays whole levels with simulated keys and frame steps, then checks the player, the HUD, saved
 * progress and the sound lines in Output. Saved preferences are written before a level loads,
 * because the level reads them when it starts. Each test then moves the player with Place or Hold,
 * advances time with Host.Step and asserts.
 */
using UnityEngine;
using Xunit;

public class LevelTests : LevelTest
{
	[Fact]
	public void LevelStartShowsProgressLoadsThePlayerAndWaitsBeforeControl()
	{
		// Level 2 shows on the HUD as "1x2", the coin and score appear as saved, and the saved
		// shot count of 7 reaches maxShotCount.
		PrefManager.SetGameMode(GameMode.Classic);
		PrefManager.SaveCurrentLevel(2);
		PrefManager.SaveCurrentCoin(5);
		PrefManager.SaveCurrentScore(300);
		PlayerPrefs.SetInt("bodyClassic", 1);
		PlayerPrefs.SetInt("flowerClassic", 1);
		PrefManager.SetInt(PrefKey.CurrentShot, 7);
		Load("Level_1.2");
		player = Find<Player>();
		HudManager hud = Find<HudManager>();
		Assert.Equal(new[] { "1x2", "5", "300", "299" }, new[] { hud.world.text, hud.coin.text, hud.marioScore.text, hud.time.text });
		Assert.Contains("sound: music_main", Output);
		Assert.Equal(BodyState.LARGE, player.bodyState);
		Assert.True(player.IsFlowerBonus && hud.buttonFire.activeSelf);
		Assert.Equal(7, player.maxShotCount);

		// The player ignores input for the first 20 held steps. After 60 more steps the same input
		// moves it, and by then the timer has dropped from 299 to 298.
		float start = Position.x;
		Hold(KeyCode.RightArrow, 20);
		Assert.Equal(start, Position.x);
		Host.Step(60);
		Hold(KeyCode.RightArrow, 20);
		Assert.True(Position.x > start);
		Assert.Equal("298", hud.time.text);
	}

	[Fact]
	public void RunningAcceleratesSlidesSitsAndJumps()
	{
		Play();
		float x0 = Position.x;
		Hold(KeyCode.RightArrow, 30);
		float x1 = Position.x;
		Hold(KeyCode.RightArrow, 30);
		Assert.True(Position.x - x1 > x1 - x0);
		Assert.Equal(CharacterState.RUNNING, player.State);

		Host.Press(KeyCode.LeftArrow);
		Host.Step(2);
		Assert.Equal("slide_right", player.animator.CurrentClip.name);
		Host.Step(40);
		Host.Release(KeyCode.LeftArrow);
		Assert.True(player.FaceLeft && player.transform.localScale.x < 0);

		Host.Step(60);
		Hold(KeyCode.DownArrow, 5);
		Assert.Equal(CharacterState.SHITDOWN, player.State);
		// Holding down gives the small player its sitting height, and two steps after release the
		// standing height is back.
		Assert.Equal(Player.PLAYER_SMALL_SHITDOWN_SIZE.y, player.Scaler.CurrentHeigh);
		Host.Step(2);
		Assert.Equal(Player.PLAYER_SMALL_STAND_SIZE.y, player.Scaler.CurrentHeigh);

		Hold(KeyCode.Space, 1);
		Host.Step(10);
		Assert.True(player.IsJumping && Position.y > 1);
	}

	[Fact]
	public void DpadAndHudButtonsMoveAndJumpThePlayer()
	{
		Play();
		VCDPadBase dpad = VCDPadBase.GetInstance("dpad");
		dpad.Right = true;
		Host.Step(30);
		dpad.Right = false;
		Assert.True(Position.x > 0.2f);
		Host.Step(60);
		Find<HudManager>().OnCtrl1Down();
		Host.Step(10);
		Assert.True(player.IsJumping && Position.y > 1);
	}

	[Theory]
	[InlineData(false, 2, 4.11f)]
	[InlineData(true, 1, 2.23f)]
	[InlineData(true, 2, 3.43f)]
	public void DoubleJumpNeedsItsSetting(bool enabled, int presses, float top)
	{
		// The rows trace the jump peak within 0.1. With the setting off, two presses peak near
		// 4.11. With it on, one press peaks near 2.23 and two near 3.43, so the last row accepts
		// anything from 3.33 to 3.53.
		PrefManager.SetBool(PrefKey.DoubleJumpEnable, enabled);
		Play();
		for (int press = 0; press < presses; press++)
		{
			Hold(KeyCode.Space, 1);
			Host.Step(9);
		}
		Assert.InRange(HighestInASecond(), top - 0.1f, top + 0.1f);
	}

	float HighestInASecond()
	{
		// Samples the height before each of 60 steps and keeps the largest; because it starts from
		// 0, a player that stays below 0 reports 0.
		float highest = 0;
		for (int i = 0; i < 60; i++, Host.Step(1)) highest = Mathf.Max(highest, Position.y);
		return highest;
	}

	[Fact]
	public void AJumpFromTheGroundWhileStillSlowingKeepsTheDoubleJump()
	{
		PrefManager.SetBool(PrefKey.DoubleJumpEnable, true);
		Play();
		Hold(KeyCode.Space, 1);
		Hold(KeyCode.RightArrow, 44);
		Host.Step(3);
		// After 44 steps of running the player is grounded but still flagged as jumping, and must
		// still get the full double jump: two presses peak at 3.33 to 3.53.
		Assert.True(player.Controller.isGrounded && player.IsJumping);
		Hold(KeyCode.Space, 1);
		Host.Step(9);
		Hold(KeyCode.Space, 1);
		Assert.InRange(HighestInASecond(), 3.33f, 3.53f);
	}

	[Fact]
	public void PowerUpsGrowArmAndStarThePlayerAndHitsTakeThemBack()
	{
		Play();
		Place(9, 0.231f);
		Hold(KeyCode.Space, 1);
		Host.Step(40);
		Place(11, 0.231f);
		Host.Step(240);
		Assert.Equal(BodyState.LARGE, player.bodyState);
		Assert.Equal(Player.PLAYER_LARGE_STAND_SIZE.y, player.Scaler.CurrentHeigh);

		PoolUtil.Spawn<Bonus>("FlowerBonus", Position).GrowUp();
		Host.Step(40);
		Assert.True(player.IsFlowerBonus && Find<HudManager>().buttonFire.activeSelf);
		Hold(KeyCode.A, 1);
		FireBall ball = Find<FireBall>();
		float from = ball.transform.position.x;
		Host.Step(10);
		Assert.True(ball.transform.position.x > from);
		Assert.Equal(99, player.maxShotCount);

		// The first hit only takes the flower and leaves the body large; after 130 steps a second
		// hit shrinks it to small.
		TouchAndLeave("RotatingItem");
		Assert.False(player.IsFlowerBonus);
		Assert.Equal(BodyState.LARGE, player.bodyState);
		Host.Step(130);
		TouchAndLeave("RotatingItem");
		Host.Step(70);
		Assert.Equal(BodyState.SMALL, player.bodyState);

		PoolUtil.Spawn<Bonus>("StarBonus", Position).GrowUp().SetStarTime(1);
		Host.Step(40);
		Assert.True(player.IsStarBonus);
		Assert.Contains("sound: 17_hurry_starman", Output);
		Host.Step(200);
		Assert.False(player.IsStarBonus);
	}

	[Fact]
	public void FallingIntoThePitCostsALifeAndRestartsTheLevel()
	{
		PrefManager.SetGameMode(GameMode.Classic);
		Play();
		Place(41, 1);
		Host.Step(30);
		// One fall leaves two lives, and 200 steps later the Info scene is loaded with the level
		// reset to 1.
		Assert.Equal(2, PrefManager.CurrentLife());
		Assert.Contains("sound: 08-you-re-dead", Output);
		Host.Step(200);
		Assert.Equal("Info", Application.loadedLevelName);
		Assert.Equal(1, PrefManager.GetCurrentLevel());
	}

	[Fact]
	public void TheLastLifeEndsInGameOverAtTheCheckpointsFirstLevel()
	{
		PrefManager.SetGameMode(GameMode.Classic);
		PrefManager.SaveCurrentLevel(7);
		PrefManager.SaveCurrentLife(1);
		Play("Level_2.3");
		TouchAndLeave("RotatingItem");
		// Losing the last life on level 7 sends progress back to level 5 and refills the lives to
		// three.
		Assert.Equal(5, PrefManager.GetCurrentLevel());
		Assert.Equal(3, PrefManager.CurrentLife());
		Host.Step(200);
		Assert.Equal("Info", Application.loadedLevelName);
	}

	[Fact]
	public void LevelEndSavesProgressAndMovesOn()
	{
		PrefManager.SetGameMode(GameMode.Classic);
		PrefManager.SaveCurrentLevel(5);
		PrefManager.SaveCurrentScore(700);
		Play("Level_2.1");
		Place(64, 0.231f);
		Hold(KeyCode.RightArrow, 30);
		Assert.Equal("Info", Application.loadedLevelName);
		// Finishing level 5 saves level 6 at checkpoint 2 and keeps 700 as level 5's high score;
		// 130 steps later Info hands over to Level_2.2.
		Assert.Equal(6, PrefManager.GetCurrentLevel());
		Assert.Equal(2, PrefManager.GetCurrentCheckPoint());
		Assert.Equal(700, PrefManager.GetLevelHighScore(5));
		Assert.Equal(700, PrefManager.GetScore());
		Host.Step(130);
		Assert.Equal("Level_2.2", Application.loadedLevelName);
	}

	[Fact]
	public void AnEndGameSceneConfigNamesTheNextScene()
	{
		Play();
		SceneConfig config = new GameObject("SceneConfig").AddComponent<SceneConfig>();
		config.isEndGame = true;
		config.nextSceneName = "Home";
		Place(65, 1);
		Assert.Equal("Home", Application.loadedLevelName);
		Assert.Equal(2, PrefManager.GetCurrentLevel());
	}

	[Fact]
	public void ClimbingTheFlagEndsWalkingIntoTheCastle()
	{
		Play();
		Place(20, 4);
		// Climbing for 60 steps ends near y 1.33, and 200 steps later the player is at x 25.5 with
		// its mesh hidden.
		player.ClimbFlag(4, new Vector3(20, 5, 0));
		Assert.Equal(CharacterState.CLIMBING, player.State);
		Host.Step(60);
		Assert.Equal(1.33f, Position.y, 2);
		Host.Step(200);
		Assert.Equal(25.5f, Position.x, 2);
		Assert.False(player.myMesh.enabled);
		Assert.Contains("sound: music_level_complete", Output);
	}
}
