using UnityEngine;

[ExecuteInEditMode]
public class PositionAligner : MonoBehaviour {
	
	public const float defaultDistanceBetweenEnemy = 0.69f;// default distance between each enemy
	public const float defaultGroupActiveRange = 0.001f;// convenient distance from camera to trigger active enemy
	
	public BaseEnemy[] groups;// all enemies in the group
	public float distanceBetweenEnemy;
	public float groupActiveRange;
	public float heighError;
}
