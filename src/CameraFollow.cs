/*
 * After the frame's updates, sets the camera's x to the registered player's, keeping its own y and
 * z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private Transform T_Player;

    public void RegisterPlayer_ToCamera(Transform player)
    {
        T_Player = player;
    }

    void LateUpdate()
    {
        if (T_Player)
        {
            transform.position = new Vector3(T_Player.position.x, transform.position.y, transform.position.z);
        }
    }
}
