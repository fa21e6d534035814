/*
 * A rating star whose clicks alternate between asking StarManager to light stars up to its index
 * and to dim those above it.
 */
using UnityEngine;

public class RateStar : MonoBehaviour {

	public UISprite sprite;
	bool isActive = true;

	public StarManager manager;
	public int index;
	public void OnClick()
	{
		if (isActive) {
			manager.OnHoverActive(index);
		}
		else {
			manager.OnHoverDeactive(index);
		}
		isActive = !isActive;
	}

	public void SetState(bool active)
	{
		sprite.spriteName = active ? "star":"star_hold"; 
	}
}
