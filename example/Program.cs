// The host's part of the game, which Unity and the scene files do on a phone: it builds the scenes
// from the game's classes, wired as the scene files would, and passes on the player's taps, typed
// one command a line: click NAME, wait SECONDS, quit. After each command it prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Layer index of the ground; the player and enemy get the mask 1 &lt;&lt; 8, which is 256, so
    /// their ground checks hit only the Ground object.
    /// </summary>
    public const int GroundLayer = 8;

    public static void Main()
    {
        // The builders are registered under their names before LoadScene asks for MainMenu.
        AddScenes();
        SceneManager.LoadScene("MainMenu");
        // One frame runs before the first print, as Run also runs a frame after a click before it
        // reads the screen.
        Engine.Frame();
        Console.WriteLine(Screen());
        string line;
        // Ends at end of input, when ReadLine gives null, or on a line that is quit once trimmed;
        // every other line goes to Run and its result is printed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(Run(line));
        Engine.Quit();
    }

    public static void AddScenes()
    {
        Engine.AddScene("MainMenu", MainMenu);
        foreach (string level in new[] { "Level1", "Level2", "Level3" })
            Engine.AddScene(level, Level);
    }

    /// <summary>One command; gives the screen after it.</summary>
    public static string Run(string command)
    {
        // Splits at most once, so the name keeps any later spaces; an empty line gives one empty
        // word and falls to the help text.
        string[] words = command.Trim().Split(' ', 2);
        if (words[0] == "click" && words.Length == 2)
        {
            // Matches the object name exactly and takes the first found; when none matches, no
            // frame runs and no screen is printed.
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
            if (button == null)
                return "No active button " + words[1];
            // The listeners run at once, then one frame follows before the screen is read.
            button.onClick.Invoke();
            Engine.Frame();
        }
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // One frame per 0.02 seconds, the value Time.deltaTime gives at timeScale 1: wait 1.5
            // runs 75 frames, wait 0.01 rounds 0.5 to even, 0, and runs none, and a negative time
            // runs none; text the invariant culture can't parse, such as 1,5, gets the help text.
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
                Engine.Frame();
        }
        else
            return "Commands: click NAME, wait SECONDS, quit";
        return Screen();
    }

    /// <summary>Each active UI object's name, with its text or value.</summary>
    public static string Screen() =>
        "[" + SceneManager.GetActiveScene().name + "]" + string.Concat(Object.FindObjectsOfType<RectTransform>().Select(rt => "\n  " + rt.name +
            (rt.GetComponent<Text>() is Text t ? ": " + t.text : rt.GetComponent<Slider>() is Slider s ? ": " + s.value.ToString("0.00", CultureInfo.InvariantCulture) : "")));

    /// <summary>
    /// The parent is set first so x and y are local to it, with null leaving the object at the
    /// root; the active flag comes last, so an inactive object is still placed.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The RectTransform is what Screen looks for, so objects made here are listed and those from
    /// Make alone are not.
    /// </summary>
    static GameObject UI(string name, GameObject parent, bool active = true)
    {
        GameObject go = Make(name, parent, 0, 0, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    static Button Btn(string name, GameObject parent) => UI(name, parent).AddComponent<Button>();

    static Text Txt(string name, GameObject parent, string text = "")
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// For a box, width and height are its size; for a circle, width is the diameter and height is
    /// unused, so the coins' 0.5 gives radius 0.25; any other collider only gets isTrigger.
    /// </summary>
    static T Box<T>(GameObject go, float width, float height, bool trigger = false) where T : Collider2D, new()
    {
        T c = go.AddComponent<T>();
        c.isTrigger = trigger;
        if (c is BoxCollider2D box)
            box.size = new Vector2(width, height);
        else if (c is CircleCollider2D circle)
            circle.radius = width / 2;
        return c;
    }

    /// <summary>
    /// Each scene builds its own AudioManager with one Sound per SoundType name, set through
    /// reflection into the private sound field; names ending in BGM, the three music tracks, loop.
    /// </summary>
    static void Audio()
    {
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        string[] names = Enum.GetNames<SoundType>();
        typeof(AudioManager).GetField("sound", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(audio,
            names.Select(n => new Sound { clipName = n, clip = new AudioClip(n), loop = n.EndsWith("BGM") }).ToArray());
        // Each Music_ field gets its own sound's name; a SoundType with no public field of that
        // name makes GetField give null and SetValue throw.
        foreach (string n in names)
            typeof(AudioManager).GetField("Music_" + n).SetValue(audio, n);
    }

    static void MainMenu()
    {
        // GameManager and GPSManager are built only in this scene; Level builds neither, though
        // level code calls GameManager.Instance.
        Make("GameManager").AddComponent<GameManager>();
        Make("GPSManager").AddComponent<GPSManager>();
        Audio();
        MainMenuUIManager ui = Make("MainMenuUIManager").AddComponent<MainMenuUIManager>();
        GameObject canvas = UI("Canvas", null);
        // Every panel but GO_MainMenu starts inactive, so the main menu is the first screen.
        ui.GO_GPSScreenBlock = UI("GO_GPSScreenBlock", canvas, false);
        ui.GO_GPSLoading = UI("GO_GPSLoading", canvas, false);

        ui.GO_MainMenu = UI("GO_MainMenu", canvas);
        ui.Btn_Question_MainMenu = Btn("Btn_Question_MainMenu", ui.GO_MainMenu);
        ui.Btn_Leaderboard_MainMenu = Btn("Btn_Leaderboard_MainMenu", ui.GO_MainMenu);
        ui.Btn_ToLevelSelection_FromMainMenu = Btn("Btn_ToLevelSelection_FromMainMenu", ui.GO_MainMenu);

        ui.GO_QuestionMenu = UI("GO_QuestionMenu", canvas, false);
        ui.Btn_ToMainMenu_FromQuestionMenu = Btn("Btn_ToMainMenu_FromQuestionMenu", ui.GO_QuestionMenu);

        ui.GO_LevelSelection = UI("GO_LevelSelection", canvas, false);
        ui.Btn_Back_FromLevelSelection = Btn("Btn_Back_FromLevelSelection", ui.GO_LevelSelection);
        ui.ListOfLevelSelect = new List<LevelSelect>();
        // Three level buttons whose sceneName matches the names AddScenes registers; their star
        // objects start hidden, for LevelSelect.ToggleStar to show one.
        for (int i = 1; i <= 3; i++)
        {
            LevelSelect level = Btn("Btn_Level" + i, ui.GO_LevelSelection).gameObject.AddComponent<LevelSelect>();
            level.sceneName = "Level" + i;
            level.GO_Star1 = UI("Level" + i + "_Star1", level.gameObject, false);
            level.GO_Star2 = UI("Level" + i + "_Star2", level.gameObject, false);
            level.GO_Star3 = UI("Level" + i + "_Star3", level.gameObject, false);
            ui.ListOfLevelSelect.Add(level);
        }

        ui.GO_CharacterSelection = UI("GO_CharacterSelection", canvas, false);
        ui.Btn_Back_FromCharacterSelection = Btn("Btn_Back_FromCharacterSelection", ui.GO_CharacterSelection);
        // One button per hero, named after the enum value, such as Btn_BOY.
        foreach (HeroType hero in Enum.GetValues<HeroType>())
            Btn("Btn_" + hero, ui.GO_CharacterSelection).gameObject.AddComponent<CharacterSelect>().heroType = hero;

        ui.GO_LevelTranslator = UI("GO_LevelTranslator", canvas, false);
        ui.IMG_LevelTranslator = ui.GO_LevelTranslator.AddComponent<Image>();
        ui.TXT_Debug = Txt("TXT_Debug", canvas);

        // Buttons whose clicks the scene file hands to the managers' public methods.
        Btn("Btn_SignOut", canvas).onClick.AddListener(() => GPSManager.Instance.SignOut());
        Btn("Btn_ConnectToGoogleServices", canvas).onClick.AddListener(() => GPSManager.Instance.ConnectToGoogleServices());
        Btn("Btn_DeleteOfflineSaveData", canvas).onClick.AddListener(() => GameManager.Instance.DeleteOfflineSaveData());
    }

    /// <summary>The three levels share one layout: a row of coins, an enemy, the flag and the goal.</summary>
    static void Level()
    {
        // Each level scene builds its own AudioManager again.
        Audio();
        GameplayUIManager ui = Make("GameplayUIManager").AddComponent<GameplayUIManager>();
        GameObject canvas = UI("Canvas", null);
        // GO_StartMenu and its tap-to-play button start active; the pause, game-over, end-goal and
        // level-complete menus below start hidden.
        ui.GO_StartMenu = UI("GO_StartMenu", canvas);
        ui.GO_TapToPlay = UI("GO_TapToPlay", ui.GO_StartMenu);
        ui.BTN_TapToPlay = Btn("BTN_TapToPlay", ui.GO_TapToPlay);
        ui.TXT_Coin = Txt("TXT_Coin", canvas, "0");
        ui.BTN_Pause = Btn("BTN_Pause", canvas);
        ui.slider = UI("Slider_Progress", canvas).AddComponent<Slider>();
        // UI_Jump's player_cs is left unset here.
        Btn("BTN_Jump", canvas).gameObject.AddComponent<UI_Jump>();

        ui.GO_PauseMenu = UI("GO_PauseMenu", canvas, false);
        ui.BTN_RESUME_PAUSE = Btn("BTN_RESUME_PAUSE", ui.GO_PauseMenu);
        ui.BTN_RESTART_PAUSE = Btn("BTN_RESTART_PAUSE", ui.GO_PauseMenu);
        ui.BTN_MAINMENU_PAUSE = Btn("BTN_MAINMENU_PAUSE", ui.GO_PauseMenu);

        ui.GO_GameOverMenu = UI("GO_GameOverMenu", canvas, false);
        ui.BTN_RESTART_GAMEOVER = Btn("BTN_RESTART_GAMEOVER", ui.GO_GameOverMenu);
        ui.BTN_MAINMENU_GAMEOVER = Btn("BTN_MAINMENU_GAMEOVER", ui.GO_GameOverMenu);
        ui.Animator_GameOverMenu = ui.GO_GameOverMenu.AddComponent<Animator>();

        ui.GO_EndGoalMessage = UI("GO_EndGoalMessage", canvas, false);
        ui.TXT_EndGoalMessage = Txt("TXT_EndGoalMessage", ui.GO_EndGoalMessage);

        GameObject menu = ui.GO_LevelCompletedMenu = UI("GO_LevelCompletedMenu", canvas, false);
        ui.BTN_RESTART_LEVELCOMPLETE = Btn("BTN_RESTART_LEVELCOMPLETE", menu);
        ui.BTN_MAINMENU_LEVELCOMPLETE = Btn("BTN_MAINMENU_LEVELCOMPLETE", menu);
        ui.BTN_NEXTLEVEL_LEVELCOMPLETE = Btn("BTN_NEXTLEVEL_LEVELCOMPLETE", menu);
        ui.Animator_LevelCompleterMenu = menu.AddComponent<Animator>();
        ui.MAIN_LC_STAR1 = UI("MAIN_LC_STAR1", menu, false);
        ui.MAIN_LC_STAR2 = UI("MAIN_LC_STAR2", menu, false);
        ui.MAIN_LC_STAR3 = UI("MAIN_LC_STAR3", menu, false);
        ui.TXT_Score_White = Txt("TXT_Score_White", menu);
        ui.TXT_Score_Black = Txt("TXT_Score_Black", menu);
        ui.TXT_Quest1 = Txt("TXT_Quest1", menu);
        ui.TXT_Quest2 = Txt("TXT_Quest2", menu);
        ui.TXT_Quest3 = Txt("TXT_Quest3", menu);

        ui.GO_LevelTranslator = UI("GO_LevelTranslator", canvas, false);
        ui.IMG_LevelTranslator = ui.GO_LevelTranslator.AddComponent<Image>();
        // PlayerSpawn stands at (0, 1), above the ground's top at y 0.
        ui.T_PlayerSpawn = Make("PlayerSpawn", null, 0, 1).transform;

        // The camera starts at y 2; CameraFollow changes only its x.
        Make("Main Camera", null, 0, 2).AddComponent<CameraFollow>();
        GameObject ground = Make("Ground", null, 50, -0.5f);
        ground.layer = GroundLayer;
        // Centred at x 50, y -0.5 and 120 by 1, the ground runs from x -10 to 110 with its top at
        // y 0.
        Box<BoxCollider2D>(ground, 120, 1);

        ObjectPoolingManager pool = Make("ObjectPoolingManager").AddComponent<ObjectPoolingManager>();
        pool.ListOfHero = new List<GameObject>();
        // Heroes are added in HeroType order, so ListOfHero[(int)HeroType.BOY] is Hero_BOY; each
        // starts inactive under the pool.
        foreach (HeroType hero in Enum.GetValues<HeroType>())
        {
            GameObject go = Make("Hero_" + hero, pool.gameObject, 0, 0, false);
            go.tag = "Player";
            Box<BoxCollider2D>(go, 0.8f, 1);
            go.AddComponent<Rigidbody2D>();
            PlayerController player = go.AddComponent<PlayerController>();
            player.moveSpeed = 6;
            player.jumpForce = 450;
            player.LayerGround = 1 << GroundLayer;
            // The ground check sits at the hero's bottom edge: the box is 1 high, so -0.5 from the
            // centre.
            player.T_CheckGround = Make("GroundCheck", go, 0, -0.5f).transform;
            pool.ListOfHero.Add(go);
        }
        // Drop_Coin is the only particle, at index 0 for ParticleType.Coin.
        GameObject drop = Make("Drop_Coin", pool.gameObject, 0, 0, false);
        drop.AddComponent<SpriteRenderer>();
        drop.AddComponent<CollectableStuff>();
        pool.ListOfParticle = new List<GameObject> { drop };

        // Low coins, so that a jump passes over some of them.
        for (int i = 0; i < 60; i++)
        {
            // Coins run from x 3 to 32.5 in steps of 0.5; at y 0.25 with radius 0.25 each spans y
            // 0 to 0.5, resting on the ground.
            GameObject coin = Make("Coin", null, 3 + i * 0.5f, 0.25f);
            coin.AddComponent<SpriteRenderer>();
            Box<CircleCollider2D>(coin, 0.5f, 0.5f, true);
            coin.AddComponent<CollectableStuff>();
        }

        GameObject zone = Make("EnemyEncounter", null, 38, 2);
        // The encounter trigger at x 38 is 10 high, from y -3 to 7, so the hero crosses it whether
        // running or jumping.
        Box<BoxCollider2D>(zone, 1, 10, true);
        GameObject enemy = Make("Enemy", null, 48, 0.4f);
        enemy.tag = "Enemy";
        enemy.AddComponent<Rigidbody2D>();
        Box<BoxCollider2D>(enemy, 0.8f, 0.8f);
        // The second box is a 0.5 by 0.2 trigger 0.5 above the centre, spanning local y 0.4 to
        // 0.6, just over the solid box's top edge at 0.4.
        Box<BoxCollider2D>(enemy, 0.5f, 0.2f, true).offset = new Vector2(0, 0.5f);
        EnemyController enemy_cs = enemy.AddComponent<EnemyController>();
        enemy_cs.moveSpeed = 2;
        // The enemy starts at x 48, ten units past the encounter trigger.
        enemy_cs.enemyMoveType = EnemyMoveType.ONE_WAY_LEFT;
        enemy_cs.LayerGround = 1 << GroundLayer;
        // -0.4 is the bottom edge of the 0.8 box.
        enemy_cs.T_CheckGround = Make("GroundCheck", enemy, 0, -0.4f).transform;
        // The list is empty, as the move type is ONE_WAY_LEFT rather than WAY_POINT.
        enemy_cs.T_WayPoints = new List<Transform>();
        zone.AddComponent<EnemyEncounter>().ListOfEnemy = new List<EnemyController> { enemy_cs };

        GameObject flag = Make("Flag", null, 60, 2);
        Box<BoxCollider2D>(flag, 1, 10, true);
        Flag flag_cs = flag.AddComponent<Flag>();
        // FlagCloth sits at local y -1 and FlagTop at 2, world y 1 and 4.
        flag_cs.T_Flag = Make("FlagCloth", flag, 0, -1).transform;
        flag_cs.T_EndPoint = Make("FlagTop", flag, 0, 2).transform;

        GameObject goal = Make("Goal", null, 70, 1);
        Box<BoxCollider2D>(goal, 1, 10, true);
        // The reward starts disabled until PlayerController enables it on contact; its x, 70, is
        // also the goal in the progress slider's ratio.
        goal.AddComponent<EndGoalReward>().enabled = false;
    }
}
