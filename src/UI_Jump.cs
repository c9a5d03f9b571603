using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The jump button. GameManager hands it the spawned player.
/// </summary>
public class UI_Jump : MonoBehaviour
{
    public PlayerController player_cs;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => player_cs.Jump());
    }
}
