/*
 * A floating text popup that rises one local unit while fading, then despawns itself. The numeric
 * overload also adds its value to the game score. The fade runs as its own tween alongside the
 * move sequence. It leaves the colour changed, so ResetAll restores the colour captured in Awake
 * for pooled reuse.
 */
using DG.Tweening;
using UnityEngine;

public class CoinNumber : PoolObject
{
	public tk2dTextMesh text;

	private Color initColor;

	public override void Awake()
	{
		base.Awake();
		this.initColor = this.text.color;
	}

	public override void ResetAll()
	{
		this.text.color = this.initColor;
	}

	public void SpinUp(int score)
	{
		// The score is added as soon as the popup appears, not when the animation ends.
		GameManager.Instance.AddScore(score);
		this.text.text = score.ToString();
		Sequence sequence = DOTween.Sequence();
		float duration = 2f;
		Color endValue = this.text.color;
		endValue.a = 0f;
		DOTween.To(() => this.text.color, delegate(Color color)
		{
			this.text.color = color;
		}, endValue, duration);
		// Despawning is tied to the end of the move; the 2 s fade ends at the same time.
		sequence.Append(this.myTransform.DOLocalMoveY(this.myTransform.localPosition.y + 1f, duration, false)).AppendCallback(delegate()
		{
			if (base.gameObject.activeSelf)
			{
				PoolUtil.Despawn(this.myTransform);
			}
		});
	}

	/// <summary>
	/// Shows text without adding score; it lasts 3 s and fades only to half alpha, so the message
	/// stays readable.
	/// </summary>
	public void SpinUp(string message)
	{
		this.text.text = message;
		Sequence sequence = DOTween.Sequence();
		float duration = 3f;
		Color endValue = this.text.color;
		endValue.a = 0.5f;
		DOTween.To(() => this.text.color, delegate(Color color)
		{
			this.text.color = color;
		}, endValue, duration);
		sequence.Append(this.myTransform.DOLocalMoveY(this.myTransform.localPosition.y + 1f, duration, false)).AppendCallback(delegate()
		{
			if (base.gameObject.activeSelf)
			{
				PoolUtil.Despawn(this.myTransform);
			}
		});
	}
}
