/*
 * A brick reacts when the player hits it from below. It either breaks or bumps, and the type
 * decides what it releases. A large player breaks a normal brick at once. Otherwise the brick
 * bumps up 0.2 and back, checks for a Goomba or coin on top at the peak, and releases its content
 * when it lands. Coins, stars, mushrooms, flowers, hidden boxes or bombs can come out. Invisible
 * types turn their mesh on when first hit. Broken bricks hide their mesh and destroy the
 * GameObject rather than pooling it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Brick : ObjectBase
{
	public BrickType type;

	public BoxBonusType blackBoxType;

	private int spinnedCoin;

	private bool moving;

	/// <summary>
	/// -1 means a single coin: the first hit both pays and empties the brick.
	/// </summary>
	public int maxCoin = -1;

	public float starTime = 20f;

	private BoxState state = BoxState.CLOSED;

	private MeshRenderer mesh;

	public bool IsMoving
	{
		get
		{
			return this.moving;
		}
	}

	public override void DoStart()
	{
		this.mesh = base.GetComponent<MeshRenderer>();
	}

	/// <summary>
	/// Probes a line as wide as the brick, 0.1 above its top edge, to hit whatever stands on it.
	/// </summary>
	protected void CheckAboveObject()
	{
		float gap = 0.1f;
		Vector2 lineStart = this.myTransform.position;
		lineStart.y += this.heigh * 0.5f + gap;
		lineStart.x -= this.width * 0.5f;
		RaycastHit2D hit = Physics2D.Linecast(lineStart, lineStart + Vector2.right * this.width);
		if (hit.collider != null)
		{
			Collider2D collider = hit.collider;
			if (collider.CompareTag("Goomba"))
			{
				collider.GetComponent<Goomba>().FreeFallDeath();
			}
			else if (collider.CompareTag("Coin"))
			{
				// A coin tag may belong to either a Coin or a CoinSwing, so both components are
				// looked for.
				Coin coin = collider.GetComponent<Coin>();
				if (coin != null)
				{
					coin.SpinUp(true, false);
				}
				CoinSwing coinSwing = collider.GetComponent<CoinSwing>();
				if (coinSwing != null)
				{
					coinSwing.SpinUp(true, false);
				}
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player") && !this.moving && this.state == BoxState.CLOSED && base.CollideFromBelow(col))
		{
			// The brick is switched to the Background layer as soon as the hit is accepted.
			base.gameObject.layer = LayerMask.NameToLayer("Background");
			if (GameManager.Instance.Player.bodyState == BodyState.LARGE && this.type == BrickType.NORMAL)
			{
				// A short delay before breaking, matching the 0.01 s delay that PingpongUpDown
				// uses.
				base.Invoke("Breaking", 0.01f);
			}
			else
			{
				this.PingpongUpDown();
			}
		}
	}

	private void EmptyBrick()
	{
		this.animator.Play("empty_box");
	}

	public void PingpongUpDown()
	{
		SoundManager.Instance.playSfx("bump");
		DOTween.Sequence().AppendInterval(0.01f).AppendCallback(delegate
		{
			this.moving = true;
			float yDownValue = this.myTransform.position.y;
			this.myTransform.DOMoveY(yDownValue + 0.2f, 0.1f, false).SetEase(Ease.Linear).OnComplete(delegate
			{
				this.CheckAboveObject();
				this.myTransform.DOMoveY(yDownValue, 0.1f, false).SetEase(Ease.Linear).OnComplete(delegate
				{
					this.moving = false;
					// For COIN the counter is raised before the check. With maxCoin 3, hits one
					// and two pay a coin, and the third pays and empties the brick.
					if (this.type == BrickType.COIN && this.state == BoxState.CLOSED)
					{
						this.spinnedCoin++;
						if (this.spinnedCoin == this.maxCoin || this.maxCoin == -1)
						{
							this.state = BoxState.OPENED;
							this.SpinUpCoin();
							this.EmptyBrick();
						}
						else
						{
							this.SpinUpCoin();
						}
					}
					else if (this.type == BrickType.BLACK_BOX)
					{
						// A small player only bumps a black-box brick; only a large player breaks
						// it and reveals the box.
						if (GameManager.Instance.Player.bodyState == BodyState.LARGE)
						{
							this.Breaking();
							this.ShowBox();
						}
					}
					else if (this.type == BrickType.BOMB)
					{
						if (GameManager.Instance.Player.bodyState == BodyState.LARGE)
						{
							this.Breaking();
							this.ExplosionBomb();
						}
					}
					else if (this.type == BrickType.IMEDIATELY_COIN && this.state == BoxState.CLOSED)
					{
						// Here the check comes before the increment. With maxCoin 3, the brick
						// empties when spinnedCoin is already 3, which is on the fourth hit.
						if (this.spinnedCoin == this.maxCoin || this.maxCoin == -1)
						{
							this.state = BoxState.OPENED;
							this.SpinUpCoin();
							this.EmptyBrick();
						}
						else
						{
							this.SpinUpCoin();
						}
						this.spinnedCoin++;
					}
					else if (this.type == BrickType.IMEDIATELY_STAR && this.state == BoxState.CLOSED)
					{
						this.state = BoxState.OPENED;
						this.EmptyBrick();
						this.SpinUpStar();
					}
					else if (this.type == BrickType.IMEDIATELY_MUSHROOM && this.state == BoxState.CLOSED)
					{
						this.state = BoxState.OPENED;
						this.EmptyBrick();
						this.SpinUpMushroom();
					}
					else if (this.type == BrickType.IMEDIATELY_FLOWER && this.state == BoxState.CLOSED)
					{
						this.state = BoxState.OPENED;
						this.EmptyBrick();
						this.SpinUpFlower();
					}
					else if (this.type == BrickType.INVISIBLE_STAR && this.state == BoxState.CLOSED)
					{
						this.state = BoxState.OPENED;
						this.mesh.enabled = true;
						this.EmptyBrick();
						this.SpinUpStar();
					}
					else if (this.type == BrickType.INVISIBLE_FLOWER && this.state == BoxState.CLOSED)
					{
						this.state = BoxState.OPENED;
						this.mesh.enabled = true;
						this.EmptyBrick();
						this.SpinUpFlower();
					}
					else if (this.type == BrickType.INVISIBLE_MUSHROOM && this.state == BoxState.CLOSED)
					{
						this.state = BoxState.OPENED;
						this.mesh.enabled = true;
						this.EmptyBrick();
						this.SpinUpMushroom();
					}
					else if (this.type == BrickType.INVISIBLE_COIN && this.state == BoxState.CLOSED)
					{
						this.state = BoxState.OPENED;
						this.mesh.enabled = true;
						this.EmptyBrick();
						this.SpinUpCoin();
					}
				});
			});
		});
	}

	public void SpinUpStar()
	{
		PoolUtil.Spawn<Bonus>("StarBonus", this.myTransform.position).GrowUp().SetStarTime(this.starTime);
	}

	public void SpinUpFlower()
	{
		PoolUtil.Spawn<Bonus>("FlowerBonus", this.myTransform.position).GrowUp();
	}

	public void SpinUpMushroom()
	{
		PoolUtil.Spawn<Bonus>("MushRoom", this.myTransform.position).GrowUp();
	}

	public void ExplosionBomb()
	{
		PoolUtil.Spawn<Bomb>("Bomb", this.myTransform.position).Explosion();
	}

	public void ShowBox()
	{
		// Any blackBoxType outside the four cases leaves the name empty and passes it straight to
		// Spawn.
		string prefabName = string.Empty;
		switch (this.blackBoxType)
		{
		case BoxBonusType.COIN_BONUS:
			prefabName = "CoinBox";
			break;
		case BoxBonusType.FLOWER_BONUS:
			prefabName = "FlowerBox";
			break;
		case BoxBonusType.MUSHROOM_BONUS:
			prefabName = "MushRoomBox";
			break;
		case BoxBonusType.STAR_BONUS:
			prefabName = "StarBox";
			break;
		}
		BlackBox blackBox = PoolUtil.Spawn<BlackBox>(prefabName, this.myTransform.position);
		// Only the star box carries a timer, so only it receives this brick's starTime.
		if (prefabName == "StarBox")
		{
			blackBox.starTime = this.starTime;
		}
	}

	public void SpinUpCoin()
	{
		if (this.type == BrickType.COIN || this.type == BrickType.IMEDIATELY_COIN || this.type == BrickType.INVISIBLE_COIN)
		{
			if (this.type == BrickType.IMEDIATELY_COIN || this.type == BrickType.INVISIBLE_COIN)
			{
				PoolUtil.Spawn<Coin>("Coin", this.myTransform.position).SpinUp(true, true);
			}
			else
			{
				PoolUtil.Spawn<Coin>("Coin", this.myTransform.position).SpinUp(true, true);
			}
		}
	}

	public void Breaking()
	{
		SoundManager.Instance.playSfx("destroy_block");
		PoolUtil.Spawn<BrickBreaker>("BrickBreaker", this.myTransform.position).Break();
		// Runs the probe again so anything standing on a broken brick is also hit.
		this.CheckAboveObject();
		this.mesh.enabled = false;
		// The mesh is hidden at once, and the object is destroyed 0.1 s later.
		base.Invoke("OnAutoRelease", 0.1f);
	}

	private void OnAutoRelease()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
