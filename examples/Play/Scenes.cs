// The scenes that Unity would load from scene files, made in code: the host's table of scene builders.
using Holoville.HOTween.Path;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Filled by the first BuildLevel call and reused by every later one; Prefab marks each
	/// template DontDestroyOnLoad, so in Unity terms the templates outlive the scene loads that
	/// rebuild the level.
	/// </summary>
	static Transform[] prefabs;

	/// <summary>
	/// Must run before any of these scenes is loaded. Each entry ignores the scene name it receives
	/// and builds its objects from scratch, and running Register again only overwrites the same
	/// four keys.
	/// </summary>
	public static void Register()
	{
		Host.Scenes["Home"] = name => BuildHome();
		Host.Scenes["Mode"] = name => BuildMode();
		Host.Scenes["Info"] = name => Make("Info").AddComponent<InfoScene>();
		Host.Scenes["Level"] = name => BuildLevel();
	}

	/// <summary>
	/// Makes a root object, or a child when parent is given, at world position (x, y, 0). The tag
	/// must be one Unity knows; "Untagged" is its built-in default.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.SetParent(parent.transform);
		// The position is set after parenting and in world space, so children take world
		// coordinates. For example, FireRight at (0.3, 0.231) under the player at (0, 0.231) sits
		// 0.3 to the player's right, level with it.
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The child gets no position of its own, so it is placed at the world origin rather than at
	/// its parent.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component, new()
	{
		return Make(name, parent: parent).AddComponent<T>();
	}

	/// <summary>
	/// Each call adds another collider, so calling it twice, as Solid does, leaves two boxes on the
	/// same object.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	// a solid box that the player stands on, with a trigger of the same size for its messages
	static GameObject Solid(string name, float x, float y, float width, float height)
	{
		// The Platform tag is what BaseEnemy's trigger dispatch and its ground raycast look for.
		GameObject go = Make(name, x, y, "Platform");
		Box(go, width, height, false);
		Box(go, width, height, true);
		return go;
	}

	/// <summary>
	/// Gravity defaults to 0, so a body only falls when it is given a scale, as the brick pieces
	/// are with 1.
	/// </summary>
	static Rigidbody2D Body(GameObject go, float gravityScale = 0)
	{
		var body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = gravityScale;
		return body;
	}

	static void BuildHome()
	{
		GameObject home = Make("Home");
		var manager = home.AddComponent<HomeManager>();
		manager.toggleMusic = Child<UISprite>(home, "MusicButton");
		manager.toggleSound = Child<UISprite>(home, "SoundButton");

		GameObject rate = Make("RatePanel");
		var stars = rate.AddComponent<StarManager>();
		stars.content = Child<UILabel>(rate, "RateLabel");
		// Makes five stars named Star1 to Star5, with index 0 to 4, each pointing back at the
		// StarManager.
		stars.stars = new RateStar[5];
		for (int i = 0; i < 5; i++)
		{
			RateStar star = stars.stars[i] = Child<RateStar>(rate, "Star" + (i + 1));
			star.sprite = star.gameObject.AddComponent<UISprite>();
			star.manager = stars;
			star.index = i;
		}

		GameObject popupObject = Make("SendMailPopup");
		var popup = popupObject.AddComponent<SendMailPopup>();
		GameObject message = Make("Message", parent: popupObject);
		popup.supportMessage = message.AddComponent<UILabel>();
		// The input writes into the same UILabel that the popup reads as supportMessage.
		message.AddComponent<UIInput>().label = popup.supportMessage;
		// Reports the button that closed the popup through Host.Print.
		popup.ButtonFinished += button => Host.Print("popup: " + button);
		// The popup is built and then hidden, so it starts closed.
		popupObject.SetActive(false);
	}

	static void BuildMode()
	{
		GameObject mode = Make("Mode");
		var scene = mode.AddComponent<ModeScene>();
		scene.input = Child<UIInput>(mode, "LevelInput");
		scene.toggle = Child<UIToggle>(mode, "DoubleJumpToggle");
	}

	/// <summary>
	/// The camera, player and HUD are built before the GameManager so that they exist when
	/// GameManager.Awake looks them up. The camera needs the MainCamera tag to be found by
	/// Camera.main.
	/// </summary>
	static void BuildLevel()
	{
		GameObject cam = Make("Main Camera", 0, 1.5f, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow>();

		GameObject playerObject = Make("Player", 0, 0.231f, "Player");
		playerObject.AddComponent<tk2dSprite>();
		playerObject.AddComponent<tk2dSpriteAnimator>();
		// The player's only collider is solid and takes its size from
		// Player.PLAYER_SMALL_STAND_SIZE.
		Box(playerObject, Player.PLAYER_SMALL_STAND_SIZE.x, Player.PLAYER_SMALL_STAND_SIZE.y, false);
		Body(playerObject);
		playerObject.AddComponent<Prime31.CharacterController2D>();
		playerObject.AddComponent<Scaler>();
		playerObject.AddComponent<PipeMovement>();
		playerObject.AddComponent<MeshRenderer>();
		var player = playerObject.AddComponent<Player>();
		// The jump fire points sit 0.2 higher than the standing ones, and the left points mirror
		// the right ones at -0.3.
		player.fireBallPosRight = Make("FireRight", 0.3f, 0.231f, parent: playerObject).transform;
		player.fireBallPosJumpRight = Make("FireJumpRight", 0.3f, 0.431f, parent: playerObject).transform;
		player.fireBallPosLeft = Make("FireLeft", -0.3f, 0.231f, parent: playerObject).transform;
		player.fireBallPosJumpLeft = Make("FireJumpLeft", -0.3f, 0.431f, parent: playerObject).transform;

		BuildHud();

		var game = Make("GameManager").AddComponent<GameManager>();
		// Both pairs of bounds are equal, so GameManager.Start gets the same camera range
		// whichever pair it picks: x from 0 to 62, and y held at 1.5 because min y and max y are
		// both 1.5.
		game.standarMapMinXY = game.mapMinXY = new Vector2(0, 1.5f);
		game.standarMapMaxXY = game.mapMaxXY = new Vector2(62, 1.5f);
		// Builds the prefab table on the first level only; later levels hand the same array to
		// their new PrefabManager.
		Make("PrefabManager").AddComponent<PrefabManager>().prefabReferences = prefabs = prefabs ?? BuildPrefabs();

		GameObject tutorialObject = Make("Tutorial", 1.5f, 1.5f);
		Box(tutorialObject, 0.5f, 3, true);
		var tutorial = tutorialObject.AddComponent<Tutorial>();
		tutorial.message = new[] { "Hold the arrows to run", "Space jumps", "Press A to throw fire" };
		tutorial.times = new[] { 1f, 1f, 1f };

		// along the main map: ground, each kind of brick, a Goomba on a brick, coins, the pipe,
		// hazards, a pit, the falling bridge and the level end
		Solid("Ground", 17.5f, -0.5f, 45, 1);
		// Ground spans x -5 to 40 with its top at y 0 (centre 17.5, width 45, height 1). The
		// thirteen kinds, with NORMAL listed twice, put bricks at x = 3 + 2i (3, 5, … 27), each
		// 0.46 square and centred at y 1.83.
		BrickType[] kinds = { BrickType.NORMAL, BrickType.COIN, BrickType.IMEDIATELY_COIN, BrickType.IMEDIATELY_MUSHROOM,
			BrickType.IMEDIATELY_FLOWER, BrickType.IMEDIATELY_STAR, BrickType.INVISIBLE_COIN, BrickType.BLACK_BOX, BrickType.BOMB,
			BrickType.INVISIBLE_MUSHROOM, BrickType.INVISIBLE_FLOWER, BrickType.NORMAL, BrickType.INVISIBLE_STAR };
		for (int i = 0; i < kinds.Length; i++)
		{
			// Names come out like Brick2_COIN.
			GameObject brickObject = Solid("Brick" + (i + 1) + "_" + kinds[i], 3 + 2 * i, 1.83f, 0.46f, 0.46f);
			brickObject.AddComponent<tk2dSpriteAnimator>();
			// The four INVISIBLE_ kinds get a disabled renderer; the test checks the prefix of the
			// enum name.
			brickObject.AddComponent<MeshRenderer>().enabled = !kinds[i].ToString().StartsWith("INVISIBLE");
			var brick = brickObject.AddComponent<Brick>();
			brick.type = kinds[i];
			// Only COIN bricks hold a count, which is 3; every other kind gets -1.
			brick.maxCoin = kinds[i] == BrickType.COIN ? 3 : -1;
			// Every brick gets the same black-box bonus, whatever its kind.
			brick.blackBoxType = BoxBonusType.MUSHROOM_BONUS;
		}
		// Stands on Brick12 (x 25, NORMAL): the brick's top is at 1.83 + 0.23 = 2.06, and the
		// Goomba's 0.4 box, centred at 2.26, reaches down to 2.06.
		Walker(Make("Goomba", 25, 2.26f, "Goomba")).AddComponent<Goomba>();
		// Two coins sit on the ground near the start and one at x 40.5 above the pit. The last
		// rests on Brick1, with the bottom of its 0.4 box at 2.061, just above the brick top at
		// 2.06.
		foreach (Vector2 at in new[] { new Vector2(2, 0.5f), new Vector2(2.5f, 0.5f), new Vector2(40.5f, 0.5f), new Vector2(3, 2.261f) })
		{
			GameObject coin = Make("CoinSwing", at.x, at.y, "Coin");
			Box(coin, 0.3f, 0.4f, true);
			coin.AddComponent<CoinSwing>();
		}
		// A 1 by 1.5 pipe centred at y 0.75 spans y 0 to 1.5, so it stands on the ground.
		EntryPipe pipe = Pipe("Pipe", 30, 0.75f, IEntry.Down);

		GameObject bat = Make("Bat", 32, 0.4f, "Enemy");
		bat.AddComponent<tk2dSpriteAnimator>();
		Box(bat, 0.4f, 0.3f, true);
		Body(bat);
		// The bat's path runs from its own starting point to (35, 2).
		bat.AddComponent<HOPath>().Points = new[] { new Vector3(32, 0.4f, 0), new Vector3(35, 2, 0) };
		bat.AddComponent<BatAI>().speed = 1.5f;

		GameObject rotating = Walker(Make("RotatingItem", 37, 0.5f, "Enemy"));
		// Replaces the Walker's 0.4 square with a 0.3 by 1 box.
		rotating.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 1);
		rotating.AddComponent<RotatingItem>().speed = 2;
		Make("RotateAround", 38.5f, 3).AddComponent<RotateAround>();

		// This is the pit: Ground ends at x 40 and Ground2 (centre 56, width 28) starts at 42. The
		// Boundary, 2 wide at x 41, covers that gap from below.
		GameObject boundary = Make("Boundary", 41, -3, "Boundary");
		Box(boundary, 2, 1, true);
		boundary.AddComponent<Boundary>();
		Solid("Ground2", 56, -0.5f, 28, 1);
		Solid("Bridge", 45, 1, 1.5f, 0.3f).AddComponent<DynamicBrigde>().speed = 0.5f;
		// The end trigger at x 65 lies past the camera's right limit of 62, on Ground2, which runs
		// from 42 to 70.
		GameObject end = Make("LevelEnd", 65, 2);
		Box(end, 0.5f, 6, true);
		end.AddComponent<CheckEndGameLevel>();

		// a bullet that a cannon would shoot along its path
		GameObject bullet = Walker(Make("Bullet", 100, 5, "Enemy"));
		// The path starts where the bullet is and runs 4 units right; moveByPath is set on the
		// Movement that Walker added.
		bullet.AddComponent<HOPath>().Points = new[] { new Vector3(100, 5, 0), new Vector3(104, 5, 0) };
		bullet.GetComponent<Movement>().moveByPath = true;
		bullet.AddComponent<ShotRotate>();

		// the water bonus map, far off: a ceiling pipe to come in by, a side pipe back
		var map = Make("BonusMap").AddComponent<MapManager>();
		map.isWaterMap = true;
		// Sets the camera range for the bonus map to x 205 to 211, with y held at -18.
		map.standardCameraMinXAndY = map.cameraMinXAndY = new Vector2(205, -18);
		map.standardCameraMaxXAndY = map.cameraMaxXAndY = new Vector2(211, -18);
		// The bonus ground spans x 200 to 216 with its top at y -20.
		Solid("BonusGround", 208, -20.5f, 16, 1);
		// The entry pipe spans y -16.5 to -15, above the bonus ground; the exit pipe at x 214
		// spans -20 to -18.5 and rests on that ground.
		map.EntryDown = Pipe("BonusEntry", 201, -15.75f, IEntry.Down);
		// The main pipe and the map point at each other: the map's EntryUp is the pipe on the main
		// ground, and both pipes hand the player this map.
		map.EntryUp = pipe;
		Pipe("BonusExit", 214, -19.25f, IEntry.Horiziontal).mapManager = map;
		pipe.mapManager = map;
	}

	/// <summary>
	/// A pipe is a 1 by 1.5 Solid, so it is tagged Platform and has both a solid box and a trigger
	/// box; EntryPipe's trigger messages come from the trigger box.
	/// </summary>
	static EntryPipe Pipe(string name, float x, float y, IEntry entry)
	{
		var pipe = Solid(name, x, y, 1, 1.5f).AddComponent<EntryPipe>();
		pipe.entry = entry;
		return pipe;
	}

	// what moves by a Movement: sprite, trigger box, body without gravity
	static GameObject Walker(GameObject go)
	{
		// Every Walker gets a Movement at speed 1 and a 0.4 trigger box; callers resize or change
		// these afterwards.
		go.AddComponent<tk2dSprite>();
		go.AddComponent<tk2dSpriteAnimator>();
		Box(go, 0.4f, 0.4f, true);
		Body(go);
		go.AddComponent<Movement>().speed = 1;
		return go;
	}

	static void BuildHud()
	{
		GameObject hudObject = Make("HUD");
		var hud = hudObject.AddComponent<HudManager>();
		hud.world = Child<tk2dTextMesh>(hudObject, "World");
		hud.message = Child<tk2dTextMesh>(hudObject, "Message");
		hud.coin = Child<tk2dTextMesh>(hudObject, "Coin");
		hud.marioScore = Child<tk2dTextMesh>(hudObject, "Score");
		hud.shot = Child<tk2dTextMesh>(hudObject, "Shot");
		hud.time = Child<tk2dTextMesh>(hudObject, "Time");
		hud.ScoreLabel = Child<tk2dTextMesh>(hudObject, "ScoreLabel");
		hud.ScoreLabel.text = "MARIO";
		hud.spriteRight = Child<tk2dSlicedSprite>(hudObject, "Right");
		hud.spriteLeft = Child<tk2dSlicedSprite>(hudObject, "Left");
		hud.spriteJump = Child<tk2dSlicedSprite>(hudObject, "Jump");
		hud.spriteFire = Child<tk2dSlicedSprite>(hudObject, "Fire");
		hud.spriteDown = Child<tk2dSlicedSprite>(hudObject, "Down");
		// The Down button is a tk2dUIItem on the Down sprite's object, while the fire button is
		// just the Fire sprite's object.
		hud.buttonDown = hud.spriteDown.gameObject.AddComponent<tk2dUIItem>();
		hud.buttonFire = hud.spriteFire.gameObject;
		hud.hand = Make("Hand", parent: hudObject);
		hud.background = Make("Background", parent: hudObject);
		// The d-pad is a separate root object named "dpad", not a child of the HUD.
		Make("dpad").AddComponent<VCDPadBase>();
	}

	/// <summary>
	/// Templates are kept inactive so that they do not act. PoolUtil.Spawn copies one from
	/// PrefabManager.Prefabs and activates the copy.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject go = Make(name, tag: tag);
		Object.DontDestroyOnLoad(go);
		go.SetActive(false);
		return go;
	}

	// the objects that the game spawns by name, made once a process as PrefabManager's table is static
	static Transform[] BuildPrefabs()
	{
		// The object names are the keys the game spawns by; Goomba, for example, spawns
		// "CoinNumber".
		GameObject coinObject = Prefab("Coin", "Coin");
		Box(coinObject, 0.3f, 0.4f, true);
		coinObject.AddComponent<Coin>().animator = coinObject.AddComponent<tk2dSpriteAnimator>();
		GameObject number = Prefab("CoinNumber");
		number.AddComponent<CoinNumber>().text = number.AddComponent<tk2dTextMesh>();
		GameObject fire = Prefab("FireBall", "FireBall");
		Box(fire, 0.2f, 0.2f, true);
		Body(fire);
		fire.AddComponent<FireBall>();
		GameObject bomb = Prefab("Bomb");
		bomb.AddComponent<tk2dSpriteAnimator>();
		bomb.AddComponent<Bomb>();
		GameObject breakerObject = Prefab("BrickBreaker");
		var breaker = breakerObject.AddComponent<BrickBreaker>();
		// The four pieces have gravity 1, so they fall. The top ones get a force of 5 upward and
		// the bottom ones 3, each with 1 toward its own side.
		breaker.topLeftBody = Body(Make("TopLeft", parent: breakerObject), 1);
		breaker.topRightBody = Body(Make("TopRight", parent: breakerObject), 1);
		breaker.bottomLeftBody = Body(Make("BottomLeft", parent: breakerObject), 1);
		breaker.bottomRightBody = Body(Make("BottomRight", parent: breakerObject), 1);
		breaker.topLeftForce = new Vector3(-1, 5, 0);
		breaker.topRightForce = new Vector3(1, 5, 0);
		breaker.bottomLeftForce = new Vector3(-1, 3, 0);
		breaker.bottomRightForce = new Vector3(1, 3, 0);
		// Twelve templates: five single objects, three bonuses and four boxes.
		return new[] {
			coinObject.transform, number.transform, fire.transform, breaker.transform, bomb.transform,
			BonusPrefab("MushRoom", BonusType.MUSHROOM), BonusPrefab("FlowerBonus", BonusType.FLOWER), BonusPrefab("StarBonus", BonusType.STAR),
			BoxPrefab("CoinBox", BoxBonusType.COIN_BONUS), BoxPrefab("FlowerBox", BoxBonusType.FLOWER_BONUS),
			BoxPrefab("MushRoomBox", BoxBonusType.MUSHROOM_BONUS), BoxPrefab("StarBox", BoxBonusType.STAR_BONUS) };
	}

	static Transform BonusPrefab(string name, BonusType type)
	{
		GameObject go = Walker(Prefab(name));
		// The template keeps the Walker's trigger box but turned off, so copies start with it off.
		go.GetComponent<BoxCollider2D>().enabled = false;
		go.AddComponent<Bonus>().type = type;
		return go.transform;
	}

	static Transform BoxPrefab(string name, BoxBonusType type)
	{
		// Built like a brick: tagged Platform, with a solid box and a trigger box, both 0.46
		// square.
		GameObject go = Prefab(name, "Platform");
		Box(go, 0.46f, 0.46f, false);
		Box(go, 0.46f, 0.46f, true);
		go.AddComponent<tk2dSpriteAnimator>();
		go.AddComponent<BlackBox>().type = type;
		return go.transform;
	}
}
