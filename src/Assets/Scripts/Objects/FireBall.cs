/*
 * Pooled fire shot: Shoot gives it a horizontal velocity of speed and plays its sound; the ball
 * returns to the pool on hitting an enemy or after 1.5 s.
 */
using UnityEngine;

public class FireBall : PoolObject
{
	public float speed = 6f;

	public void Shoot(bool toLeft)
	{
		base.GetComponent<Rigidbody2D>().velocity = new Vector2(toLeft ? -this.speed : this.speed, 0f);
		SoundManager.Instance.playSfx("fireball");
		base.Invoke("OnAutoRelease", 1.5f);
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Goomba") || col.CompareTag("Enemy"))
		{
			this.OnAutoRelease();
		}
	}

	private void OnAutoRelease()
	{
		// The timed release can come after an enemy hit has already despawned the ball.
		if (base.gameObject.activeSelf)
		{
			PoolUtil.Despawn(this.myTransform);
		}
	}
}
