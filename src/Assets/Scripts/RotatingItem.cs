/*
 * Spins an enemy about its local z axis while active and reports player contact as dangerous.
 */
using UnityEngine;

public class RotatingItem : BaseEnemy {

	public float speed;
	private Vector3 rotation;
	public bool repeat = true;
	private Quaternion quaternion = new Quaternion();
	public override void DoActiveAction() {
		// Spinning continues from the angle held at activation.
		rotation = myTransform.localRotation.eulerAngles;
		if (moveController.moveByPath) {
			moveController.StartMovingByPath();
		}
	}
	
	void Update () {
		if (isActive) {
			// Degrees per frame, so spin rate follows frame rate.
			rotation.z -= speed;
			quaternion.eulerAngles = rotation;
			myTransform.localRotation = quaternion;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag("Player")) {
			GameManager.Instance.Player.OnDangerousCollide();
		}
	}
}
