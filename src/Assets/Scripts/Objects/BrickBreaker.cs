/*
 * Brick debris made of four pooled pieces. Break sends each piece off with its own set velocity
 * and despawns the group after two seconds. ResetAll moves every piece back to the centre so a
 * reused breaker starts whole.
 */
using UnityEngine;

public class BrickBreaker : PoolObject
{
	/// <summary>
	/// The four Vector3 values are assigned as velocities rather than applied as forces; the z part
	/// has no effect on a Rigidbody2D.
	/// </summary>
	public Vector3 topLeftForce;

	public Vector3 topRightForce;

	public Vector3 bottomLeftForce;

	public Vector3 bottomRightForce;

	public Rigidbody2D topLeftBody;

	public Rigidbody2D topRightBody;

	public Rigidbody2D bottomLeftBody;

	public Rigidbody2D bottomRightBody;

	public void Break()
	{
		this.topLeftBody.velocity = this.topLeftForce;
		this.topRightBody.velocity = this.topRightForce;
		this.bottomLeftBody.velocity = this.bottomLeftForce;
		this.bottomRightBody.velocity = this.bottomRightForce;
		base.Invoke("OnAutoRelease", 2f);
	}

	public override void ResetAll()
	{
		this.topLeftBody.transform.localPosition = Vector3.zero;
		this.topRightBody.transform.localPosition = Vector3.zero;
		this.bottomLeftBody.transform.localPosition = Vector3.zero;
		this.bottomRightBody.transform.localPosition = Vector3.zero;
	}

	private void OnAutoRelease()
	{
		// Skips the despawn if the object has already left the scene.
		if (base.gameObject.activeSelf)
		{
			PoolUtil.Despawn(this.myTransform);
		}
	}
}
