/*
 * Base for enemies. On trigger entry it routes each hit to a virtual handler according to the
 * other collider's tag, and subclasses override the handlers they need. A player hit decides
 * between star, above, below or side; a side hit from a player without star power hurts that
 * player. On leaving a platform it raycasts under both lower corners and passes the results to
 * DoTriggerExit. isDeath, set by subclasses and cleared by ResetAll, stops both paths.
 */
using UnityEngine;

public class BaseEnemy : DynamicObjectBase
{
	protected Movement moveController;

	protected bool isDeath;

	protected override void Awake()
	{
		base.Awake();
		this.moveController = base.GetComponent<Movement>();
	}

	public virtual void OnCollideWithFireball(Collider2D col)
	{
	}

	public virtual void OnAboveCollideWithPlayer(Collider2D col)
	{
	}

	public virtual void OnBelowCollideWithPlayer(Collider2D col)
	{
	}

	public virtual void OnCollideWithStarPlayer(Collider2D col)
	{
	}

	public virtual void OnCollideWithKoopaRoot(Collider2D col)
	{
	}

	public virtual void OnCollideWithPlatform(Collider2D col)
	{
	}

	public virtual void OnCollideWithBoundary(Collider2D col)
	{
		// By default an enemy that reaches a Boundary is despawned, which only deactivates it.
		PoolUtil.Despawn(this.myTransform);
	}

	protected virtual void ResetAll()
	{
		this.isDeath = false;
	}

	protected virtual void DoTriggerExit(Collider2D col, bool hasLeftBackground, bool hasRightBackground)
	{
	}

	// hits are told apart by the other's tag, and a player's by its side
	protected void OnTriggerEnter2D(Collider2D col)
	{
		// Hits are ignored until DynamicObjectBase has activated the enemy, and ignored again once
		// it is dead.
		if (this.isDeath || !this.isActive || !base.gameObject.activeSelf)
		{
			return;
		}
		if (col.CompareTag("Player"))
		{
			Player hitPlayer = col.GetComponent<Player>();
			// Star power is checked first, so a star player defeats the enemy from any side.
			if (hitPlayer.IsStarBonus)
			{
				this.OnCollideWithStarPlayer(col);
			}
			else if (base.CollideFromAbove(col))
			{
				this.OnAboveCollideWithPlayer(col);
			}
			else if (base.CollideFromBelow(col))
			{
				this.OnBelowCollideWithPlayer(col);
			}
			else
			{
				// Neither above nor below means a side hit.
				hitPlayer.OnDangerousCollide();
			}
		}
		else if (col.CompareTag("FireBall"))
		{
			this.OnCollideWithFireball(col);
		}
		else if (col.CompareTag("KoopaRoot"))
		{
			this.OnCollideWithKoopaRoot(col);
		}
		else if (col.CompareTag("Boundary"))
		{
			this.OnCollideWithBoundary(col);
		}
		else if (col.CompareTag("Platform"))
		{
			this.OnCollideWithPlatform(col);
		}
	}

	// leaving a platform: is there still ground under each lower corner?
	protected void OnTriggerExit2D(Collider2D col)
	{
		if (this.isDeath || !col.CompareTag("Platform") || !base.gameObject.activeSelf)
		{
			return;
		}
		Bounds bounds = this.myCollider.bounds;
		this.DoTriggerExit(col, this.HasGround(bounds.min.x, bounds.min.y), this.HasGround(bounds.max.x, bounds.min.y));
	}

	private bool HasGround(float x, float bottom)
	{
		// The ray starts 0.01 below the box's bottom edge, outside the enemy's own collider, and
		// reaches 0.1 further. Ground up to about 0.11 under a corner counts as ground.
		Collider2D below = Physics2D.Raycast(new Vector2(x, bottom - 0.01f), -Vector2.up, 0.1f).collider;
		return below != null && below.CompareTag("Platform");
	}
}
