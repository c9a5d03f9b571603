using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndGoalReward : MonoBehaviour
{
    private const float HEIGHT_THRESHOLD = 1.4f;
    private const float offsetX = 0.2f;

    private float targetY;
    private bool win;

    private float speed = 3f;
    private float maxHeightY = 5.5f;

    void Start()
    {
        transform.position += Vector3.right * offsetX; // adding position to starting position
        targetY = transform.position.y + HEIGHT_THRESHOLD;
        win = false;
    }

    void Update()
    {
        // It rises until it reaches targetY, but never above maxHeightY. For example, starting
        // at y 2 gives targetY 3.4, where it stops.
        if (transform.position.y < targetY && transform.position.y < maxHeightY)
        { 
            // if the position is below the target && below max
            transform.position += Vector3.up * speed * Time.deltaTime;
        }
        else //when goes above, end level
        {
            // The else branch runs every frame once the reward is at the top, so win lets WinLevel
            // start only once.
            if (!win)
            {
                win = true;
                StartCoroutine(WinLevel());
            }
        }
    }

    IEnumerator WinLevel() // just some messages to display
    {
        // Any other scene shows no message but still finishes the level after the delay.
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            GameplayUIManager.Instance.ShowEndGoalMessage("LEVEL COMPLETED!");
        }
        else if (SceneManager.GetActiveScene().name == "Level2")
        {
            GameplayUIManager.Instance.ShowEndGoalMessage("LEVEL COMPLETED!");
        }
        else if (SceneManager.GetActiveScene().name == "Level3")
        {
            GameplayUIManager.Instance.ShowEndGoalMessage("I HAVE GRADUATED!");
        }

        // This delay keeps the message on screen before the level ends.
        yield return new WaitForSeconds(1.5f);
        GameManager.Instance.WinLevel();
        
    }

}
