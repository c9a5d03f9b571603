using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine is one static world: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as a player would, each test in a clean world with its own data folder.
/// </summary>
public abstract class Play
{
    protected const string Account = "tester";
    // Seconds into the run at which a jump lands on the enemy.
    protected const float StompAt = 6.25f;
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    protected string LocalFile => Path.Combine(dataPath, "SaveData.json");
    protected string CloudFile => Path.Combine(dataPath, "playgames", Account, "saves", "SaveData.json");

    /// <summary>Starts the game at the main menu, signed in when an account is given.</summary>
    protected string Start(string account = null)
    {
        Engine.Quit();
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("PLAY_GAMES_ACCOUNT", account);
        Program.AddScenes();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        return Program.Screen();
    }

    /// <summary>Runs the commands; gives the screen after the last.</summary>
    protected static string Do(params string[] commands) => commands.Aggregate("", (screen, command) => Program.Run(command));

    protected static string Wait(float seconds) => Program.Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));

    protected static string ToLevel(string level = "Level1", string hero = "BOY") =>
        Do("click Btn_ToLevelSelection_FromMainMenu", "click Btn_" + level, "click Btn_" + hero, "wait 2.2");

    /// <summary>Taps to play, jumps at the given seconds into the run, then stomps the enemy.</summary>
    protected static void RunAndStomp(params float[] jumps)
    {
        Do("click BTN_TapToPlay");
        float now = 0.02f;
        foreach (float at in jumps.Append(StompAt))
        {
            Wait(at - now);
            Do("click BTN_Jump");
            now = at + 0.02f;
        }
    }

    protected static bool Shows(string screen, string line) => screen.Split('\n').Select(l => l.Trim()).Contains(line);

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static PlayerController Hero => Find<PlayerController>();

    protected static void WriteSave(string path, int stars, int day)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonUtility.ToJson(new SaveData { List_HighScore = new() { stars * 10 }, List_Star = new() { stars }, date = new DateTime(2026, 1, day) }));
    }

    protected static SaveData ReadSave(string path) => JsonUtility.FromJson<SaveData>(File.ReadAllText(path));

    /// <summary>What the game writes to standard output (the speaker, the leaderboard) while it acts.</summary>
    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
