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
		return this.Touches(col, true, false);
	}

	public bool CollideFromAbove(Collider2D col)
	{
		return this.Touches(col, true, true);
	}

	public bool CollideFromLeft(Collider2D col)
	{
		return this.Touches(col, false, false);
	}

	public bool CollideFromRight(Collider2D col)
	{
		return this.Touches(col, false, true);
	}

	// the side is the one across the axis of least overlap
	private bool Touches(Collider2D col, bool vertical, bool positive)
	{
		Bounds me = this.myCollider.bounds;
		Bounds other = col.bounds;
		float overlapX = Mathf.Min(me.max.x, other.max.x) - Mathf.Max(me.min.x, other.min.x);
		float overlapY = Mathf.Min(me.max.y, other.max.y) - Mathf.Max(me.min.y, other.min.y);
		if ((overlapY <= overlapX) != vertical)
		{
			return false;
		}
		float delta = vertical ? other.center.y - me.center.y : other.center.x - me.center.x;
		return positive ? delta > 0f : delta < 0f;
	}
}
