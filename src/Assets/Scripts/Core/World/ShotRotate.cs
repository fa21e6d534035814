/*
 * A pooled bullet that is placed at a position and follows its move path. It despawns itself after
 * the delay StartMovingByPath returns.
 */
using UnityEngine;

// bullet 
public class ShotRotate : BaseEnemy
{
	public void Shoot (Vector3 atPos)
	{
		myTransform.position = atPos;
        float delayRelease = moveController.StartMovingByPath();
        Invoke("OnAutoRelease", delayRelease);
    }

    void OnAutoRelease() {
		moveController.StopMoving ();
		myTransform.position = Vector3.zero;
		PoolUtil.Despawn (myTransform);
    }
}
