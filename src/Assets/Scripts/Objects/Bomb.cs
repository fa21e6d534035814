/*
 * A pooled bomb plays its explosion animation and returns itself to the pool one second later.
 */
using DG.Tweening;
using UnityEngine;

public class Bomb : PoolObject
{
	public float height;

	private tk2dSpriteAnimator animator;

	public override void Awake()
	{
		base.Awake();
		this.animator = base.GetComponent<tk2dSpriteAnimator>();
	}

	public void Explosion()
	{
		this.animator.Play("explosion");
		base.Invoke("OnAutoRelease", 1f);
	}

	private void OnAutoRelease()
	{
		PoolUtil.Despawn(this.myTransform);
	}
}
