/*
 * A platform that sinks at speed units per second while the player stands on it. Landing from
 * above raises the player's skin width and starts the descent. The descent stops only when the
 * player leaves the trigger while airborne.
 */
using UnityEngine;

public class DynamicBrigde : ObjectBase
{
	public float speed;

	private bool playerStandOn;

	private bool moveBrigde;

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Player") && base.CollideFromAbove(col))
		{
			this.playerStandOn = true;
			this.player.IncreaseSkinWidth();
			this.MoveBrigde();
		}
	}

	private void OnTriggerExit2D(Collider2D col)
	{
		// Walking off while still grounded does not stop the bridge; only jumping off does.
		if (this.playerStandOn && col.CompareTag("Player") && !GameManager.Instance.Player.IsGround())
		{
			this.player.ResetSkinWidth();
			this.playerStandOn = false;
			this.StopBrigde();
		}
	}

	private void StopBrigde()
	{
		this.moveBrigde = false;
	}

	private void MoveBrigde()
	{
		this.moveBrigde = true;
	}

	private void Update()
	{
		if (this.moveBrigde)
		{
			this.myTransform.Translate(Vector3.down * this.speed * Time.deltaTime);
		}
	}
}
