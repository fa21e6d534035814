/*
 * Handles the player's collider size, sprite scale and blinking. GrowUp and GrowDown switch the
 * box between the large and small standing sizes while keeping its bottom in place, and Blink
 * toggles the mesh renderer every 0.1 seconds until StopBlink.
 */
using System.Collections;
using UnityEngine;

public class Scaler : MonoBehaviour {

	private BoxCollider2D box;
	private MeshRenderer mesh;
	private tk2dSprite sprite;
	private int blinkRun;
	private bool blinking;

	void Awake() {
		box = GetComponent<BoxCollider2D>();
		mesh = GetComponent<MeshRenderer>();
		sprite = GetComponent<tk2dSprite>();
	}

	public float CurrentWidth {
		get { return box.size.x; }
	}

	public float CurrentHeigh {
		get { return box.size.y; }
	}

	public void ResizeCollider(Vector2 size, Vector2 center) {
		box.size = size;
		box.offset = center;
	}

	public void Blink() {
		if (!blinking) {
			blinking = true;
			StartCoroutine(Blinking(++blinkRun));
		}
	}

	public void StopBlink() {
		blinking = false;
		// Bumping blinkRun makes the running coroutine's number stale, so it ends at its next
		// check. The mesh is re-enabled because the loop may have left it hidden.
		blinkRun++;
		mesh.enabled = true;
	}

	IEnumerator Blinking(int run) {
		while (run == blinkRun) {
			mesh.enabled = !mesh.enabled;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void GrowUp(bool isLeft, float duration, float scale) {
		Resize(Player.PLAYER_LARGE_STAND_SIZE, scale);
	}

	public void GrowDown(bool isLeft, float scale) {
		Resize(Player.PLAYER_SMALL_STAND_SIZE, scale);
	}

	// the feet stay where they are
	void Resize(Vector2 size, float scale) {
		// Growing from height 1 with offset 0 to height 2 raises the object by 0.5, so the bottom
		// stays at y - 0.5. The old offset is added because it is reset to zero next.
		transform.position += new Vector3(0, (size.y - box.size.y) / 2 + box.offset.y, 0);
		ResizeCollider(size, Vector2.zero);
		sprite.scale = new Vector3(scale, scale, 1);
	}
}
