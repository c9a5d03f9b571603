/*
 * Drives the in-level UI: the tap-to-play start panel, coin counter, progress slider, pause,
 * game-over and level-complete panels, and the level transition overlay. Button clicks are wired
 * once in Start and forward to GameManager, which in turn calls the public Show, Update and Setup
 * methods here to change what is displayed. The instance is held in a static field but, unlike
 * GPSManager, is not kept across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameplayUIManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Awake keeps this slot; duplicates destroy their own GameObject.
    /// </summary>
    public static GameplayUIManager Instance = null;

    [Header("Init Menu")]
    public GameObject GO_StartMenu;
    public GameObject GO_TapToPlay;
    public Button BTN_TapToPlay;

    [Header("Gameplay Menu")]
    public Text TXT_Coin;
    public Button BTN_Pause;
    public Slider slider;

    [Header("Pause Menu")]
    public GameObject GO_PauseMenu;
    public Button BTN_RESUME_PAUSE;
    public Button BTN_RESTART_PAUSE;
    public Button BTN_MAINMENU_PAUSE;

    [Header("GameOver Menu")]
    public GameObject GO_GameOverMenu;
    public Button BTN_RESTART_GAMEOVER;
    public Button BTN_MAINMENU_GAMEOVER;
    public Animator Animator_GameOverMenu;

    [Header("LevelComplete Menu")]
    public GameObject GO_EndGoalMessage;
    public Text TXT_EndGoalMessage;

    public GameObject GO_LevelCompletedMenu;
    public Button BTN_RESTART_LEVELCOMPLETE;
    public Button BTN_MAINMENU_LEVELCOMPLETE;
    public Button BTN_NEXTLEVEL_LEVELCOMPLETE;
    /// <summary>
    /// Like the game-over animator, it is started with the "TriggerMove" trigger whenever its panel
    /// is shown.
    /// </summary>
    public Animator Animator_LevelCompleterMenu;

    public GameObject MAIN_LC_STAR1;
    public GameObject MAIN_LC_STAR2;
    public GameObject MAIN_LC_STAR3;

    public Text TXT_Score_White;
    public Text TXT_Score_Black;

    public Text TXT_Quest1;
    public Text TXT_Quest2;
    public Text TXT_Quest3;

    [Header("LevelTranslator")]
    public GameObject GO_LevelTranslator;
    public Image IMG_LevelTranslator;

    [Header("Player Spawn Position")]
    public Transform T_PlayerSpawn;

    private PlayerController player_cs;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        InitButtons();
    }

    /// <summary>
    /// Listeners are added without removing existing ones, so this must run once per instance; a
    /// second call would fire each handler twice.
    /// </summary>
    private void InitButtons()
    {
        BTN_TapToPlay.onClick.AddListener(() => PlayGame());
        BTN_Pause.onClick.AddListener(() => ToPauseGame());
        BTN_RESUME_PAUSE.onClick.AddListener(() => ToResumeGame());
        BTN_RESTART_PAUSE.onClick.AddListener(() => ToRestartGame());
        BTN_MAINMENU_PAUSE.onClick.AddListener(() => ToMainMenu());

        BTN_RESTART_GAMEOVER.onClick.AddListener(() => ToRestartGame());
        BTN_MAINMENU_GAMEOVER.onClick.AddListener(() => ToMainMenu());

        BTN_RESTART_LEVELCOMPLETE.onClick.AddListener(() => ToRestartGame());
        BTN_MAINMENU_LEVELCOMPLETE.onClick.AddListener(() => ToMainMenu());
        BTN_NEXTLEVEL_LEVELCOMPLETE.onClick.AddListener(() => ToNextLevel());
    }

    /// <summary>
    /// Both start panels are hidden before GameManager starts play.
    /// </summary>
    public void PlayGame()
    {
        GO_StartMenu.SetActive(false);
        GO_TapToPlay.SetActive(false);

        GameManager.Instance.StartGame();
    }

    public void UpdateCoinText(int coin)
    {
        TXT_Coin.text = coin.ToString();
    }

    void ToPauseGame()
    {
        GO_PauseMenu.SetActive(true);
        GameManager.Instance.PauseGame();
    }

    /// <summary>
    /// The slider keeps the value within its own min and max range, so the expected scale depends
    /// on how the slider is set up.
    /// </summary>
    public void UpdateProgressSlider(float percentage)
    {
        slider.value = percentage;
    }

    void ToResumeGame()
    {
        GameManager.Instance.ResumeGame();
        GO_PauseMenu.SetActive(false);
    }

    void ToRestartGame()
    {
        GameManager.Instance.RestartGame();
    }

    void ToMainMenu()
    {
        GameManager.Instance.GoToMainMenu();
    }

    /// <summary>
    /// The animation trigger fires only when showing; hiding just deactivates the panel.
    /// </summary>
    public void ShowGameOverMenu(bool active)
    {
        GO_GameOverMenu.SetActive(active);
        if (active)
        {
            Animator_GameOverMenu.SetTrigger("TriggerMove");
        }
    }

    /// <summary>
    /// The win music starts before the message panel is shown.
    /// </summary>
    public void ShowEndGoalMessage(string message)
    {
        AudioManager.Instance.PlaySound(SoundType.WinBGM);

        GO_EndGoalMessage.SetActive (true);
        TXT_EndGoalMessage.text = message;
    }

    /// <summary>
    /// Both score texts get the same current coin count each time the panel is shown.
    /// </summary>
    public void ShowLevelCompletedMenu(bool active)
    {
        GO_LevelCompletedMenu.SetActive(active);
        if (active)
        {
            Animator_LevelCompleterMenu.SetTrigger("TriggerMove");

            TXT_Score_White.text = GameManager.Instance.CurrentCoin.ToString();
            TXT_Score_Black.text = GameManager.Instance.CurrentCoin.ToString();
        }
    }

    /// <summary>
    /// Sets the next scene from the active scene name: Level1 goes to Level2, Level2 to Level3, and
    /// Level3 back to MainMenu. Any other name leaves the stored next scene unchanged, but
    /// GoToNextLevel is still called.
    /// </summary>
    public void ToNextLevel()
    {
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            GameManager.Instance.SetNextSceneName("Level2");
        }
        else if (SceneManager.GetActiveScene().name == "Level2")
        {
            GameManager.Instance.SetNextSceneName("Level3");
        }
        else if (SceneManager.GetActiveScene().name == "Level3")
        {
            GameManager.Instance.SetNextSceneName("MainMenu");
        }

        GameManager.Instance.GoToNextLevel();
    }

    /// <summary>
    /// Each star object stands for a whole rating, so only the one matching the count is shown; for
    /// example 2 shows STAR2 and hides STAR1 and STAR3. Values other than 1 to 3 leave all three as
    /// they were.
    /// </summary>
    public void ToggleLevelComplete_Stars(int noOfStars)
    {
        if (noOfStars == 1)
        {
            MAIN_LC_STAR1.SetActive(true);
            MAIN_LC_STAR2.SetActive(false);
            MAIN_LC_STAR3.SetActive(false);
            Debug.Log("Hey1");
        }
        else if (noOfStars == 2)
        {
            MAIN_LC_STAR1.SetActive(false);
            MAIN_LC_STAR2.SetActive(true);
            MAIN_LC_STAR3.SetActive(false);
            Debug.Log("Hey2");

        }
        else if (noOfStars == 3)
        {
            MAIN_LC_STAR1.SetActive(false);
            MAIN_LC_STAR2.SetActive(false);
            MAIN_LC_STAR3.SetActive(true);
            Debug.Log("Hey3");
        }
    }

    public void SetupLevelQuest_Text(string quest1, string quest2, string quest3)
    {
        TXT_Quest1.text = quest1;
        TXT_Quest2.text = quest2;
        TXT_Quest3.text = quest3;
    }

    public void ShowLevelTranslator(bool active)
    {
        GO_LevelTranslator.SetActive(active);
    }

    /// <summary>
    /// Returns the world position of the assigned spawn Transform.
    /// </summary>
    public Vector3 Get_PlayerSpawnPos()
    {
        return T_PlayerSpawn.position;
    }
}
