using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test for each thing the game does, played through the example's scenes.</summary>
public class GameTests : Play
{
    [Fact]
    public void StartUp_SignedIn_ReadsTheCloudSave_AndUnblocksTheMenu()
    {
        // Only the first level is written, and loading pads the list to three slots, hence { 2, 0,
        // 0 }.
        WriteSave(CloudFile, 2, 2);
        string screen = Start(Account);

        Assert.True(Shows(screen, "TXT_Debug: Login-ed,"));
        Assert.False(Shows(screen, "GO_GPSScreenBlock") || Shows(screen, "GO_GPSLoading"));
        Assert.Equal(new[] { 2, 0, 0 }, GameManager.Instance.mySaveData.List_Star);
    }

    [Fact]
    public void StartUp_SignedIn_CloudSaveThatCantBeOpened_LoadsTheLocalSave_AndUnblocksTheMenu()
    {
        WriteSave(LocalFile, 1, 1);
        // A file where the cloud's saves folder should be: the open fails.
        WriteSave(Path.GetDirectoryName(CloudFile), 3, 3);
        string screen = Start(Account);

        Assert.False(Shows(screen, "GO_GPSScreenBlock") || Shows(screen, "GO_GPSLoading"));
        Assert.Equal(new[] { 1, 0, 0 }, GameManager.Instance.mySaveData.List_Star);
    }

    [Fact]
    public void StartUp_NotSignedIn_ReadsTheLocalSave()
    {
        WriteSave(LocalFile, 1, 1);
        // Without an account the cloud save is ignored, so the local save's one star is read, not
        // three.
        WriteSave(CloudFile, 3, 3);
        string screen = Start();

        Assert.True(Shows(screen, "TXT_Debug: No Login-ed,"));
        Assert.Equal(new[] { 1, 0, 0 }, GameManager.Instance.mySaveData.List_Star);
    }

    [Fact]
    public void MainMenu_QuestionMenuAndLevelSelection_ShowAndGoBack_WithEachLevelsBestStars()
    {
        File.WriteAllText(LocalFile, JsonUtility.ToJson(new SaveData { List_HighScore = new() { 5, 0, 9 }, List_Star = new() { 2, 0, 3 } }));
        Start();

        Assert.True(Shows(Do("click Btn_Question_MainMenu"), "GO_QuestionMenu"));
        Assert.False(Shows(Do("click Btn_ToMainMenu_FromQuestionMenu"), "GO_QuestionMenu"));
        string levels = Do("click Btn_ToLevelSelection_FromMainMenu");
        Assert.False(Shows(levels, "GO_MainMenu"));
        // A level with no stars shows no star line, so level 2 (0 stars) is left out.
        Assert.Equal(new[] { "Level1_Star2", "Level3_Star3" }, levels.Split('\n').Select(l => l.Trim()).Where(l => l.Contains("_Star")));
        string back = Do("click Btn_Back_FromLevelSelection");
        Assert.True(Shows(back, "GO_MainMenu") && !Shows(back, "GO_LevelSelection"));
    }

    [Fact]
    public void Leaderboard_ShowsTheScoresOnlyWhenSignedIn()
    {
        Start(Account);
        Assert.StartsWith("Leaderboards of tester:", Printed(() => Do("click Btn_Leaderboard_MainMenu")));

        Start();
        // Without an account, the leaderboard button prints nothing.
        Assert.Equal("", Printed(() => Do("click Btn_Leaderboard_MainMenu")));
    }

    [Fact]
    public void LevelAndHeroButtons_ZoomIntoTheLevel_WithThatHero()
    {
        Start();
        Do("click Btn_ToLevelSelection_FromMainMenu");
        Assert.True(Shows(Do("click Btn_Level2"), "GO_CharacterSelection"));
        Assert.True(Shows(Do("click Btn_Back_FromCharacterSelection"), "GO_LevelSelection"));
        Do("click Btn_Level2");

        Assert.True(Shows(Do("click Btn_GIRL"), "GO_LevelTranslator"));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Mid-zoom, the scene is still MainMenu; the level loads only after about a second.
        Assert.InRange(MainMenuUIManager.Instance.IMG_LevelTranslator.transform.localScale.x, 0.1f, 60f);
        Wait(1.1f);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        Assert.Equal("Hero_GIRL", Hero.name);
    }

    [Fact]
    public void LevelStart_SpawnsAndBindsTheHero_SetsTheQuests_AndTapToPlayStartsTheRun()
    {
        Start();
        // By 1.1 s the level has loaded and its music started, but the translator still covers the
        // screen for another 1.1 s.
        string music = Printed(() => Do("click Btn_ToLevelSelection_FromMainMenu", "click Btn_Level1", "click Btn_BOY", "wait 1.1"));
        Assert.Contains("Sound: GameplayBGM", music);
        Assert.True(Shows(Program.Screen(), "GO_LevelTranslator"));
        string screen = Wait(1.1f);

        Assert.False(Shows(screen, "GO_LevelTranslator"));
        Assert.Equal(0f, Hero.transform.position.x);
        Assert.Equal(0f, Find<CameraFollow>().transform.position.x);
        Assert.Same(Hero, Find<UI_Jump>().player_cs);
        // The quests are 50% and 80% of the level's 60 coins: 60 × 0.5 = 30 and 60 × 0.8 = 48.
        Assert.Equal("Collect 30 coins:", GameplayUIManager.Instance.TXT_Quest2.text);
        Assert.Equal("Collect 48 coins:", GameplayUIManager.Instance.TXT_Quest3.text);
        Assert.False(Hero.play);
        Assert.False(Shows(Do("click BTN_TapToPlay"), "BTN_TapToPlay"));
        Assert.True(Hero.play);
    }

    [Fact]
    public void Run_MovesTheHeroAndTheProgress_AndJumpPlaysItsSound()
    {
        Start();
        ToLevel();
        Do("click BTN_TapToPlay");
        string screen = Wait(1);

        Assert.True(Shows(screen, "Slider_Progress: 0.09"));
        // The camera tracks the hero's x exactly.
        Assert.Equal(Hero.transform.position.x, Find<CameraFollow>().transform.position.x);
        Assert.Equal("Sound: PlayerJump\n", Printed(() => Do("click BTN_Jump")));
        Wait(0.3f);
        Assert.True(Hero.transform.position.y > 2);
    }

    [Fact]
    public void Coins_EachCountsOnce_WithTextAndSound_ThenRiseFadeAndGo()
    {
        Start();
        ToLevel();
        Do("click BTN_TapToPlay");
        Wait(0.5f);
        CollectableStuff coin = Object.FindObjectsOfType<CollectableStuff>().First();
        // After 0.5 s of running, the next 0.1 s reaches the first coin.
        string sound = Printed(() => Wait(0.1f));
        float y = coin.transform.position.y;

        Assert.Contains("Sound: Coin", sound);
        // The hero is set back over the coin. The final total of 60 shows that a second pass is
        // not counted again.
        Hero.transform.position -= Vector3.right * 1.5f;
        Wait(0.2f);
        Assert.True(coin.transform.position.y > y && coin.GetComponent<SpriteRenderer>().color.a < 1);
        Wait(0.3f);
        Assert.False(coin.gameObject.activeSelf);
        Assert.True(Shows(Wait(5), "TXT_Coin: 60"));
    }

    [Fact]
    public void Encounter_TheEnemyAppearsAndWalks_AndAStompKillsIt()
    {
        Start();
        ToLevel();
        EnemyController enemy = Find<EnemyEncounter>().ListOfEnemy[0];
        Assert.False(enemy.gameObject.activeSelf);
        RunAndStomp();
        Assert.True(enemy.gameObject.activeSelf);
        Assert.True(enemy.transform.position.x < 48);

        Collider2D body = enemy.GetComponent<Collider2D>();
        // Waits in 0.02 s steps, up to 2 s, until the stomp turns off the enemy's collider.
        string heard = Printed(() => { for (int i = 0; i < 100 && body.enabled; i++) Wait(0.02f); });
        Assert.Contains("Sound: EnemyHurt", heard);
        Assert.True(Shows(Program.Screen(), "TXT_Coin: 70"));
        // The stomp bounces the hero upward.
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y > 5);
        Assert.Contains(Object.FindObjectsOfType<CollectableStuff>(), c => c.name == "Drop_Coin");
        Wait(1);
        Assert.False(Hero.IsPlayerDead());
        Assert.True(enemy.transform.position.y < 0);
        Wait(3);
        // A destroyed enemy compares equal to null through Object's == operator.
        Assert.True(enemy == null);
    }

    [Fact]
    public void Death_OnASideHit_ShowsGameOver_ThenRestartsOrGoesToTheMenu()
    {
        Start();
        ToLevel();
        Do("click BTN_TapToPlay");
        // With no jump, the run meets the enemy side-on within 8 s.
        string heard = Printed(() => Wait(8));

        Assert.True(Hero.IsPlayerDead());
        Assert.Contains("Sound: LoseBGM", heard);
        Assert.Contains("Animator GO_GameOverMenu: TriggerMove", heard);
        Assert.True(Shows(Program.Screen(), "GO_GameOverMenu"));
        Assert.True(Shows(Do("click BTN_RESTART_GAMEOVER"), "GO_LevelTranslator"));
        string again = Wait(2.2f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        // A restart reloads the level with the coin count back at 0.
        Assert.True(Shows(again, "BTN_TapToPlay") && Shows(again, "TXT_Coin: 0"));

        Do("click BTN_TapToPlay", "wait 8", "click BTN_MAINMENU_GAMEOVER", "wait 0.02");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Pause_StopsTheRun_UntilResume_AndRestartsOrGoesToTheMenu()
    {
        Start();
        ToLevel();
        Do("click BTN_TapToPlay", "wait 1");
        Assert.True(Shows(Do("click BTN_Pause"), "GO_PauseMenu"));
        float x = Hero.transform.position.x;
        Wait(1);
        // While paused, the hero does not move.
        Assert.Equal(x, Hero.transform.position.x);

        Assert.False(Shows(Do("click BTN_RESUME_PAUSE"), "GO_PauseMenu"));
        Assert.True(Hero.transform.position.x > x);
        Do("click BTN_Pause", "click BTN_RESTART_PAUSE", "wait 2.2");
        Assert.True(Shows(Program.Screen(), "BTN_TapToPlay"));
        Do("click BTN_Pause", "click BTN_MAINMENU_PAUSE", "wait 0.02");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Flag_RisesOnceWhenTheHeroPasses()
    {
        Start();
        ToLevel();
        Transform flag = Find<Flag>().T_Flag;
        RunAndStomp();
        Wait(3);
        // The flag waits at y 1 until the hero passes. It then rises to about 4 within 1.5 s and
        // stays there.
        Assert.Equal(1f, flag.position.y);
        Wait(1.5f);
        float top = flag.position.y;

        Assert.InRange(top, 4f, 4.1f);
        Wait(1);
        Assert.Equal(top, flag.position.y);
    }

    [Fact]
    public void Goal_WinsTheLevel_SavesTheBests_AndPostsTheScore()
    {
        Start(Account);
        ToLevel();
        RunAndStomp();
        string heard = Printed(() => Wait(6));
        Assert.Contains("Sound: WinBGM", heard);
        Assert.True(Shows(Program.Screen(), "TXT_EndGoalMessage: LEVEL COMPLETED!"));
        Assert.False(Hero.play);

        string screen = Wait(1.6f);
        // 70 coins is past the 48-coin goal, so three stars. Signed in, the bests go to both the
        // local and the cloud file.
        Assert.True(Shows(screen, "MAIN_LC_STAR3") && Shows(screen, "TXT_Score_White: 70"));
        foreach (SaveData save in new[] { ReadSave(LocalFile), ReadSave(CloudFile) })
            Assert.Equal((70, 3), (save.List_HighScore[0], save.List_Star[0]));
        Do("click BTN_MAINMENU_LEVELCOMPLETE", "wait 0.02");
        Assert.Contains("LEADERBOARD_ID_LEVEL_1: 70", Printed(() => Do("click Btn_Leaderboard_MainMenu")));
    }

    [Fact]
    public void NextLevel_GoesFromLevel1ToLevel3_ThenToTheMainMenu()
    {
        Start();
        ToLevel();
        foreach (string next in new[] { "Level2", "Level3", "MainMenu" })
        {
            // Each win is forced directly, so the test checks only the order: Level1, Level2,
            // Level3, then MainMenu.
            GameManager.Instance.WinLevel();
            Do("click BTN_NEXTLEVEL_LEVELCOMPLETE", "wait 1.1");
            Assert.Equal(next, SceneManager.GetActiveScene().name);
            Wait(1.1f);
        }
    }

    [Fact]
    public void Quit_SavesLocallyAndToTheCloud()
    {
        Start(Account);
        // Starting up writes no file; only quitting does.
        Assert.False(File.Exists(LocalFile) || File.Exists(CloudFile));

        Engine.Quit();
        Assert.Equal(new[] { 0, 0, 0 }, ReadSave(LocalFile).List_Star);
        Assert.Equal(new[] { 0, 0, 0 }, ReadSave(CloudFile).List_Star);
    }

    [Fact]
    public void SignOutConnectAndDelete_FromTheMenuButtons()
    {
        WriteSave(LocalFile, 1, 1);
        Start(Account);

        Do("click Btn_SignOut");
        // An empty print means the account is signed out.
        Assert.Equal("", Printed(() => Do("click Btn_Leaderboard_MainMenu")));
        Do("click Btn_ConnectToGoogleServices");
        Assert.NotEqual("", Printed(() => Do("click Btn_Leaderboard_MainMenu")));
        Do("click Btn_DeleteOfflineSaveData");
        Assert.False(File.Exists(LocalFile));
    }

    [Fact]
    public void Audio_PlaysEachSoundByItsType_AndStopGameplayBGMSilencesTheMusic()
    {
        Start();
        foreach (SoundType type in System.Enum.GetValues<SoundType>())
            Assert.Equal("Sound: " + type + "\n", Printed(() => AudioManager.Instance.PlaySound(type)));

        AudioManager.Instance.StopGameplayBGM();
        AudioSource music = Object.FindObjectsOfType<AudioSource>().First(s => s.name == "GameplayBGM");
        // The music is silenced by zeroing volume and pitch, so the source is still found by name.
        Assert.Equal((0f, 0f), (music.volume, music.pitch));
    }
}
