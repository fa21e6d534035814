/*
 * A level-end trigger. It fires once, saves the checkpoint and freezes the player, then calls
 * GameWin. In single-player mode it first waits, 3 s if a message is shown and 1 s otherwise, and
 * moves this object to local y 0.5 over one second.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CheckEndGameLevel : MonoBehaviour
{
    public string message = string.Empty;
    public void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			// Turning off its own collider makes sure the end sequence runs only once.
			base.GetComponent<Collider2D>().enabled = false;
			float duration = 1f;
			GameManager.Instance.CheckPointArchive(PrefManager.GetCheckPoint());
			if (!string.IsNullOrEmpty(this.message))
			{
				GameManager.Instance.Player.SetIdle();
				UnityEngine.Object.FindObjectOfType<HudManager>().ShowMessage(this.message);
			}
			// Turning off the player component stops further player updates during the ending.
			GameManager.Instance.Player.enabled = false;
			if (PrefManager.GetGameMode() == GameMode.SINGLE_PLAYER)
			{
				DOTween.Sequence().AppendInterval((!string.IsNullOrEmpty(this.message)) ? 3f : 1f).Append(base.transform.DOLocalMoveY(0.5f, duration, false)).AppendCallback(delegate()
                {
                    GameManager.Instance.GameWin();
				});
			}
			else
			{
				// Other game modes skip the delay and the animation.
				GameManager.Instance.GameWin();
			}
		}
	}
}
