/*
 * Plays the test level and checks how bricks, enemies, moving props, the pause control and pipes
 * react to the player. Most checks follow one pattern: place the player at an object's x, jump
 * into it or step, then read the object's clip, collider or position, the score, or Output.
 */
using UnityEngine;
using Xunit;

public class ObjectTests : LevelTest
{
	/// <summary>
	/// Jumps straight up under the named object from height y, leaving 40 steps for the bump and
	/// anything it spawns to play out.
	/// </summary>
	void Bump(string brick, float y = 0.231f)
	{
		Place(Named(brick).position.x, y);
		Hold(KeyCode.Space, 1);
		Host.Step(40);
	}

	static T Spawned<T>() where T : Component { return Find<T>(); }

	[Fact]
	public void BumpedBricksGiveWhatTheirTypeGives()
	{
		Play();
		Place(2, 0.231f);
		Assert.Equal(1, PrefManager.CurrentCoin());

		Vector3 normal = Named("Brick1_NORMAL").position;
		Bump("Brick1_NORMAL");
		Assert.Equal(normal, Named("Brick1_NORMAL").position);
		Assert.Contains("sound: bump", Output);
		Assert.Equal(100, PrefManager.CurrentScore());

		// a coin a bump, up to its three, and none left in the brick
		Bump("Brick2_COIN");
		Bump("Brick2_COIN");
		Bump("Brick2_COIN");
		Assert.Null(Spawned<Coin>());
		// Three coin bumps add 300, taking the score from 100 to 400.
		Assert.Equal(400, PrefManager.CurrentScore());
		Assert.Equal("empty_box", Named("Brick2_COIN").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Bump("Brick3_IMEDIATELY_COIN");
		Assert.Equal(500, PrefManager.CurrentScore());
		Bump("Brick7_INVISIBLE_COIN");
		Assert.True(Named("Brick7_INVISIBLE_COIN").GetComponent<MeshRenderer>().enabled);
		Assert.Equal(600, PrefManager.CurrentScore());
		Bump("Brick6_IMEDIATELY_STAR");
		Assert.Equal(BonusType.STAR, Spawned<Bonus>().type);
		Assert.Equal("empty_box", Named("Brick6_IMEDIATELY_STAR").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);

		Transform goomba = Named("Goomba");
		Bump("Brick12_NORMAL");
		// Bumping the brick under the goomba disables the goomba's collider and sets its gravity
		// scale to 3.
		Assert.False(goomba.GetComponent<Collider2D>().enabled);
		Assert.Equal(3f, goomba.GetComponent<Rigidbody2D>().gravityScale);
	}

	[Fact]
	public void ALargePlayerBreaksBricksOpensBlackBoxesAndSetsOffBombs()
	{
		// A saved large body makes the player start large, so bricks break rather than bounce.
		PlayerPrefs.SetInt("bodyModern", 1);
		Play();
		Bump("Brick1_NORMAL", 0.461f);
		Assert.Null(Host.Find("Brick1_NORMAL"));
		Assert.NotNull(Spawned<BrickBreaker>());
		Assert.Contains("sound: destroy_block", Output);

		Bump("Brick8_BLACK_BOX", 0.461f);
		BlackBox box = Spawned<BlackBox>();
		Assert.Equal("MushRoomBox(Clone)", box.name);
		Host.Step(60);
		// The box spawned from the black-box brick is given 60 steps before it is bumped again for
		// its mushroom.
		Bump("MushRoomBox(Clone)", 0.461f);
		Assert.Equal(BonusType.MUSHROOM, Spawned<Bonus>().type);

		Bump("Brick9_BOMB", 0.461f);
		Assert.Equal("explosion", Spawned<Bomb>().GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
	}

	[Theory]
	[InlineData("stomp")]
	[InlineData("fire")]
	[InlineData("star")]
	[InlineData("side")]
	public void TheGoombaWakesWithTheCameraDiesByStompFireOrStarAndHurtsFromTheSide(string how)
	{
		PlayerPrefs.SetInt("flowerModern", 1);
		PrefManager.SetInt(PrefKey.CurrentShot, 5);
		Play();
		Transform goomba = Named("Goomba");
		Rigidbody2D body = goomba.GetComponent<Rigidbody2D>();
		// The goomba stands still until the player reaches x 21, then walks left.
		Assert.Equal(0f, body.velocity.x);
		Place(21, 0.231f);
		Assert.True(body.velocity.x < 0);
		if (how == "stomp")
		{
			Place(goomba.position.x, goomba.position.y + 0.8f);
			Host.Step(40);
			Assert.Null(Host.Find("Goomba"));
		}
		else
		{
			Host.Step(100);
			if (how == "fire") Hold(KeyCode.A, 1);
			if (how == "star") player.OnGetStarBonus(5);
			if (how != "fire") Place(goomba.position.x, 0.231f);
			Host.Step(30);
			// Fire and star turn the goomba's collider off, and a stomp removes it. Each of these
			// scores 100 and keeps the flower, while a side touch leaves the goomba alive, takes
			// the flower and scores 0.
			Assert.Equal(how == "side", goomba.GetComponent<Collider2D>().enabled);
		}
		Assert.Equal(how != "side", player.IsFlowerBonus);
		Assert.Equal(how == "side" ? 0 : 100, PrefManager.CurrentScore());
	}

	[Fact]
	public void TheBatFliesItsPathTurnsAndFallsToAStomp()
	{
		Play();
		Transform bat = Named("Bat");
		Place(27, 0.231f);
		Host.Step(60);
		Assert.True(bat.position.x > 32);
		// After 60 steps the bat sits on y = 0.4 + (x - 32) * 1.6 / 3, so at x 35 it would be at
		// 2.0.
		Assert.Equal(0.4f + (bat.position.x - 32) * 1.6f / 3, bat.position.y, 3);
		Assert.Equal(1f, bat.localScale.x);
		Host.Step(100);
		Assert.Equal(-1f, bat.localScale.x);
		// A stomp from 0.35 above disables the bat's collider for 100 points, and 120 steps later
		// the bat still faces -1.
		Place(bat.position.x, bat.position.y + 0.35f);
		Host.Step(30);
		Assert.False(bat.GetComponent<Collider2D>().enabled);
		Assert.Equal(100, PrefManager.CurrentScore());
		Host.Step(120);
		Assert.Equal(-1f, bat.localScale.x);
	}

	[Fact]
	public void TheRotatingItemTurnsAndABulletFollowsItsPathUntilReleased()
	{
		Play();
		Transform rotating = Named("RotatingItem");
		Place(32, 0.231f);
		Host.Step(10);
		Assert.True(rotating.localRotation.eulerAngles.z <= -20);

		ShotRotate bullet = Find<ShotRotate>();
		bullet.Shoot(new Vector3(100, 5, 0));
		Host.Step(30);
		// A bullet shot toward (100, 5, 0) is near x 100.5 after 30 steps. 220 steps later it is
		// inactive and back at the origin, and its sprite scale then holds still.
		Assert.Equal(100.5f, bullet.transform.position.x, 2);
		Host.Step(220);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, bullet.transform.position);
		Vector3 scale = bullet.GetComponent<tk2dSprite>().scale;
		Host.Step(240);
		Assert.Equal(scale, bullet.GetComponent<tk2dSprite>().scale);
	}

	[Fact]
	public void TheBridgeSinksUnderThePlayerTheTutorialTalksAndThingsTurn()
	{
		Play();
		Transform around = Named("RotateAround");
		Vector3 aroundStart = around.position;
		Place(1.5f, 0.231f);
		HudManager hud = Find<HudManager>();
		// The tutorial message changes twice: 130 steps after the player reaches x 1.5, then 60
		// steps after that.
		Assert.Equal("Hold the arrows to run", hud.message.text);
		Host.Step(130);
		Assert.Equal("Space jumps", hud.message.text);
		Host.Step(60);
		Assert.Equal("Press A to throw fire", hud.message.text);
		Assert.NotEqual(aroundStart, around.position);

		Transform bridge = Named("Bridge");
		float top = bridge.position.y;
		Place(45, 1.4f);
		Host.Step(60);
		// Standing on the bridge sinks it by more than 0.1 over 60 steps; once the player moves to
		// x 48 it stops moving.
		Assert.True(bridge.position.y < top - 0.1f);
		Place(48, 0.231f);
		float left = bridge.position.y;
		Host.Step(30);
		Assert.Equal(left, bridge.position.y);
	}

	[Fact]
	public void EscapeOrThePauseButtonPausesTheGame()
	{
		Play();
		Hold(KeyCode.Escape, 1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Play();
		Assert.Equal(1f, Time.timeScale);
		Click("HUD", "OnPauseClick");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("sound: pause", Output);
	}

	[Fact]
	public void TheDownPipeLeadsIntoTheWaterBonusMapAndTheSidePipeBack()
	{
		Play();
		// The camera limit is set before entering the pipe. The bonus map camera then sits at
		// (205, -18) with a blue background, and swimming is on.
		Find<MapManager>().cameraMaxXAndY = new Vector2(209, -18);
		Color sky = Camera.main.backgroundColor;
		Place(30, 1.75f);
		Hold(KeyCode.DownArrow, 5);
		Host.Step(130);
		Assert.Equal(Color.blue, Camera.main.backgroundColor);
		Assert.Equal(new Vector3(205, -18, 0), Camera.main.transform.position);
		Assert.True(player.isSwimEnable);
		Assert.True(Position.y < -16.5f);

		Host.Step(200);
		Place(213.3f, -19.77f);
		Assert.Equal(211f, Camera.main.transform.position.x);
		Hold(KeyCode.RightArrow, 30);
		Host.Step(130);
		Assert.Equal(sky, Camera.main.backgroundColor);
		Assert.False(player.isSwimEnable);
		// Leaving through the side pipe restores the sky colour and puts the player at about (30,
		// 1.73), with the camera following to x 30.
		Assert.Equal(30f, Position.x, 2);
		Assert.Equal(1.73f, Position.y, 2);
		Assert.Equal(30f, Camera.main.transform.position.x, 2);
	}
}
