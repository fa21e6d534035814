/*
 * Walks left once activated. A stomp from above stops it, plays the death animation and removes it
 * after 0.5 s; every other killing hit goes through FreeFallDeath, which rotates it as it falls
 * and removes it after 2 s. Both deaths spawn a 100 CoinNumber and play the kill sound. Platform
 * contacts resume or reverse its walk, and losing the ground under it makes it drop.
 */
using UnityEngine;

public class Goomba : BaseEnemy
{
	public override void DoActiveAction()
	{
		this.animator.Play("goomba_walk");
		this.moveController.MoveLeft();
	}

	public override void OnAboveCollideWithPlayer(Collider2D col)
	{
		this.isDeath = true;
		this.moveController.StopMoving();
		this.animator.Play("goomba_die");
		SoundManager.Instance.playSfx("kill_enemy");
		PoolUtil.Spawn<CoinNumber>("CoinNumber", this.myTransform.position).SpinUp(100);
		base.Invoke("OnAutoRelease", 0.5f);
	}

	public override void OnBelowCollideWithPlayer(Collider2D col)
	{
		this.FreeFallDeath();
	}

	public override void OnCollideWithFireball(Collider2D col)
	{
		this.FreeFallDeath();
	}

	public override void OnCollideWithStarPlayer(Collider2D col)
	{
		this.FreeFallDeath();
	}

	public override void OnCollideWithKoopaRoot(Collider2D col)
	{
		this.FreeFallDeath();
	}

	// lands and walks on; turns back at a wall
	public override void OnCollideWithPlatform(Collider2D col)
	{
		// Landing after a fall starts it walking left again; hitting a wall from one side sends it
		// the other way.
		if (this.moveController.MoveState == MoveState.FALLING)
		{
			this.moveController.MoveLeft();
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

	protected override void DoTriggerExit(Collider2D col, bool hasLeftBackground, bool hasRightBackground)
	{
		if (!this.moveController.HasBackgroud(hasLeftBackground, hasRightBackground))
		{
			this.moveController.MoveDown();
		}
	}

	public void FreeFallDeath()
	{
		// The guard keeps two hits in the same death, such as a fireball and a star, from scoring
		// twice.
		if (!this.isDeath)
		{
			this.isDeath = true;
			this.moveController.FreeFallRotate();
			SoundManager.Instance.playSfx("kill_enemy");
			PoolUtil.Spawn<CoinNumber>("CoinNumber", this.myTransform.position).SpinUp(100);
			base.Invoke("OnAutoRelease", 2f);
		}
	}

	private void OnAutoRelease()
	{
		// The object is destroyed outright, not returned to a pool.
		Object.Destroy(base.gameObject);
	}
}
