/*
 * Wakes each object a single time, calling DoActiveAction once its x comes within range of the
 * camera's right edge.
 */
using UnityEngine;

public class DynamicObjectBase : ObjectBase
{
	protected bool isActive;

	public virtual void DoActiveAction()
	{
	}

	// once, when the camera's view reaches the object
	private void LateUpdate()
	{
		Camera view = Camera.main;
		// The right edge is camera x + orthographicSize × aspect; for example, x 0, size 2 and
		// aspect 1.5 give 3, plus defaultGroupActiveRange.
		if (!this.isActive && view != null && view.transform.position.x + view.orthographicSize * view.aspect + PositionAligner.defaultGroupActiveRange >= this.myTransform.position.x)
		{
			this.isActive = true;
			this.DoActiveAction();
		}
	}
}
