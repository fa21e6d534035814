/*
 * Drives a 2D platformer character each frame: Update turns on-screen key flags and keyboard keys
 * into a normalized horizontal speed and a vertical velocity, passes them to
 * CharacterController2D.move, then copies the controller's resolved velocity back. Horizontal
 * speed ramps up, slides and decays through the accelation helpers, and every jump turns a height
 * into a launch speed with sqrt(2·h·−gravity). Bonus, growth, damage, death and level-end methods
 * are called from outside and coordinate through shared flags (isGrowing, isBliking, isStarBonus,
 * isFlowerBonus, disabled) and DOTween timed callbacks. Start caches components and loads saved
 * state, and input handling waits initDisableTime seconds after it.
 */
using UnityEngine;
using Prime31;
using DG.Tweening;

public class Player : MonoBehaviour {

	/// <summary>
	/// Live movement values, swapped between the swim* and real* fields by EnableSwimable and
	/// DisableSwimable.
	/// </summary>
	public float gravity {set;get;}
	public float runSpeed {set;get;}
	public float jumpHeight {set;get;}
	public float doubleJumpHeight {set;get;}

	/// <summary>
	/// Grows each frame a direction key is held, and is reset to 1 whenever a run starts from IDLE.
	/// </summary>
	protected float accelerationUp;
	public bool isSwimEnable = false;
	public BodyState bodyState;

	/// <summary>
	/// Controller skin widths written by IncreaseSkinWidth and ResetSkinWidth.
	/// </summary>
	public static float STAND_SLIPER_SKIN_WIDTH = 0.02f;
	public static float DEFAULT_SKIN_WIDTH = 0.01f;

	protected bool isStarBonus = false;
	protected bool isFlowerBonus = false;

	public Transform fireBallPosRight;
	public Transform fireBallPosJumpRight;
	public Transform fireBallPosLeft;
	public Transform fireBallPosJumpLeft;

	/// <summary>
	/// Shots left for the flower bonus; Fire spends one per shot, and reaching 0 ends the bonus.
	/// </summary>
	public int maxShotCount = 0;

	protected bool isEntrying = false;
	//Input keys, can use IsKeyDown, IsKey Up, IsKey by self
	public bool keyRightPress 	{ set; get; }
	public bool keyLeftPress 	{ set; get; }
	public bool keyDownPress 	{ set; get; }
	public bool keyUpPress		{ set; get; }

	public bool keyDownDown 	{ set; get; }
	public bool keyUpDown 		{ set; get; }
	public bool keyRightDown 	{ set; get; }
	public bool keyLeftDown 	{ set; get; }

	public bool keyJumpPress {set;get;}
	public bool keyJumpDown 	{ set; get; }

	public bool keyFirePress 	{ set; get; }
	public bool keyFireDown 	{ set; get; }

	/// <summary>
	/// Multiplied by runSpeed to give the target horizontal velocity; normal running keeps it in
	/// −1..1, and a turnaround slide sets it to ±0.5 against the new direction.
	/// </summary>
	protected float normalizedHorizontalSpeed = 0;

	protected CharacterController2D controller;
	public tk2dSpriteAnimator animator;
	protected RaycastHit2D lastControllerColliderHit;
	protected Vector3 velocity;

	// movement config
	protected float initNormalizeSpeed 		= 0.15f;
	/// <summary>
	/// These defaults are overwritten by ParsePlayerParameter when a game config is loaded;
	/// accelerationShitdowSlide never is.
	/// </summary>
	protected float accelerationRatio 		= 2f;
	protected float accelerationDown 		= 7f;
	protected float accelerationSlide		= 3.5f;
	protected float accelerationShitdowSlide= 1.5f;

	/// <summary>
	/// Used as the Lerp rate on velocity.x, so ground turns are four times quicker than air turns
	/// with these defaults.
	/// </summary>
	public float groundDamping = 20f; // how fast do we change direction?
	protected float inAirDamping = 5f;

	public float swimGravity  = -1;
	public float swimRunSpeed = 1;
	public float swimHeight 	= 0.5f;

	public float realGravity 		= -25f;
	public float realRunSpeed 	= 4.8f;
	public float realJumpHeight 	= 2f;
	public float realDoubleJumpHeight = 2f;

	/// <summary>
	/// 1 for the first jump and 2 for the second; picks jumpHeight or doubleJumpHeight in the
	/// launch formula.
	/// </summary>
	private int jumpCount = 0;
	private float startFirstJumpTime;
	private bool enableDoubleJump;

	/// <summary>
	/// Direction of motion used by the decay and slide helpers, flipped only when a slide ends or a
	/// grounded run settles; isFaceRight tracks the last key direction instead.
	/// </summary>
	protected bool isLeft = false;
	protected bool isFaceRight = true;
	protected bool isFireAnimationFinish = true;
	protected bool isFireDelayFinish = true;

	protected CharacterState state = CharacterState.IDLE;
	/// <summary>
	/// False while a turnaround slide runs; direction, crouch and idle handling are skipped until
	/// accelationSlideSpeed sets it back.
	/// </summary>
	protected bool slideFinish = true;
	private bool canShitdown = true;

	//Force Move
	protected Transform myTransform;
	protected bool forceJump = false;
	protected bool forceMoving = false;
	protected Vector2 force = Vector2.zero;
	public float speed = 1.0f;

	protected tk2dSprite sprite;
	protected Scaler scaler;

	/// <summary>
	/// isGrowing blocks collider resizes, damage and mushroom pickups during the one-second scale
	/// animations.
	/// </summary>
	protected bool isGrowing = false,isDeath = false,isWin = false;
	protected EntryPipe currentEntry;

	protected PipeMovement playerTween;

	protected bool isBliking = false;
	protected Vector3 currentScale;
    protected HudManager hud;

	protected Collider2D myCollider2D;
    public MeshRenderer myMesh;

	/// <summary>
	/// With double jump enabled the first jump uses realJumpHeight alone; without it the single
	/// jump gets both heights, e.g. 2 + 2 = 4 units with the defaults.
	/// </summary>
	public void DisableSwimable() {
		isSwimEnable = false;
		gravity = realGravity;
		jumpHeight = enableDoubleJump ? realJumpHeight : realJumpHeight + realDoubleJumpHeight;
		doubleJumpHeight = realDoubleJumpHeight;
		runSpeed = realRunSpeed;
	}

	public void EnableSwimable() {
		isSwimEnable = true;
		gravity = swimGravity;
		jumpHeight = swimHeight;
		doubleJumpHeight = swimHeight;
		runSpeed = swimRunSpeed;
	}

	/// <summary>
	/// Leaves the field defaults in place when no config is loaded.
	/// </summary>
	protected void ParsePlayerParameter() {
		GameConfig gameConfig = GameConfigLoader.Instance.gameConfig;
		if (gameConfig != null) {
			initNormalizeSpeed 	 = gameConfig.InitNormalize;
			accelerationDown 	 = gameConfig.AccelerationDown;
			accelerationRatio 	 = gameConfig.AccelerationRatio;
			accelerationSlide 	 = gameConfig.AccelerationSlide;
		}
	}

	public bool FaceLeft {
		get {
			return this.isLeft;
		}
	}

	/// <summary>
	/// Order matters: hud and scaler must be set before LoadPlayerState uses them, and
	/// LoadPlayerState must set enableDoubleJump before DisableSwimable reads it.
	/// </summary>
	void Start () {

		disabled = true;
		animator = GetComponent<tk2dSpriteAnimator>();
		sprite = GetComponent<tk2dSprite>();
		currentScale = sprite.scale;

		playerTween = GetComponent<PipeMovement>();
		controller = GetComponent<CharacterController2D>();
		scaler 	 = GetComponent<Scaler>();
		hud      = GameManager.Instance.refHUD();
		animator.AnimationEventTriggered = this.HandlerAnimationEvent;
		myTransform = transform;
        myMesh = this.GetComponent<MeshRenderer>();
		myCollider2D = GetComponent<Collider2D>();
		ParsePlayerParameter();
		LoadPlayerState();

		if (isSwimEnable) {
			EnableSwimable();
		}
		else {
			DisableSwimable();
		}
		// Input handling in Update stays off for initDisableTime (0.5 s), though gravity and
		// movement still run.
		DOTween.Sequence().AppendInterval(initDisableTime).AppendCallback(() => {
			disabled = false;
		});
	}

	private void HandlerAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo) {
	}

	public void ReleaseMoving() {
		forceMoving = false;
	}

	/// <summary>
	/// Casts a 1-unit ray to the right from 0.31 units right of the player's position and reports
	/// whether it hit any collider.
	/// </summary>
	protected bool hasRight() {
		Vector2 rightPos = myTransform.position;
		rightPos.x += 0.31f;
		return Physics2D.Raycast(rightPos,Vector2.right,1f).collider != null;
	}

	/// <summary>
	/// While forceMoving is set, Update adds force.x to the horizontal target speed.
	/// </summary>
	public void ForceMoving(Vector2 force,bool vertical) {
		this.force = force;
		forceMoving = true;
	}

	/// <summary>
	/// Update reads the flag on each frame and recomputes velocity from force; ReleaseForceJump
	/// clears it 0.1 s later, so several frames reapply the same launch.
	/// </summary>
	public void ForceJump(Vector2 force) {
		forceJump = true;
		this.force = force;
		SoundManager.Instance.playSfx("jump_force");
	}

	public void ForceStopOnMoveOutPipe() {
		this.normalizedHorizontalSpeed = 0;
		this.force = Vector2.zero;
	}

	void ReleaseForceJump() {
		forceJump = false;
	}

	/// <summary>
	/// Input handling, then horizontal smoothing, gravity and the controller move, in that order.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Utils.ShowPause();
		}
		// Death, win, climbing or enableControl off returns before the move, so the controller
		// stops being moved at all.
		if (isDeath || isWin || state == CharacterState.CLIMBING || !enableControl)
			return;

		if (!disabled) {
			
			// Restores the standing collider once the on-screen down key is released; the flag
			// keeps the resize from repeating every frame.
			if (!keyDownDown && !isEnableNormalCollider) {
				isEnableNormalCollider = true;
				EnableNormalCollider();
			}

			//Fire
			if (keyFireDown || Input.GetKeyDown(KeyCode.A)) {
				Fire();
			}

			if (forceJump) {
				// Each force component is treated as a height; e.g. force.y = 2 with gravity −25
				// gives sqrt(2·2·25) = 10.
				velocity.y = Mathf.Sqrt( 2f * this.force.y * -gravity );
				velocity.x = Mathf.Sqrt( 2f * this.force.x * -gravity );
				state = CharacterState.JUMPING;
				Invoke("ReleaseForceJump",.1f);

			} else {
				//Moving
				if (slideFinish) {
					if (keyRightDown || Input.GetKey(KeyCode.RightArrow)) {
						isFaceRight = true;
						accelationSpeed(isFaceRight);
						if (myTransform.localScale.x < 0) {
							myTransform.localScale = new Vector3(-myTransform.localScale.x,myTransform.localScale.y,myTransform.localScale.z);
						}
						// Pressing right while grounded and running left starts a slide: speed is
						// set to −0.5 so the body keeps moving left, and accelationSlideSpeed
						// pushes it rightward until velocity.x reaches 0.
						if (controller.isGrounded && isLeft && state == CharacterState.RUNNING) {
							//Slide right
							slideFinish = false;
							normalizedHorizontalSpeed = -0.5f;
							animator.Play("slide_right");
						}

						// Checked again because the block above may have just started a slide.
						if (controller.isGrounded && slideFinish) {
							state = CharacterState.RUNNING;
							isLeft = false;
							if (isFireAnimationFinish) {
								animator.Play("run");
								// A horizontal pipe is entered only while running on the ground
								// with the fire animation done.
								if (currentEntry != null && currentEntry.entry == IEntry.Horiziontal ) {
									if (currentEntry.CanMoveIn(myCollider2D)) {
										playerTween.MoveIntoPipe(currentEntry);
									}
								}
							}
						}
						
					} else if (keyLeftDown || Input.GetKey(KeyCode.LeftArrow)) {
						isFaceRight = false;
						accelationSpeed(isFaceRight);
						if (myTransform.localScale.x > 0) {
							myTransform.localScale = new Vector3(-myTransform.localScale.x,myTransform.localScale.y,myTransform.localScale.z);
						}
						if (controller.isGrounded && !isLeft && state == CharacterState.RUNNING) {
							slideFinish = false;
							normalizedHorizontalSpeed = 0.5f;
							animator.Play("slide_right");
						}

						if (controller.isGrounded && slideFinish) {
							isLeft = true;
							state = CharacterState.RUNNING;
							if (isFireAnimationFinish) {
								animator.Play("run");
							}
						}
						
					} else {
						//shitdown
						if (controller.isGrounded && (keyDownPress || Input.GetKey(KeyCode.DownArrow))) {
							if (isEnableNormalCollider) {
								isEnableNormalCollider = false;
								EnableSitdownCollider();
							}
							accelationSlideDownSpeed();
							animator.Play("shitdown");
							state = CharacterState.SHITDOWN;

							if (currentEntry != null && currentEntry.entry == IEntry.Down ) {
								if (currentEntry.CanMoveIn(myCollider2D)) {
									playerTween.MoveIntoPipe(currentEntry);
								}
							}

						} else if (normalizedHorizontalSpeed != 0) {
							accelationDownSpeed();
						} else {
							if (controller.isGrounded) {
								state = CharacterState.IDLE;
								if (isFireAnimationFinish) {
									if (isFaceRight) {
										animator.Play("idle");
										isFaceRight = true;
									} else {
										animator.Play("idle");
										isFaceRight = false;
									}
								}
							}
							
						}
					}
				} else {
					// During a slide, direction and crouch keys are ignored.
					animator.Play("slide_right");
					accelationSlideSpeed();
				}

				// doubleJumpReset true means no second jump is pending; a jump is allowed while
				// swimming, during a first jump (reset false), or on the ground.
				if (enableDoubleJump) {
					if (isSwimEnable || !doubleJumpReset || controller.isGrounded) {
						if (keyJumpDown || Input.GetKey(KeyCode.Space)) {
							
							bool jump = true;

							// A second jump needs more than oneStepJumpTimeDuration (0.15 s) since
							// the first, so the press that starts the first jump does not also
							// spend the second.
							if (!doubleJumpReset) {
								if (Time.realtimeSinceStartup - startFirstJumpTime < oneStepJumpTimeDuration) {
									jump = false;
								}
							}

							if (jump) {
								// Only an airborne JUMPING state counts as a second jump; setting
								// doubleJumpReset then blocks further jumps until grounded, unless
								// swimming.
								if (state == CharacterState.JUMPING && !controller.isGrounded) {
									doubleJumpReset = true;
									jumpCount = 2;
								} else {
									state = CharacterState.JUMPING;
									doubleJumpReset = false;
									jumpCount = 1;
									startFirstJumpTime = Time.realtimeSinceStartup;
								}

								// E.g. jumpHeight 2 and gravity −25 give an upward speed of
								// sqrt(100) = 10.
								velocity.y = Mathf.Sqrt( 2f * ((jumpCount == 1) ? jumpHeight : doubleJumpHeight) * -gravity );
								if (!forceMoving) {
									if (isSwimEnable) {
										animator.Play("swim");
									} else {
										animator.Play("jump");
										SoundManager.Instance.playSfx(bodyState == BodyState.LARGE ? "jump_big" : "jump_small");
									}
								}
							}
						}
					}
				} else if (isSwimEnable || controller.isGrounded) {
					if (keyJumpDown || Input.GetKey(KeyCode.Space)) {
						// From SHITDOWN the height is cut to 20%: 0.4 units with height 2, so
						// sqrt(2·0.4·25) ≈ 4.47.
						velocity.y = Mathf.Sqrt( 2f * ((state == CharacterState.SHITDOWN) ? jumpHeight * 0.2f : jumpHeight) * -gravity );
						if (!forceMoving) {
							animator.Play(isSwimEnable ? "swim" : (state == CharacterState.SHITDOWN ? "shitdown" :"jump"));
							if (!isSwimEnable) {
								SoundManager.Instance.playSfx(bodyState == BodyState.LARGE ? "jump_big" : "jump_small");
							}
						}
						state = CharacterState.JUMPING;

					}
				} 
			}

			// isGrounding holds last frame's grounded result, so this marks the moment of leaving
			// the ground.
			if (!controller.isGrounded && isGrounding) {
				groundTimer =  Time.realtimeSinceStartup;
			}

			// Only after more than 0.1 s off the ground does the state switch to JUMPING, so brief
			// losses of contact do not flicker the animation; holding down during a jump keeps the
			// current animation.
			if (Time.realtimeSinceStartup - groundTimer > 0.1f) {
				if (!controller.isGrounded && !forceMoving) {
					isGrounding = false;
					if (!(state == CharacterState.JUMPING && (keyDownPress || Input.GetKey(KeyCode.DownArrow)))) {
						animator.Play(isSwimEnable ? "swim" : "jump");
						state = CharacterState.JUMPING;
					}
				}
			}
			
		}

		// At 60 fps the Lerp closes about 20/60 ≈ 33% of the gap per frame on the ground and 5/60
		// ≈ 8% in the air.
		float smoothedMovementFactor = controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		if (forceMoving) {
			velocity.x = Mathf.Lerp(velocity.x, normalizedHorizontalSpeed * runSpeed + this.force.x , Time.deltaTime * smoothedMovementFactor);
		} else {
			velocity.x = Mathf.Lerp(velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
		}
		
		velocity.y += gravity * Time.deltaTime;
		// Holding down on the ground drops through one-way platforms, with a −1 downward speed to
		// start the fall.
		if(controller.isGrounded) {
			if (Input.GetKey(KeyCode.DownArrow) || keyDownDown) {
				if(velocity.y <= 0) {
					controller.ignoreOneWayPlatformsThisFrame = true;
					velocity.y = -1f;
				}
			}
		}

		// The controller resolves collisions; reading its velocity back zeroes any blocked
		// component, e.g. vertical speed after landing.
		controller.move(velocity * Time.deltaTime);
		velocity = controller.velocity;
		isGrounding = controller.isGrounded;
		if (controller.isGrounded) {
			groundTimer = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// True when more than 0.1 s has passed since the last grounded frame, that is, while airborne
	/// beyond the grace period.
	/// </summary>
	public bool IsGround() {
		return Time.realtimeSinceStartup - groundTimer > 0.1f;
	}

	/// <summary>
	/// Moves speed toward 0 by accelerationDown per second and clamps at 0; from full speed 1 it
	/// stops in 1/7 ≈ 0.14 s with the default 7.
	/// </summary>
	private void accelationDownSpeed() {
		if (isLeft) {
			normalizedHorizontalSpeed += accelerationDown * Time.deltaTime;
			if (normalizedHorizontalSpeed >= 0) {
				normalizedHorizontalSpeed = 0;
			}
		} else {
			normalizedHorizontalSpeed -= accelerationDown * Time.deltaTime;
			if (normalizedHorizontalSpeed <= 0) {
				normalizedHorizontalSpeed = 0;
			}
		}

		
	}

	/// <summary>
	/// Same decay at the slower crouch rate, and sets IDLE once stopped; 1 → 0 takes about 0.67 s
	/// at 1.5 per second.
	/// </summary>
	private void accelationSlideDownSpeed() {
		if (isLeft) {
			normalizedHorizontalSpeed += accelerationShitdowSlide * Time.deltaTime;
			if (normalizedHorizontalSpeed >= 0) {
				normalizedHorizontalSpeed = 0;
				state = CharacterState.IDLE;
			}
		} else {
			normalizedHorizontalSpeed -= accelerationShitdowSlide * Time.deltaTime;
			if (normalizedHorizontalSpeed <= 0) {
				normalizedHorizontalSpeed = 0;
				state = CharacterState.IDLE;
			}
		}
	}

	/// <summary>
	/// Pushes speed toward the new direction at accelerationSlide; the slide ends when the
	/// controller's actual velocity.x crosses 0, which lags the speed because of the Lerp, and then
	/// isLeft flips.
	/// </summary>
	private void accelationSlideSpeed() {
		if (isLeft) {
			normalizedHorizontalSpeed += accelerationSlide * Time.deltaTime;
			if (velocity.x >= 0) {
				isLeft = ! isLeft;
				slideFinish = true;
				state = CharacterState.IDLE;
			}
		} else {
			normalizedHorizontalSpeed -= accelerationSlide * Time.deltaTime;
			if (velocity.x <= 0) {
				isLeft = ! isLeft;
				slideFinish = true;
				state = CharacterState.IDLE;
			}
		}
	}
	/// <summary>
	/// Crouch boxes are shorter and lowered so the feet stay put: small stand bottom is −0.23 and
	/// small crouch bottom is −0.07 − 0.16 = −0.23; large goes from −0.46 to −0.47.
	/// </summary>
	public static Vector2 PLAYER_SMALL_STAND_SIZE 	= new Vector2(0.2f,0.46f);
	public static Vector2 PLAYER_SMALL_SHITDOWN_SIZE = new Vector2(0.2f,0.32f);
	public static Vector2 PLAYER_SMALL_SHITDOWN_BOX_CENTER = new Vector2(0.0f,-0.07f);

	public static Vector2 PLAYER_LARGE_STAND_SIZE = new Vector2(0.4f,0.92f);
	public static Vector2 PLAYER_LARGE_SHITDOWN_SIZE = new Vector2(0.4f,0.64f);
	public static Vector2 PLAYER_LARGE_SHITDOWN_BOX_CENTER = new Vector2(0,-0.15f);

	/// <summary>
	/// Tracks which collider size is applied so Update resizes only on change.
	/// </summary>
	private bool isEnableNormalCollider = true;

	/// <summary>
	/// Skipped while growing, since the scaler is animating the size; the shorter box uses 4
	/// horizontal rays instead of 8.
	/// </summary>
	private void EnableSitdownCollider() {
		if (isGrowing)
			return;
		
		if (bodyState == BodyState.LARGE) {
			scaler.ResizeCollider(PLAYER_LARGE_SHITDOWN_SIZE,PLAYER_LARGE_SHITDOWN_BOX_CENTER);
		} else  {
			scaler.ResizeCollider(PLAYER_SMALL_SHITDOWN_SIZE,PLAYER_SMALL_SHITDOWN_BOX_CENTER);
		}

		if (controller.totalHorizontalRays != 4) {
			controller.totalHorizontalRays = 4;
			controller.recalculateDistanceBetweenRays();
		}

	}

	public void EnableNormalCollider() {
		if (isGrowing)
			return;

		if (bodyState == BodyState.LARGE) {
			scaler.ResizeCollider(PLAYER_LARGE_STAND_SIZE,Vector2.zero);
		} else  {
			scaler.ResizeCollider(PLAYER_SMALL_STAND_SIZE,Vector2.zero);
		}
		
		if (controller.totalHorizontalRays != 8) {
			controller.totalHorizontalRays = 8;
			controller.recalculateDistanceBetweenRays();
		}
	}

	/// <summary>
	/// Starting from IDLE jumps speed to ±initNormalizeSpeed; then accelerationUp grows by
	/// accelerationRatio per second and speed by accelerationUp per second, so speed ≈ 0.15 + t +
	/// t² reaches 1 after about 0.55 s with defaults, and is clamped on the following frame.
	/// </summary>
	public void accelationSpeed(bool isFaceRight) {
		if (state == CharacterState.IDLE) {
			if (isFaceRight) {
				accelerationUp = 1f;
				normalizedHorizontalSpeed = initNormalizeSpeed;
			} else {
				accelerationUp = 1f;
				normalizedHorizontalSpeed = -initNormalizeSpeed;
			}
		}

		if (isFaceRight == true) {
			if (normalizedHorizontalSpeed < 1f) {
				accelerationUp += accelerationRatio*Time.deltaTime;
				normalizedHorizontalSpeed += accelerationUp*Time.deltaTime;
			} else {
				normalizedHorizontalSpeed = 1f;
			}
		} else {
			if (normalizedHorizontalSpeed > -1f) {
				accelerationUp += accelerationRatio*Time.deltaTime;
				normalizedHorizontalSpeed -= accelerationUp*Time.deltaTime;
			} else {
				normalizedHorizontalSpeed = -1f;
			}
		}
	}

	/// <summary>
	/// Needs the flower bonus, the fire delay elapsed and at least one shot; the spawn point uses
	/// the right-side transforms, and the ball's direction comes from isFaceRight.
	/// </summary>
	public void Fire() {
		if (isFlowerBonus && isFireDelayFinish && maxShotCount > 0) {
			Vector3 shotPos = Vector3.zero;
			if (state == CharacterState.JUMPING) {
				shotPos = fireBallPosJumpRight.position;
			} else {
				shotPos = fireBallPosRight.position;
			}

			FireBall shotBall = PoolUtil.Spawn<FireBall>("FireBall", shotPos);
			shotBall.Shoot(!isFaceRight);

			isFireAnimationFinish = false;
			isFireDelayFinish 	  = false;

			if (state != CharacterState.RUNNING) {
				animator.Play("player_fire_right");
			}

			maxShotCount -= 1;
			hud.UpdateShot(maxShotCount);
			if (maxShotCount == 0) {
				isFlowerBonus = false;
				hud.HideFireButton();
			}

			// Both flags clear after 0.16 s, limiting fire to about six shots per second.
			Invoke("OnFireFinish",0.16f);
			Invoke("OnFireDelayFinish",0.16f);
		}
	}

	void OnFireDelayFinish() {
		isFireDelayFinish = true;
	}

	public bool IsStarBonus {
		get {
			return this.isStarBonus;
		}
	}

	public bool IsFlowerBonus {
		get {
			return this.isFlowerBonus;
		}
	}

	void OnFireFinish() {
		isFireAnimationFinish = true;
	}

	public Vector3 CurrentPosition() {
		return myTransform.position;
	}

	/// <summary>
	/// Music runs for starTime, then invulnerability and blinking last 2 s more, for starTime + 2
	/// in total.
	/// </summary>
	public void OnGetStarBonus(float starTime) {
		isStarBonus = true;
		scaler.Blink();
		SoundManager.Instance.playMusic("17_hurry_starman");
		DOTween.Sequence().AppendInterval(starTime).AppendCallback(() => {
			SoundManager.Instance.playMusic("music_main");
		}).AppendInterval(2f).AppendCallback(() => {
			isStarBonus = false;
			scaler.StopBlink();
		});
	}

	/// <summary>
	/// Grants 100 shots and shows the fire controls.
	/// </summary>
	public void OnGetFlowerBonus() {
		isFlowerBonus = true;
		maxShotCount = 100;
		hud.UpdateShot(maxShotCount);
		hud.BlinkHand();
		hud.ShowFireButton();
		if (!isStarBonus) {
			Blinking();
		}
	}

	/// <summary>
	/// Damage order: ignored while growing; any bonus is lost first; otherwise a large body shrinks
	/// and a small one dies.
	/// </summary>
	public void OnDangerousCollide() {
		if (isGrowing) return;
		if (IsBonusing()) {
			SoundManager.Instance.playSfx("loss_bonus");
			ResetAllBonus();
			Blinking();
		} else {
			if (bodyState == BodyState.SMALL) {
				Death();
			} else {
				SoundManager.Instance.playSfx("loss_bonus");
				Blinking();
				GrowDown();
			}
			
		}
	}

	/// <summary>
	/// The guard keeps overlapping blink sequences from stacking; after 2 s blinking stops unless a
	/// star bonus is active.
	/// </summary>
	protected void Blinking() {
		if (isBliking || isDeath)
			return;

		isBliking = true;
		scaler.Blink();
		DOTween.Sequence().AppendInterval(2).AppendCallback(() => {
			if (!isStarBonus) {
				isBliking = false;
				scaler.StopBlink();
			}
		});
	}

	/// <summary>
	/// bodyState becomes LARGE only after the 1 s animation; isGrowing makes damage ignored
	/// meanwhile.
	/// </summary>
	public void OnGetMushroomBonus() {
		if (bodyState == BodyState.LARGE || isGrowing)
			return;
		isGrowing = true;
		if (!this.isStarBonus) {
			Blinking();
		}
		this.animator.Pause();
		this.scaler.GrowUp(this.isLeft,0.5f,1.0f);
		SoundManager.Instance.playSfx("item_rise");
		DOTween.Sequence().AppendInterval(1f).AppendCallback(() => {
			isGrowing = false;
			bodyState = BodyState.LARGE;
			this.animator.Resume();
		});
	}

	/// <summary>
	/// Lives drop by one with a floor of 0, and state is saved before GameOver or GameRestart; the
	/// rigidbody hop and the disabled collider make the body fall out of the level.
	/// </summary>
	public void Death() {
		if (!isDeath) {
			isDeath = true;
			animator.Play("death");
			bodyState = BodyState.SMALL;
			isFlowerBonus = false;
			isStarBonus = false;
			GetComponent<Rigidbody2D>().gravityScale = 3;
			GetComponent<Rigidbody2D>().velocity = new Vector3(0,10,0);
			int currentPlayerLife = PrefManager.CurrentLife() - 1;
			if (currentPlayerLife < 0) {
				currentPlayerLife = 0;
			}
			scaler.StopBlink();
			GetComponent<Collider2D>().enabled = false;
			PrefManager.SaveCurrentLife(currentPlayerLife);
			PrefManager.SavePlayerState(this);
			if (currentPlayerLife == 0) {
				GameManager.Instance.GameOver();
			} else {
				GameManager.Instance.GameRestart();
			}
			SoundManager.Instance.stopMusic();
			SoundManager.Instance.playSfx("08-you-re-dead");
            GoogleAnalyticManager.Instance.ReportEvent(string.Format("Level{0}",PrefManager.GetCurrentLevel()), "Death");
		}
	}

	/// <summary>
	/// Its caller checks isGrowing first; bodyState becomes SMALL only after 1 s.
	/// </summary>
	public void GrowDown() {
		isGrowing = true;
		this.animator.Pause();
		this.scaler.GrowDown(this.isLeft,1.0f);
		SoundManager.Instance.playSfx("item_rise");
		DOTween.Sequence().AppendInterval(1f).AppendCallback(() => {
			isGrowing = false;
			bodyState = BodyState.SMALL;
			this.animator.Resume();
		});
	}

	public bool IsBonusing() {
		return (isStarBonus || isFlowerBonus);
	}

	/// <summary>
	/// Clears one bonus per call, star before flower, so with both active the flower and its shots
	/// survive this hit.
	/// </summary>
	protected void ResetAllBonus() {
		if (isStarBonus) {
			isStarBonus = false;
			SoundManager.Instance.playMusic("music_main");
		} else if (isFlowerBonus) {
			isFlowerBonus = false;
			maxShotCount = 0;
			hud.UpdateShot(maxShotCount);
			hud.HideFireButton();
		}
	}

	public CharacterState State {
		get {
			return state;
		}
	}

	public void SetIdle() {
		animator.Play("idle");
	}

	public Scaler Scaler {
		get {
			return this.scaler;
		}
	}

	public bool IsJumping {
		get {
			return (state == CharacterState.JUMPING);
		}
	}

	public bool IsWin {
		get {
			return this.isWin;
		}
		// Setting it stops the horizontal target; Update then returns early every frame.
		set {
			this.isWin = value;
			animator.Play("idle");
			this.normalizedHorizontalSpeed = 0;
		}
	}

	public CharacterController2D Controller {
		get {
			return this.controller;
		}
	}

	public void SetSpriteScale(Vector3 newScale) {
		currentScale = newScale;
	}

	public void SetCurrentEntryPipe(EntryPipe pipe) {
		currentEntry = pipe;
	}

	/// <summary>
	/// Restores body size, double jump, flower bonus and shot count from saved preferences and
	/// syncs the HUD.
	/// </summary>
	public void LoadPlayerState() {
		if (PrefManager.IsLargeBody()) {
			bodyState = BodyState.LARGE;
			this.scaler.GrowUp(isLeft,0.1f,1.0f);
		}
		enableDoubleJump = PrefManager.GetBool(PrefKey.DoubleJumpEnable, false);
		isFlowerBonus = PrefManager.IsFlowerBonus();
		maxShotCount = PrefManager.GetInt(PrefKey.CurrentShot, 0);
		if (isFlowerBonus) {
			hud.ShowFireButton();
			hud.UpdateShot(maxShotCount);
		} else {
			hud.HideFireButton();
		}
	}

	/// <summary>
	/// Disabling the component stops Update; the player snaps beside the pole and slides down to
	/// CurrentHeigh/2 + 1.1, with duration distance/speed, e.g. from y = 6 to 1.6 at speed 2 takes
	/// 2.2 s, then pauses 0.5 s before walking.
	/// </summary>
	public void ClimbFlag(float speed,Vector3 fromPos) {
		SoundManager.Instance.playSfx("flagpole");
		state = CharacterState.CLIMBING;
		animator.Play("climb");
		this.enabled = false;
		fromPos.x -= 0.5f * scaler.CurrentWidth - 0.1f;
		fromPos.y = transform.position.y;
		transform.position = fromPos;
		Vector3 toPos = transform.position;
		toPos.y = scaler.CurrentHeigh / 2 + 1.1f;
		DOTween.Sequence().Append(transform.DOMove(toPos,(transform.position.y - toPos.y)/speed)).AppendCallback(() => {
			animator.Play("stop_pole_flag");
		}).AppendInterval(0.5f).AppendCallback(() => {
			animator.Play("run");
			MoveToCastle(speed);
		});
	}

	/// <summary>
	/// Snaps to ground height, walks 5.5 units right in 5.5/speed seconds, then idles and hides the
	/// mesh.
	/// </summary>
	public void MoveToCastle(float speed) {
		SoundManager.Instance.stopMusic();
		SoundManager.Instance.playSfx(PrefManager.WorldClear() ? "world_clear" : "music_level_complete");
		this.transform.position = new Vector3(this.transform.position.x,scaler.CurrentHeigh / 2 + 0.64f,0);
		Vector3 toPos = this.transform.position;
		toPos.x += 5.5f;
		DOTween.Sequence().Append(transform.DOMove(toPos,(toPos.x - transform.position.x)/speed)).AppendCallback(() => {
			this.SetIdle();
			myMesh.enabled = false;
		});
	}

	public void IncreaseSkinWidth() {
		GetComponent<CharacterController2D>().skinWidth = Player.STAND_SLIPER_SKIN_WIDTH;
	}

	public void ResetSkinWidth() {
		GetComponent<CharacterController2D>().skinWidth = Player.DEFAULT_SKIN_WIDTH;
	}

	public void ReoderLayer(int order) {
		sprite.SortingOrder = order;
	}
	
	/// <summary>
	/// Gates only input handling; gravity and movement still run while set.
	/// </summary>
	private bool disabled = true;
	/// <summary>
	/// Minimum seconds between the first and second jump.
	/// </summary>
	float oneStepJumpTimeDuration = 0.15f;

	public bool IsDisabled {
		get {
			return disabled;
		}
		set {
			disabled = value;
		}
	}

	/// <summary>
	/// When false, Update returns before any movement.
	/// </summary>
	public bool enableControl = true;
	private bool isGrounding = true;

	public void ChangePlayerLayer(string layerName) {
		gameObject.layer = LayerMask.NameToLayer(layerName);
	}

	public Collider2D colliderPlayer() {
		return myCollider2D;
	}

	/// <summary>
	/// True when no second jump is available in the current jump.
	/// </summary>
	private bool doubleJumpReset = true;
	private float initDisableTime = 0.5f;
	/// <summary>
	/// Realtime of the last grounded frame, compared against 0.1 s in Update and IsGround.
	/// </summary>
	private float groundTimer;
	private bool isStandOnOneWay;
}
