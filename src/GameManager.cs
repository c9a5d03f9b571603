/*
 * Keeps one game controller alive across scene loads, holding coin counts, the chosen hero and the
 * save data. Each scene that is not the main menu triggers OnSceneLoaded, which plays a shrinking
 * transition and spawns the hero. For Level1 to Level3 it also counts collectables to set the coin
 * targets shown as quests. WinLevel turns the coins collected through IncreaseCoin into a star
 * rating and keeps the best score and stars for that level. It then saves locally, starts an
 * online save and posts the score to the leaderboard. LoadData merges the local and online saves
 * before any of this is saved, and leaving a scene runs a growing transition before the next scene
 * loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The first GameManager to run Awake becomes the instance, and any later copy destroys its own
    /// object.
    /// </summary>
    public static GameManager Instance = null;

    private string nextSceneName;

    /// <summary>
    /// Set through SetCharacter before a level loads, and read when the hero is spawned in
    /// LevelTranslate_FromOldScene.
    /// </summary>
    private HeroType heroType;
    /// <summary>
    /// Reassigned on every non-menu scene load; the Unity bool check in GoToMainMenu and
    /// RestartGame skips a player object that has been destroyed.
    /// </summary>
    private PlayerController player_cs;

    [HideInInspector] public SaveData mySaveData;
    /// <summary>
    /// Only read in this class; it must already hold the cloud copy when LoadData runs for that
    /// copy to be considered.
    /// </summary>
    [HideInInspector] public SaveData myOnlineSaveData;
    private bool hasLoadedData;

    private string SCENE_MAIN_MENU = "MainMenu";

    public int CurrentCoin { get; set; }
    public int Highscore { get; set; }

    public int TotalCoinInLevel { get; set; }
    public int FiftyPercentTotalCoin { get; set; }
    public int EightyPercentOfTotalCoin { get; set; }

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

        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// StartCoroutine runs the transition up to its first yield at once, so the hero is already
    /// spawned before SetupQuest runs.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(scene.name == SCENE_MAIN_MENU)
        {
        }
        else
        {
            StartCoroutine(LevelTranslate_FromOldScene());

            if (SceneManager.GetActiveScene().name == "Level1" || SceneManager.GetActiveScene().name == "Level2" || SceneManager.GetActiveScene().name == "Level3")
            {
                SetupQuest();
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Before LoadData there is nothing to save, and the saves on disk and in the cloud are kept.
        if (hasLoadedData)
            SaveData();
    }

    /// after scene changed !
    private void SetupQuest()
    {
        // Setup how many coins ?
        CurrentCoin = 0;
        // The targets count collectable objects, not coin values. With 13 objects, half is 6 by
        // integer division and 80% is (int)(13 / 5.0 * 4) = (int)10.4 = 10.
        TotalCoinInLevel = FindObjectsOfType<CollectableStuff>().Length;
        FiftyPercentTotalCoin = TotalCoinInLevel / 2;
        EightyPercentOfTotalCoin = (int)(TotalCoinInLevel / 5.0f * 4.0f);
        string tmp_title = "Completed Level: ";
        string tmp_firstQuest = "Collect " + FiftyPercentTotalCoin + " coins:";
        string tmp_secondQuest = "Collect " + EightyPercentOfTotalCoin + " coins:";

        GameplayUIManager.Instance.SetupLevelQuest_Text(tmp_title, tmp_firstQuest, tmp_secondQuest);
    }

    public void LoadData()
    {
        // May return null, and each of the four branches below handles one combination of local
        // and online data.
        mySaveData = SaveLoadManager.Load();

        if (mySaveData != null && myOnlineSaveData != null)
        {
            // The newer save wins; when both dates are equal, the local copy is kept.
            if(myOnlineSaveData.date > mySaveData.date)
            {
                mySaveData = myOnlineSaveData;
            }
            Debug.Log("Got both only");
            Check_CreateMoreSlot_IfNeeded();
        }
        else if(myOnlineSaveData != null && mySaveData == null)
        {
            mySaveData = myOnlineSaveData;
            Debug.Log("Got online data only");
            Check_CreateMoreSlot_IfNeeded();
        }
        else if(mySaveData != null && myOnlineSaveData == null)
        {
            Debug.Log("Got offline data only");
            Check_CreateMoreSlot_IfNeeded();
        }
        else if(mySaveData == null && myOnlineSaveData == null)
        {
            // A fresh save gets three zero slots per list, one for each of the three levels
            // indexed in UpdateQuestUI_UpdateNewScore.
            mySaveData = new SaveData();

            // create its content 
            mySaveData.List_HighScore = new List<int>();
            mySaveData.List_HighScore.Add(0);
            mySaveData.List_HighScore.Add(0);
            mySaveData.List_HighScore.Add(0);
            mySaveData.List_Star = new List<int>();
            mySaveData.List_Star.Add(0);
            mySaveData.List_Star.Add(0);
            mySaveData.List_Star.Add(0);

            Debug.Log("Neither Save Data ");
        }

        hasLoadedData = true;
    }

    /// <summary>
    /// Pads both lists up to exactly three entries so the level indexes 0 to 2 are valid; longer
    /// lists are left as they are.
    /// </summary>
    private void Check_CreateMoreSlot_IfNeeded()
    {
        if (mySaveData.List_HighScore.Count < 3)
        {
            int toAdd = 3 - mySaveData.List_HighScore.Count;
            for (int i=0;i< toAdd;i++)
            {
                mySaveData.List_HighScore.Add(0);
            }
        }

        if (mySaveData.List_Star.Count < 3)
        {
            int toAdd = 3 - mySaveData.List_Star.Count;
            for (int i = 0; i < toAdd; i++)
            {
                mySaveData.List_Star.Add(0);
            }
        }
    }

    public void SaveData()
    {
        // Stamping the time makes LoadData prefer this copy over an older one the next time the
        // game starts.
        mySaveData.date = System.DateTime.Now;
        SaveLoadManager.Save(mySaveData);
        GPSManager.Instance.StartOnlineSaveLoad(true);
    }
    public void DeleteOfflineSaveData()
    {
        SaveLoadManager.Delete();
    }

    public void GoToMainMenu()
    {
        if(player_cs)
            player_cs.play = false;

        // Time.timeScale is global and survives scene loads, so a scene loaded while paused would
        // otherwise start frozen.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(SCENE_MAIN_MENU);
    }
    public void GoToLeaderboard()
    {
        GPSManager.Instance.ToLeaderboard();
    }
    public void GoToQuestionMark()
    {
    }

    public void SetNextSceneName(string sceneName)
    {
        nextSceneName = sceneName;
    }
    public void SetCharacter(HeroType ht)
    {
        heroType = ht;
    }
    public void PauseGame()
    {
        Time.timeScale = 0.0f;
    }
    public void ResumeGame()
    {
        Time.timeScale = 1.0f;
    }
    public void RestartGame()
    {
        if (player_cs)
            player_cs.play = false;

        Time.timeScale = 1.0f;
        // Reset the time scale first, because the transition advances with scaled Time.deltaTime
        // and would never finish at scale 0.
        StartCoroutine(LevelTranslate_ToNewScene(SceneManager.GetActiveScene().name));
    }
    public void StartGame()
    {
        player_cs.StartPlayer();
    }
    public void GameOver()
    {
        AudioManager.Instance.StopGameplayBGM();
        GameplayUIManager.Instance.ShowGameOverMenu(true);
    }
    public void WinLevel()
    {
        // Runs before SaveData so the new best score and stars are included in the save.
        UpdateQuestUI_UpdateNewScore();

        GameplayUIManager.Instance.ShowLevelCompletedMenu(true);

        // Update High Score & Save
        SaveData();

        // The scene name identifies the leaderboard, and the raw coin count is posted even when it
        // is not a new best.
        GPSManager.Instance.PostNewHighscoreToLeaderboard(SceneManager.GetActiveScene().name, CurrentCoin);
    }
    public void GoToNextLevel()
    {
        StartCoroutine(LevelTranslate_ToNewScene(nextSceneName));
    }

    public void IncreaseCoin(int coin)
    {
        CurrentCoin += coin;

        GameplayUIManager.Instance.UpdateCoinText(CurrentCoin);
    }

    private void UpdateQuestUI_UpdateNewScore()
    {
        // With 13 collectables, 10 or more coins give 3 stars, 6 to 9 give 2 and fewer than 6 give
        // 1. With no collectables both targets are 0, so any win gives 3 stars.
        int tmp_star = 0;
        if (CurrentCoin >= EightyPercentOfTotalCoin)
        {
            tmp_star = 3;
            GameplayUIManager.Instance.ToggleLevelComplete_Stars(tmp_star);
        }
        else if (CurrentCoin >= FiftyPercentTotalCoin && CurrentCoin < EightyPercentOfTotalCoin)
        {
            tmp_star = 2;
            GameplayUIManager.Instance.ToggleLevelComplete_Stars(tmp_star);
        }
        else if (CurrentCoin < FiftyPercentTotalCoin)
        {
            tmp_star = 1;
            GameplayUIManager.Instance.ToggleLevelComplete_Stars(tmp_star);
        }

        // Level1 to Level3 map to save slots 0 to 2, and a stored value is only ever raised. Other
        // scenes show stars but change no saved entry.
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            if (CurrentCoin > mySaveData.List_HighScore[0])
            {
                mySaveData.List_HighScore[0] = CurrentCoin;
            }

            if (tmp_star > mySaveData.List_Star[0])
            {
                mySaveData.List_Star[0] = tmp_star;
            }
        }
        else if (SceneManager.GetActiveScene().name == "Level2")
        {
            if (CurrentCoin > mySaveData.List_HighScore[1])
            {
                mySaveData.List_HighScore[1] = CurrentCoin;
            }

            if (tmp_star > mySaveData.List_Star[1])
            {
                mySaveData.List_Star[1] = tmp_star;
            }
        }
        else if (SceneManager.GetActiveScene().name == "Level3")
        {
            if (CurrentCoin > mySaveData.List_HighScore[2])
            {
                mySaveData.List_HighScore[2] = CurrentCoin;
            }

            if (tmp_star > mySaveData.List_Star[2])
            {
                mySaveData.List_Star[2] = tmp_star;
            }
        }
    }

    IEnumerator LevelTranslate_ToNewScene(string sceneName)
    {
        float t = 0.0f;
        // A scale of 60 makes the transition image cover the screen before the scene switches.
        Vector3 targetScale = Vector2.one * 60.0f;

        RectTransform rt = null;
        if (SceneManager.GetActiveScene().name == SCENE_MAIN_MENU)
        {
            MainMenuUIManager.Instance.ShowLevelTranslator(true);
            rt = MainMenuUIManager.Instance.IMG_LevelTranslator.GetComponent<RectTransform>();
        }
        else
        {
            GameplayUIManager.Instance.ShowLevelTranslator(true);
            rt = GameplayUIManager.Instance.IMG_LevelTranslator.GetComponent<RectTransform>();
        }

        // Starting from zero makes the image grow from nothing every time.
        rt.localScale = Vector3.zero;

        while (t < 1.0f)
        {
            // t gains 0.2 per second and the loop stops at 0.2, so the transition lasts about one
            // second. Lerping from the current scale with a growing t makes the growth speed up.
            t += 0.2f * Time.deltaTime;
            rt.localScale = Vector3.Lerp(rt.localScale, targetScale, t);

            if (t >= 0.2f)
                break;

            yield return null;
        }

        // The next scene loads only after the image has grown.
        SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// In the newly loaded scene, translate from big to small
    /// </summary>
    /// <returns></returns>
    IEnumerator LevelTranslate_FromOldScene()
    {
        // Runs in the newly loaded scene and mirrors LevelTranslate_ToNewScene, shrinking the
        // image from 60 to zero over about one second.
        float t = 0.0f;
        Vector3 originalScale = Vector2.one * 60.0f;

        RectTransform rt = null;
        if (SceneManager.GetActiveScene().name == SCENE_MAIN_MENU)
        {
            MainMenuUIManager.Instance.ShowLevelTranslator(true);
            rt = MainMenuUIManager.Instance.IMG_LevelTranslator.GetComponent<RectTransform>();
        }
        else
        {
            GameplayUIManager.Instance.ShowLevelTranslator(true);
            // The hero is spawned at the position the gameplay UI provides, so the scene must
            // contain that UI.
            rt = GameplayUIManager.Instance.IMG_LevelTranslator.GetComponent<RectTransform>();

            // Spawn Hero & Let Camera Focus on Hero
            player_cs = ObjectPoolingManager.Instance.Spawn_A_Specific_HeroPrefab(heroType, GameplayUIManager.Instance.Get_PlayerSpawnPos()).GetComponent<PlayerController>();
            // The camera and the jump button get the new player, so each gameplay scene needs one
            // CameraFollow and one UI_Jump.
            FindObjectOfType<CameraFollow>().RegisterPlayer_ToCamera(player_cs.transform);
            FindObjectOfType<UI_Jump>().player_cs = player_cs;
        }

        // Start at full cover so the spawn and the scene setup stay hidden until the image shrinks
        // away.
        rt.localScale = originalScale;

        while (t < 1.0f)
        {
            t += 0.2f * Time.deltaTime;
            rt.localScale = Vector3.Lerp(rt.localScale, Vector3.zero, t);

            if (t >= 0.2f)
                break;

            yield return null;
        }

        if (SceneManager.GetActiveScene().name == SCENE_MAIN_MENU)
        {
            MainMenuUIManager.Instance.ShowLevelTranslator(true);
        }
        else
        {
            GameplayUIManager.Instance.ShowLevelTranslator(false);
        }
    }
}
