using UnityEngine;

/// <summary>
/// Base for pooled objects. Subclasses that override Awake must call it to get myTransform.
/// </summary>
public class PoolObject : MonoBehaviour
{
	protected Transform myTransform;

	public virtual void Awake()
	{
		this.myTransform = base.transform;
	}

	// run when a despawned instance is spawned again
	public virtual void ResetAll()
	{
	}
}
