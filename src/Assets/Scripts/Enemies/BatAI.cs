/*
 * A bat enemy flies back and forth along an HOPath and dies in one of two ways when hit. The
 * position loop runs on HOTween, and a separate DOTween timer on the same period flips the sprite
 * at each turn. Both death handlers use the isDeath flag so the first hit wins. They pause the
 * HOTween flight, kill the DOTween flip timer and hand the body over to Rigidbody2D gravity. They
 * also spawn a reward and schedule OnAutoRelease two seconds later.
 */
using DG.Tweening;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using UnityEngine;

public class BatAI : BaseEnemy
{
	/// <summary>
	/// Path units per second; CalcDurationByPath divides the path length by it to get the time for
	/// one leg.
	/// </summary>
	public float speed;

	private HOPath movePath;

	private float duration;

	private Holoville.HOTween.Tweener tweener;

	/// <summary>
	/// Starts true, so the first flip sets the scale to (-1,1,1), facing the sprite the other way.
	/// </summary>
	private bool movingLeft = true;

	public override void DoStart()
	{
		this.movePath = base.GetComponent<HOPath>();
		this.animator = base.GetComponent<tk2dSpriteAnimator>();
	}

	public override void DoActiveAction()
	{
		this.animator.Play("bat_fly");
		// The animator comes from DoStart, so DoStart must run before DoActiveAction.
		this.Fly();
	}

	public void Fly()
	{
		// The duration must be set before InvertFly, because the flip timer reuses it as its
		// interval.
		this.duration = BatAI.CalcDurationByPath(this.movePath, this.speed);
		this.InvertFly();
		// Loops(-1, Yoyo) repeats forever and reverses each pass, so each leg takes exactly
		// duration seconds, the same span as the flip timer.
		this.tweener = HOTween.To(this.myTransform, this.duration, new TweenParms().Prop("position", this.movePath.MakePlugVector3Path().Is2D(false)).Ease(EaseType.Linear).Loops(-1, Holoville.HOTween.LoopType.Yoyo));
	}

	/// <summary>
	/// Sums the straight distances between consecutive points and divides by speed. Example: points
	/// (0,0), (3,0), (3,4) give 3 + 4 = 7, and at speed 2 that is 3.5 s. A path with one point has
	/// length 0.
	/// </summary>
	public static float CalcDurationByPath(HOPath movePath, float speed)
	{
		float length = 0f;
		for (int i = 0; i < movePath.Points.Length - 1; i++)
		{
			length += Vector3.Distance(movePath.Points[i], movePath.Points[i + 1]);
		}
		return length / speed;
	}

	/// <summary>
	/// Reschedules itself each time it fires, so the sprite keeps flipping once per leg. Targeting
	/// the gameObject lets DOTween.Kill(gameObject) in the death handlers stop the chain.
	/// </summary>
	private void InvertFly()
	{
		DG.Tweening.Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval(this.duration).SetTarget(base.gameObject).OnComplete(delegate()
		{
			this.movingLeft = !this.movingLeft;
			if (this.movingLeft)
			{
				this.myTransform.localScale = Vector3.one;
			}
			else
			{
				this.myTransform.localScale = new Vector3(-1f, 1f, 1f);
			}
			this.InvertFly();
		});
	}

	public override void OnCollideWithFireball(Collider2D col)
	{
		this.Death();
	}

	public override void OnAboveCollideWithPlayer(Collider2D col)
	{
		this.Death();
	}

	public override void OnCollideWithBoundary(Collider2D col)
	{
	}

	public override void OnBelowCollideWithPlayer(Collider2D col)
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

	public override void OnCollideWithPlatform(Collider2D col)
	{
	}

	/// <summary>
	/// A death from below, by star or by Koopa: the bat tumbles and falls away and gives a
	/// 1000-point popup instead of a coin.
	/// </summary>
	private void FreeFallDeath()
	{
		if (!this.isDeath)
		{
			this.isDeath = true;
			// Turning off the collider stops further triggers from reaching the other handlers
			// while the body falls.
			base.GetComponent<Collider2D>().enabled = false;
			SoundManager.Instance.playSfx("kill_enemy");
			this.animator.Stop();
			this.tweener.Pause();
			DOTween.Kill(base.gameObject, false);
			// Releasing fixedAngle lets the body rotate, and gravityScale 3 makes it drop quickly.
			base.GetComponent<Rigidbody2D>().fixedAngle = false;
			base.GetComponent<Rigidbody2D>().gravityScale = 3f;
			base.GetComponent<Rigidbody2D>().AddForce(new Vector3(-2f, 4f, 0f));
			// 900 degrees in one second is two and a half turns; FastBeyond360 keeps every full
			// turn instead of taking the shortest angle.
			this.myTransform.DORotate(new Vector3(0f, 0f, 900f), 1f, RotateMode.FastBeyond360);
			base.Invoke("OnAutoRelease", 2f);
			PoolUtil.Spawn<CoinNumber>("CoinNumber", this.myTransform.position).SpinUp(1000);
		}
	}

	/// <summary>
	/// A death from a fireball or a stomp from above: the bat is launched up and left at velocity
	/// (-3,6) and drops a spinning coin 0.1 below its position.
	/// </summary>
	private void Death()
	{
		if (!this.isDeath)
		{
			base.GetComponent<Collider2D>().enabled = false;
			this.tweener.Pause();
			DOTween.Kill(base.gameObject, false);
			this.isDeath = true;
			this.animator.Stop();
			base.GetComponent<Rigidbody2D>().velocity = new Vector3(-3f, 6f, 0f);
			base.GetComponent<Rigidbody2D>().gravityScale = 3f;
			Vector3 position = this.myTransform.position;
			position.y -= 0.1f;
			PoolUtil.Spawn<Coin>("Coin", position).SpinUp(true, true);
			base.Invoke("OnAutoRelease", 2f);
			SoundManager.Instance.playSfx("kill_enemy");
		}
	}

	protected override void ResetAll()
	{
	}

	private void OnAutoRelease()
	{
	}
}
