/*
 * A power-up that rises out of a box or brick, then waits, hops or walks depending on its type. It
 * is collected when the player touches it. GrowUp keeps the collider off until the rise ends.
 * Mushrooms and stars turn around at platform sides and fall off ledges.
 */
using DG.Tweening;
using UnityEngine;

public class Bonus : BaseEnemy
{
	public float starTime { get; set; }

	public BonusType type;

	public Bonus GrowUp()
	{
		SoundManager.Instance.playSfx("1up");
		// Rises half the object's height plus 0.2 over 0.5 s; the item only becomes active and
		// collidable once this finishes.
		this.myTransform.DOMoveY(this.myTransform.position.y + this.heigh / 2f + 0.2f, 0.5f, false).SetEase(Ease.Linear).OnComplete(delegate
		{
			this.isActive = true;
			base.collider2D.enabled = true;
			if (this.type == BonusType.FLOWER)
			{
				this.animator.Play("flower_blink");
			}
			else if (this.type == BonusType.STAR)
			{
				this.animator.Play("star_blink");
				// A small impulse up and right starts the star's bouncing.
				base.rigidbody2D.AddForce(new Vector2(1f, 2f));
			}
			else
			{
				this.moveController.MoveRight();
			}
		});
		// Returns this so callers can chain SetStarTime straight after GrowUp.
		return this;
	}

	public void SetStarTime(float time)
	{
		this.starTime = time;
	}

	public void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			if (this.type == BonusType.STAR)
			{
				GameManager.Instance.Player.OnGetStarBonus(this.starTime);
			}
			else if (this.type == BonusType.FLOWER)
			{
				GameManager.Instance.Player.OnGetFlowerBonus();
			}
			else if (this.type == BonusType.MUSHROOM)
			{
				GameManager.Instance.Player.OnGetMushroomBonus();
			}
			PoolUtil.Spawn<CoinNumber>("CoinNumber", this.myTransform.position).SpinUp(200);
			SoundManager.Instance.playSfx("bigness");
			// The activeSelf check avoids despawning an object that is already back in the pool.
			if (base.gameObject.activeSelf)
			{
				PoolUtil.Despawn(this.myTransform);
			}
		}
		// The base trigger handling still runs after a pickup.
		base.OnTriggerEnter2D(col);
	}

	public override void OnCollideWithPlatform(Collider2D col)
	{
		// Only walking types that are not on a path react. A side hit reverses direction: contact
		// from the left sends the item right, and contact from the right sends it left.
		if ((this.type == BonusType.MUSHROOM || this.type == BonusType.STAR) && !this.moveController.moveByPath)
		{
			if (this.moveController.MoveState != MoveState.MOVING_LEFT && this.moveController.MoveState != MoveState.MOVING_RIGHT)
			{
				this.moveController.MoveRight();
			}
			else if (base.CollideFromLeft(col))
			{
				this.moveController.MoveRight();
			}
			else if (base.CollideFromRight(col))
			{
				this.moveController.MoveLeft();
			}
		}
	}

	protected override void DoTriggerExit(Collider2D col, bool hasLeftBackground, bool hasRightBackground)
	{
		// Falls when neither side has background under it, that is, when it walks off an edge.
		if ((this.type == BonusType.MUSHROOM || this.type == BonusType.STAR) && !this.moveController.moveByPath && !this.moveController.HasBackgroud(hasLeftBackground, hasRightBackground))
		{
			this.moveController.MoveDown();
		}
	}
}
