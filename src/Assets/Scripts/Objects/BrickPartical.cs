/*
 * A single debris piece that gets its velocity once, when Start runs.
 */
using UnityEngine;

public class BrickPartical : MonoBehaviour
{
	public Vector3 forceDirection;

	private void Start()
	{
		this.Break();
	}

	private void Break()
	{
		base.GetComponent<Rigidbody2D>().velocity = this.forceDirection;
	}
}
