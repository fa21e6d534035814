/*
 * A pooled coin that pops up from a block with a sound and then turns into a 100-point popup. It
 * rises 1.5 in 0.2 s, drops 0.5 in 0.07 s, so it ends 1.0 above where it started. Then it returns
 * to the pool or is destroyed, depending on despawByPool.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Coin : PoolObject
{
	private bool isMoviing;
	public tk2dSpriteAnimator animator;

	public override void Awake()
	{
		base.Awake();
	}

	public void SpinUp(bool isMoveup, bool despawByPool)
	{
		// isMoviing blocks a second animation while one is running.
		if (this.isMoviing)
		{
			return;
		}
		SoundManager.Instance.playSfx("coin", SoundManager.Instance.sfxVolume, SoundInterruptType.Interrupt);
		this.animator.Play("spin_coins");
		this.isMoviing = true;
		if (isMoveup)
		{
			this.myTransform.DOMoveY(this.myTransform.position.y + 1.5f, 0.2f, false).SetEase(Ease.Linear).OnComplete(delegate
			{
				this.SpinDown(despawByPool);
			});
		}
		else if (despawByPool)
		{
			PoolUtil.Despawn(this.myTransform);
        }
		else
		{
            UnityEngine.Object.Destroy(base.gameObject);
        }
	}

	private void SpinDown(bool despawByPool)
	{
		this.myTransform.DOMoveY(this.myTransform.position.y - 0.5f, 0.07f, false).SetEase(Ease.Linear).OnComplete(delegate
		{
			this.isMoviing = false;
			PoolUtil.Spawn<CoinNumber>("CoinNumber", this.myTransform.position).SpinUp(100);
			if (despawByPool)
			{
				PoolUtil.Despawn(this.myTransform);
			}
			else
			{
                UnityEngine.Object.Destroy(base.gameObject);
            }
		});
	}

	public override void ResetAll()
	{
		this.isMoviing = false;
	}
}
