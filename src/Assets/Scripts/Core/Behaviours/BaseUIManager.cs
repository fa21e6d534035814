/*
 * Base for panels that show and hide by switching their own GameObject, then run an optional
 * callback, and that tell their opener which button closed them through ButtonFinished.
 */
using System;
using UnityEngine;

public class BaseUIManager : MonoBehaviour
{
	// the opener listens to the button that closed the panel
	public event Action<ButtonName> ButtonFinished;

	public void Show() {
		Show(null);
	}

	public void Show(Action callback) {
		gameObject.SetActive(true);
		if (callback != null) {
			callback();
		}
	}

	public void Hide(Action callback) {
		gameObject.SetActive(false);
		if (callback != null) {
			callback();
		}
	}

	protected void DispatchTweenForButtonFinishEvent(ButtonName button) {
		if (ButtonFinished != null) {
			ButtonFinished(button);
		}
	}
}
