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
			base.GetComponent<Collider2D>().enabled = false;
			float num = 1f;
			GameManager.Instance.CheckPointArchive(PrefManager.GetCheckPoint());
			if (!string.IsNullOrEmpty(this.message))
			{
				GameManager.Instance.Player.SetIdle();
				HudManager hudManager = UnityEngine.Object.FindObjectOfType<HudManager>();
				hudManager.ShowMessage(this.message);
			}
			GameManager.Instance.Player.enabled = false;
			GameMode gameMode = PrefManager.GetGameMode();
			if (gameMode == GameMode.SINGLE_PLAYER)
			{
				DG.Tweening.DOTween.Sequence().AppendInterval((!string.IsNullOrEmpty(this.message)) ? 3f : 1f).Append(base.transform.DOLocalMoveY(0.5f, num, false)).AppendCallback(delegate()
                {
                    GameManager.Instance.GameWin();
				});
			}
			else
			{
				GameManager.Instance.GameWin();
			}
		}
	}
}
