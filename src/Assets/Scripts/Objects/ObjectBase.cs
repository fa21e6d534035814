/*
 * Base for scene objects. Awake caches the transform, animator, collider, box size and player for
 * subclasses, and Start forwards to the virtual DoStart. The CollideFrom tests compare an edge of
 * the other collider with this collider's centre.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour
{
	protected Transform myTransform;
	protected tk2dSpriteAnimator animator;
	protected Player player;
	protected Collider2D myCollider;
	protected float width;
	protected float heigh;

	// set before Start: a spawned object is used at once
	protected virtual void Awake()
	{
		this.myTransform = base.transform;
		this.animator = base.GetComponent<tk2dSpriteAnimator>();
		this.myCollider = base.GetComponent<Collider2D>();
		BoxCollider2D box = base.GetComponent<BoxCollider2D>();
		if (box != null)
		{
			this.width = box.size.x;
			this.heigh = box.size.y;
		}
		// Scenes without a GameManager, such as the menus, leave player null.
		if (GameManager.Instance != null)
		{
			this.player = GameManager.Instance.Player;
		}
	}

	private void Start()
	{
		this.DoStart();
	}

	public virtual void DoStart()
	{
	}

	public bool CollideFromBelow(Collider2D col)
	{
		// With this object's centre at y 1.0, a collider whose top is at 0.9 is below. One
		// spanning 0.8 to 1.2 is neither above nor below, so callers treat it as a side hit.
		return col.bounds.max.y <= this.myCollider.bounds.center.y;
	}

	public bool CollideFromAbove(Collider2D col)
	{
		return col.bounds.min.y >= this.myCollider.bounds.center.y;
	}

	public bool CollideFromLeft(Collider2D col)
	{
		return col.bounds.max.x <= this.myCollider.bounds.center.x;
	}

	public bool CollideFromRight(Collider2D col)
	{
		return col.bounds.min.x >= this.myCollider.bounds.center.x;
	}
}
