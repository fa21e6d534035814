/*
 * Moves the player through pipes with DOTween. MoveIntoPipe turns control off, slides the player
 * one collider height down or right, and then sets up the pipe's map. MoveOutPipe slides the
 * player out of a pipe's mouth and gives control back. The moving flag is cleared only when a move
 * out completes, so further entries are ignored until then.
 */
using UnityEngine;
using DG.Tweening;

public class PipeMovement : MonoBehaviour {

	public float duration = 1f;
	private Player player;
	private bool moving;

	void Awake() {
		player = GetComponent<Player>();
	}

	// into the pipe, then its map takes the player on: a Down pipe to the bonus map, a side pipe back
	public void MoveIntoPipe(EntryPipe pipe) {
		if (moving)
			return;
		moving = true;
		player.enableControl = false;
		SoundManager.Instance.playSfx("pipe");
		Vector3 toPos = transform.position + (pipe.entry == IEntry.Down ? Vector3.down : Vector3.right) * player.Scaler.CurrentHeigh;
		transform.DOMove(toPos, duration).OnComplete(() => {
			if (pipe.entry == IEntry.Down) {
				pipe.mapManager.SetupBonusMap();
			} else {
				pipe.mapManager.SetupMainMap();
			}
		});
	}

	public void MoveOutPipe(EntryPipe pipe, bool up) {
		Bounds mouth = pipe.GetComponent<Collider2D>().bounds;
		float half = player.Scaler.CurrentHeigh / 2;
		// The move starts half a height inside the mouth and ends half a height beyond it: with
		// the mouth's top at y 4 and a height of 1, moving up goes from 3.5 to 4.5.
		transform.position = new Vector3(mouth.center.x, up ? mouth.max.y - half : mouth.min.y + half, 0);
		Vector3 toPos = new Vector3(mouth.center.x, up ? mouth.max.y + half : mouth.min.y - half, 0);
		transform.DOMove(toPos, duration).OnComplete(() => {
			moving = false;
			player.ForceStopOnMoveOutPipe();
			player.enableControl = true;
		});
	}
}
