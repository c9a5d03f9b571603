using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level button with its best stars.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    [Header("Level")]
    public string sceneName;

    [Header("Stars")]
    public GameObject GO_Star1;
    public GameObject GO_Star2;
    public GameObject GO_Star3;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => ToCharacterSelection());
    }

    void ToCharacterSelection()
    {
        GameManager.Instance.SetNextSceneName(sceneName);
        MainMenuUIManager.Instance.ShowCharacterSelection(true);
    }

    /// <summary>
    /// Exactly one star object is active for ONE to THREE, none for NONE.
    /// </summary>
    public void ToggleStar(StarType starType)
    {
        GO_Star1.SetActive(starType == StarType.ONE);
        GO_Star2.SetActive(starType == StarType.TWO);
        GO_Star3.SetActive(starType == StarType.THREE);
    }
}
