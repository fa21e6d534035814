/*
 * Handles a question-style box that bumps up when the player jumps into it from below and hands
 * out a configured bonus. Each bump rises 0.2 and returns. At the top it checks for a Goomba or
 * coin standing on the box. When it settles it counts one award and switches to the empty sprite
 * once maxBonus awards are reached. OnEnable resets the counters so a pooled box starts closed
 * again.
 */
using DG.Tweening;
using UnityEngine;

public class BlackBox : ObjectBase
{
	public BoxBonusType type;

	private int spinnedCoin;

	/// <summary>
	/// True from the first trigger until the box has settled, which blocks a second bump mid-tween.
	/// </summary>
	private bool moving;

	/// <summary>
	/// Number of awards before the box opens; with the default 1, the first bump both awards and
	/// empties.
	/// </summary>
	public int maxBonus = 1;

	public float starTime = 20f;

	private BoxState state = BoxState.CLOSED;

	public bool IsMoving
	{
		get
		{
			return this.moving;
		}
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// All of these must hold at once: player tag, player mid-jump, box still closed, contact
		// from below, and no bump already running.
		if (col.CompareTag("Player") && this.player.IsJumping && this.state == BoxState.CLOSED && base.CollideFromBelow(col) && !this.moving)
		{
			this.moving = true;
			this.PingpongUpDown();
		}
	}

	private void OnEnable()
	{
		this.spinnedCoin = 0;
		this.state = BoxState.CLOSED;
	}

	public void PingpongUpDown()
	{
		// Captured before the tween so the box returns to its exact resting y, even if it started
		// slightly off.
		float yDownValue = this.myTransform.position.y;
		this.myTransform.DOMoveY(this.myTransform.position.y + 0.2f, 0.1f, false).SetEase(Ease.InCirc).OnComplete(delegate
		{
			this.CheckKillEnemyAbove();
			this.myTransform.DOMoveY(yDownValue, 0.1f, false).SetEase(Ease.InOutBounce).OnComplete(delegate
			{
				this.moving = false;
				if (this.state == BoxState.CLOSED)
				{
					this.spinnedCoin++;
					// The award is still given on the hit that empties the box; ShowAward runs
					// after the state change.
					if (this.spinnedCoin == this.maxBonus)
					{
						this.state = BoxState.OPENED;
						this.animator.Play("empty_box");
					}
					this.ShowAward();
				}
			});
		});
	}

	protected void CheckKillEnemyAbove()
	{
		// The probe line is 0.46 wide and sits 0.46 × 0.5 + 0.05 = 0.28 above the box centre, just
		// over its top edge.
		float height = 0.46f;
		float lineWidth = 0.46f;
		float gap = 0.05f;
		Vector2 lineStart = this.myTransform.position;
		lineStart.y += height * 0.5f + gap;
		lineStart.x -= lineWidth * 0.5f;
		// Linecast returns only the first collider hit, so at most one object on top is affected
		// per bump.
		RaycastHit2D hit = Physics2D.Linecast(lineStart, lineStart + Vector2.right * lineWidth);
		if (hit.collider != null)
		{
			Collider2D collider = hit.collider;
			if (collider.CompareTag("Goomba"))
			{
				collider.GetComponent<Goomba>().FreeFallDeath();
			}
			else if (collider.CompareTag("Coin"))
			{
				collider.GetComponent<Coin>().SpinUp(true, false);
			}
		}
	}

	public void ShowAward()
	{
		if (this.type == BoxBonusType.MUSHROOM_BONUS)
		{
			PoolUtil.Spawn<Bonus>("MushRoom", this.myTransform.position).GrowUp();
			return;
		}
		if (this.type == BoxBonusType.COIN_BONUS)
		{
			GameManager.Instance.AddCoin(1);
			PoolUtil.Spawn<Coin>("Coin", this.myTransform.position).SpinUp(true, true);
			return;
		}
		if (this.type == BoxBonusType.STAR_BONUS)
		{
			PoolUtil.Spawn<Bonus>("StarBonus", this.myTransform.position).GrowUp().SetStarTime(this.starTime);
			return;
		}
		if (this.type == BoxBonusType.FLOWER_BONUS)
		{
			// A large player gets a flower, and any other body state gets a mushroom instead.
			if (this.player.bodyState == BodyState.LARGE)
			{
				PoolUtil.Spawn<Bonus>("FlowerBonus", this.myTransform.position).GrowUp();
			}
			else
			{
				PoolUtil.Spawn<Bonus>("MushRoom", this.myTransform.position).GrowUp();
			}
		}
	}
}
