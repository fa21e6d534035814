using UnityEngine;

public class EntryPipe : MonoBehaviour
{
	public IEntry entry;

	public MapManager mapManager;

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			GameManager.Instance.Player.SetCurrentEntryPipe(this);
		}
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		if (col.CompareTag("Player"))
		{
			GameManager.Instance.Player.SetCurrentEntryPipe(null);
		}
	}

	// on top of a Down pipe's mouth, or at the foot of a side pipe
	public bool CanMoveIn(Collider2D col)
	{
		Bounds pipe = base.GetComponent<Collider2D>().bounds;
		Bounds other = col.bounds;
		if (this.entry == IEntry.Down)
		{
			// The other box must lie within the pipe's x span, with its bottom at most 0.05 below
			// the pipe's top.
			return other.min.x >= pipe.min.x && other.max.x <= pipe.max.x && other.min.y >= pipe.max.y - 0.05f;
		}
		// Side pipes are entered from the left: the other box must be below the pipe's top, with
		// its right edge at most 0.05 past the pipe's left edge.
		return other.min.y < pipe.max.y && other.max.x <= pipe.min.x + 0.05f;
	}
}
