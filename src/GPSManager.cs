/*
 * Starts Google Play Games with saved games enabled, blocks the main menu and signs in, then reads
 * the cloud save or falls back to the local one. On a successful sign-in the read path opens the
 * cloud file, decodes its ASCII bytes as JSON into GameManager.myOnlineSaveData and then calls
 * LoadData. A failed sign-in, open or read loads local data instead, and each of these ends lifts
 * the block and spinner. Saving takes the same open call: the shared isSaving flag tells the open
 * callback whether to commit the JSON of GameManager.mySaveData or to read the file. The singleton
 * object is kept across scene loads.
 */
using System;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPSManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later copies destroy their own GameObject.
    /// </summary>
    public static GPSManager Instance = null;

    /// <summary>
    /// Written only by the ConnectToGoogleServices callback.
    /// </summary>
    bool IsConnectedToGoogleServices = false;
    /// <summary>
    /// The open callback only receives a status and metadata, so StartOnlineSaveLoad stores the
    /// mode here for SaveGameOpened to read.
    /// </summary>
    bool isSaving;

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
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    public void Start()
    {
        // Saved games must be enabled in the config before InitializeInstance; Activate then makes
        // Play Games the Social.Active platform, which the casts below rely on.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
      .EnableSavedGames()
      .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // The block and spinner stay on until sign-in fails or the cloud read ends.
        MainMenuUIManager.Instance.ToggleGPSScreenBlock(true);
        MainMenuUIManager.Instance.ToggleGPSLoading(true);

        SignIn();
    }

    /// <summary>
    /// An already authenticated user returns at once; otherwise the callback branches between the
    /// cloud read and a local-only load.
    /// </summary>
    public void SignIn()
    {
        if (Social.localUser.authenticated == true)
        {
            return;
        }

        Social.localUser.Authenticate((bool success) =>
        {
            if(success == true)
            {
                MainMenuUIManager.Instance.Update_DebugText("Login-ed");
                // false selects reading, so the cloud copy is fetched before the local load runs.
                StartOnlineSaveLoad(false);
            }
            else
            {
                MainMenuUIManager.Instance.Update_DebugText("No Login-ed");
                GameManager.Instance.LoadData();
                MainMenuUIManager.Instance.ToggleGPSScreenBlock(false);
                MainMenuUIManager.Instance.ToggleGPSLoading(false);
            }
        });
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public bool ConnectToGoogleServices()
    {
        if (IsConnectedToGoogleServices == false)
        {
            Social.localUser.Authenticate((bool success) => { IsConnectedToGoogleServices = success; });
        }

        return IsConnectedToGoogleServices;
    }

    public void ToLeaderboard()
    {
        if (Social.localUser.authenticated == true)
        {
            Social.ShowLeaderboardUI();
        }
    }

    /// <summary>
    /// Only the scene names Level1, Level2 and Level3 report a score; any other name sends nothing,
    /// and report results are ignored.
    /// </summary>
    public void PostNewHighscoreToLeaderboard(string sceneName, int highscore)
    {
        if (sceneName == "Level1")
        {
            Social.ReportScore(highscore, "LEADERBOARD_ID_LEVEL_1", (bool success) => { });
        }
        else if (sceneName == "Level2")
        {
            Social.ReportScore(highscore, "LEADERBOARD_ID_LEVEL_2", (bool success) => { });
        }
        else if (sceneName == "Level3")
        {
            Social.ReportScore(highscore, "LEADERBOARD_ID_LEVEL_3", (bool success) => { });
        }
    }

    #region Saving&Loading
    /// <summary>
    /// Does nothing unless signed in. On a conflict the copy with the longest playtime is kept, and
    /// data may come from the local cache before the network.
    /// </summary>
    public void StartOnlineSaveLoad(bool IsSave)
    {
        if (Social.localUser.authenticated == true)
        {
            isSaving = IsSave;

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                SaveLoadManager.GetSaveFileName(),
                GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
                GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                SaveGameOpened);
        }
    }

    void SaveGameOpened(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (isSaving == true)
            {
                var update = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedDescription("Saved at " + DateTime.Now.ToShortDateString())
                    .Build();

                // JSON text is turned into ASCII bytes, matching the ASCII decoding in SaveRead.
                string toSave = Convert_To_String_OnlineSave(GameManager.Instance.mySaveData);

                byte[] toSaveToBytes = System.Text.ASCIIEncoding.ASCII.GetBytes(toSave);

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(meta, update, toSaveToBytes, SaveUpdate);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(meta, SaveRead);
            }
        }
        else if (isSaving == false)
        {
            // A cloud save that can't be opened can't be read either.
            SaveRead(status, null);
        }
    }

    /// <summary>
    /// Both branches lift the block and spinner before LoadData; on success the cloud data is
    /// stored first, so it is in place when LoadData runs.
    /// </summary>
    void SaveRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            string stringData = System.Text.ASCIIEncoding.ASCII.GetString(data);

            SaveData loadedOnlineData = Convert_To_SaveData_OnlineLoad(stringData);
            GameManager.Instance.myOnlineSaveData = loadedOnlineData;

            MainMenuUIManager.Instance.ToggleGPSLoading(false);
            MainMenuUIManager.Instance.ToggleGPSScreenBlock(false);

            GameManager.Instance.LoadData();
        }
        else
        {
            // Without the cloud copy, the local save alone is loaded and the screen unblocked.
            MainMenuUIManager.Instance.ToggleGPSLoading(false);
            MainMenuUIManager.Instance.ToggleGPSScreenBlock(false);
            GameManager.Instance.LoadData();
        }
    }

    /// <summary>
    /// Commit results are only logged; nothing is retried and no UI changes.
    /// </summary>
    void SaveUpdate(SavedGameRequestStatus status, ISavedGameMetadata meta)
    {
        Debug.Log(status);
    }

    public string Convert_To_String_OnlineSave(SaveData savedata)
    {
        // true makes JsonUtility emit indented, readable JSON.
        return JsonUtility.ToJson(savedata, true);
    }

    public SaveData Convert_To_SaveData_OnlineLoad(string loaddata)
    {
        return JsonUtility.FromJson<SaveData>(loaddata);
    }
    #endregion
}
