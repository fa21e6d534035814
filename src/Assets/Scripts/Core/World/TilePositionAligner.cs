using UnityEngine;

[ExecuteInEditMode]
public class TilePositionAligner : MonoBehaviour {
	
	public float heighError;
	public bool aligned;// set once the tile is aligned, kept with the scene

	void LateUpdate()
	{
		// This is edit-mode only and one-shot, so the tile isn't shifted every frame.
		if (Application.isPlaying || aligned){
			return;
		}
		BoxCollider2D collider = GetComponent<BoxCollider2D>();
		if (collider != null) {
			Vector3 myPos = transform.position;
			myPos.y = myPos.y - 0.23f + collider.size.y/2 - heighError;
			transform.position = myPos;
			aligned = true;
		}
	}
}
