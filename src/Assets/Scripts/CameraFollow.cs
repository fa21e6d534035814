/*
 * Keeps the camera on the player after each frame's movement, clamping x between the min and max,
 * and y also below maxableY. ChangeConfig replaces the upper limits, and Start needs
 * GameManager.Instance to be set already.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Vector2 minXAndY;
    public Vector2 maxXAndY;
    private float maxableY = float.MaxValue;
    private Transform player;

    void Start() {
        player = GameManager.Instance.Player.transform;
    }

    void LateUpdate() {
        Vector3 position = transform.position;
        position.x = Mathf.Clamp(player.position.x, minXAndY.x, maxXAndY.x);
        position.y = Mathf.Clamp(player.position.y, minXAndY.y, Mathf.Min(maxXAndY.y, maxableY));
        transform.position = position;
    }

    public void ChangeConfig(Vector2 maxXAndY, float maxableY) {
        this.maxXAndY = maxXAndY;
        this.maxableY = maxableY;
    }
}
