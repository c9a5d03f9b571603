/*
 * Runs the main menu scene's panels: main menu, question, level selection and character selection,
 * plus the Google Play loading block that GPSManager switches on and off. Button listeners are
 * attached once in Start; each handler shows one panel and hides the others. Opening level
 * selection refreshes each level's star display from GameManager.mySaveData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Awake keeps this slot; duplicates destroy their own GameObject.
    /// </summary>
    public static MainMenuUIManager Instance = null;

    [Header("Getting Started")]
    public GameObject GO_GPSScreenBlock;
    public GameObject GO_GPSLoading;

    [Header("Main Menu")]
    public GameObject GO_MainMenu;
    public Button Btn_Question_MainMenu;
    public Button Btn_Leaderboard_MainMenu;
    public Button Btn_ToLevelSelection_FromMainMenu;

    [Header("Question Menu")]
    public GameObject GO_QuestionMenu;
    public Button Btn_ToMainMenu_FromQuestionMenu;

    [Header("Level Selection")]
    public GameObject GO_LevelSelection;
    public Button Btn_Back_FromLevelSelection;

    [Header("Character Selection")]
    public GameObject GO_CharacterSelection;
    public Button Btn_Back_FromCharacterSelection;

    [Header("LevelTranslator")]
    public GameObject GO_LevelTranslator;
    public Image IMG_LevelTranslator;

    [Header("LevelSelectUI")]
    public List<LevelSelect> ListOfLevelSelect;

    [Header("Debug")]
    public Text TXT_Debug;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        InitButtons();
    }

    /// <summary>
    /// Appends rather than replaces, so calls pile up; for example "Login-ed" then "No Login-ed"
    /// shows "Login-ed, No Login-ed, ".
    /// </summary>
    public void Update_DebugText(string text)
    {
        TXT_Debug.text += text + ", ";
    }

    private void InitButtons()
    {
        Btn_ToLevelSelection_FromMainMenu.onClick.AddListener(() => ToLevelSelection());
        Btn_ToMainMenu_FromQuestionMenu.onClick.AddListener(() => ToMainMenu());
        Btn_Question_MainMenu.onClick.AddListener(() => ToQuestion());
        Btn_Leaderboard_MainMenu.onClick.AddListener(() => ToLeaderboard());

        Btn_Back_FromLevelSelection.onClick.AddListener(() => ToMainMenu());



        Btn_Back_FromCharacterSelection.onClick.AddListener(() => ToLevelSelection());
    }

    /// <summary>
    /// List_Star is matched to the level selectors by position, so it needs at least as many
    /// entries as ListOfLevelSelect; each stored integer is cast to StarType.
    /// </summary>
    public void Update_Stars()
    {
        SaveData currentSaveData = GameManager.Instance.mySaveData;


        for (int i = 0; i < ListOfLevelSelect.Count; i++)
        {
            ListOfLevelSelect[i].ToggleStar((StarType)currentSaveData.List_Star[i]);
        }
    }

    public void ToggleGPSScreenBlock(bool active)
    {
        GO_GPSScreenBlock.SetActive(active);
    }

    public void ToggleGPSLoading(bool active)
    {
        GO_GPSLoading.SetActive(active);
    }

    /// <summary>
    /// Stars are refreshed before the panel is shown, so it never shows stale ratings; the
    /// character panel is hidden, which also makes this the back target from character selection.
    /// </summary>
    void ToLevelSelection()
    {
        GO_MainMenu.SetActive(false);
        Update_Stars();
        GO_LevelSelection.SetActive(true);
        GO_CharacterSelection.SetActive(false);
    }

    public void ShowCharacterSelection(bool active)
    {
        GO_LevelSelection.SetActive(false);
        GO_CharacterSelection.SetActive(active);
    }

    void ToQuestion()
    {
        GO_QuestionMenu.SetActive(true);
    }

    void ToLeaderboard()
    {
        GameManager.Instance.GoToLeaderboard();
    }

    /// <summary>
    /// The character panel is not hidden here.
    /// </summary>
    void ToMainMenu()
    {
        GO_MainMenu.SetActive(true);
        GO_QuestionMenu.SetActive(false);
        GO_LevelSelection.SetActive(false);
    }

    public void ShowLevelTranslator(bool active)
    {
        GO_LevelTranslator.SetActive(active);
    }
}
