/*
 * When the player enters its trigger, raises T_Flag at 5 units per second until it passes
 * T_EndPoint's height, then latches end so it stops for good.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{

    public Transform T_EndPoint;
    public Transform T_Flag;

    private bool start;
    private bool end;

    private float moveSpeed = 5f;

    void Update()
    {

        if (start && !end)
        {
            if (T_Flag.position.y <= T_EndPoint.position.y)
            {
                // Continue Move Up
                T_Flag.position += Vector3.up * moveSpeed * Time.deltaTime;
            }
            else 
            {
                end=true;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            start = true;
        }
    }
}
