/*
 * On the first Player trigger entry, it chains HUD messages on a DOTween sequence, each after its
 * delay from times.
 */
using UnityEngine;
using DG.Tweening;

public class Tutorial : MonoBehaviour {

	public string[] message;
	public float[] times;

	bool isShow;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (!isShow && col.CompareTag("Player")) {
			isShow = true;
			ShowTotorial();
		}
	}

	void ShowTotorial()
	{
		HudManager hud = GameObject.FindObjectOfType<HudManager>();
		Sequence s = DOTween.Sequence ();
		for(int i = 0; i < times.Length; i++) {
			hud.ShowMessage(message[0]);
			// Copying i gives each callback its own index instead of the loop's final value.
			int index = i;
			s.AppendInterval(times[i]).AppendCallback(delegate() {
				hud.ShowMessage(message[index]);
			});
		}
	}
}
