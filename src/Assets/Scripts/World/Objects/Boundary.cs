/*
 * An out-of-bounds trigger that kills the player on entry.
 */
using UnityEngine;

public class Boundary : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			GameManager.Instance.Player.Death();
		}
	}
}
