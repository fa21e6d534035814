/*
 * A coin placed in the scene rather than pooled. Touching it adds one coin and then destroys it. A
 * pooled Coin is spawned in its place only to play the coin sound, because SpinUp(false, true)
 * despawns it immediately. Its own SpinUp is what Brick calls when this coin is bumped from below.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CoinSwing : MonoBehaviour
{
	private Transform myTransform;

	private bool isMoviing;

	private void Start()
	{
		this.myTransform = base.transform;
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			GameManager.Instance.AddCoin(1);
			PoolUtil.Spawn<Coin>("Coin", this.myTransform.position).SpinUp(false, true);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void SpinUp(bool isMoveup, bool despawByPool)
	{
		if (this.isMoviing)
		{
			return;
		}
		SoundManager.Instance.playSfx("coin", SoundManager.Instance.sfxVolume, SoundInterruptType.Interrupt);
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
			// The 100-point popup only appears on the rising path, not when the coin is picked up
			// by touch.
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
}
