using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero button: picks the hero, then goes to the level chosen before.
/// </summary>
public class CharacterSelect : MonoBehaviour
{
    public HeroType heroType;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => ToLevel());
    }

    void ToLevel()
    {
        GameManager.Instance.SetCharacter(heroType);
        GameManager.Instance.GoToNextLevel();
    }
}
