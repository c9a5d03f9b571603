/*
 * Checks the game's rules by driving it through the Play helpers. Each test first resets the
 * world, through Start or Engine.Quit, then sets up state by writing save files, calling
 * GameManager directly or building objects by hand. It then advances frames and asserts on the
 * save data, the screen text, the printed output or object positions. Save files are written
 * before Start so that loading can find them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the game rests on.</summary>
public class RuleTests : Play
{
    [Theory]
    [InlineData(0, 0, 0)] // no save anywhere: three zero slots
    [InlineData(1, 0, 1)] // an empty cloud save falls back to the local one
    [InlineData(1, 2, 2)] // both: the newer cloud save wins
    [InlineData(3, 2, 3)] // both: the newer local save wins
    public void LoadData_TakesTheNewerSave_PaddedToThreeSlots(int local, int cloud, int stars)
    {
        // Each save's day equals its star count, so the file with more stars is also the newer
        // one, e.g. local 3 on day 3 beats cloud 2 on day 2.
        if (local > 0)
            WriteSave(LocalFile, local, local);
        if (cloud > 0)
            WriteSave(CloudFile, cloud, cloud);
        Start(Account);

        Assert.Equal(new[] { stars, 0, 0 }, GameManager.Instance.mySaveData.List_Star);
        Assert.Equal(new[] { stars * 10, 0, 0 }, GameManager.Instance.mySaveData.List_HighScore);
    }

    [Theory]
    [InlineData(29, "MAIN_LC_STAR1")]
    [InlineData(30, "MAIN_LC_STAR2")]
    [InlineData(48, "MAIN_LC_STAR3")]
    public void Stars_AtTheFiftyAndEightyPercentGoals_OfSixtyCoins(int coins, string star)
    {
        // The goals are 50% and 80% of sixty coins, 30 and 48, so 29 falls just short of the
        // second star.
        Start();
        ToLevel();
        GameManager.Instance.IncreaseCoin(coins);
        GameManager.Instance.WinLevel();

        Assert.Equal(star, Program.Screen().Split('\n').Select(l => l.Trim()).Single(l => l.StartsWith("MAIN_LC_STAR")));
    }

    [Fact]
    public void Bests_OnlyRise_AndAreKeptPerLevel()
    {
        Start();
        ToLevel("Level2");
        GameManager.Instance.IncreaseCoin(48);
        GameManager.Instance.WinLevel();
        // The replay earns 20 coins, below the best of 48, so slot 1 keeps 48 and 3 stars while
        // the other levels stay 0.
        Do("click BTN_RESTART_LEVELCOMPLETE", "wait 2.2");
        GameManager.Instance.IncreaseCoin(20);
        GameManager.Instance.WinLevel();

        SaveData save = ReadSave(LocalFile);
        Assert.Equal(new[] { 0, 48, 0 }, save.List_HighScore);
        Assert.Equal(new[] { 0, 3, 0 }, save.List_Star);
    }

    [Fact]
    public void Scores_PostToEachLevelsOwnLeaderboard_AndNoneForOtherScenes()
    {
        // The post for MainMenu (11) must not show up in the leaderboard printout.
        Start(Account);
        foreach ((string scene, int score) in new[] { ("Level1", 5), ("Level2", 7), ("Level3", 9), ("MainMenu", 11) })
            GPSManager.Instance.PostNewHighscoreToLeaderboard(scene, score);

        Assert.Equal("Leaderboards of tester:\n  LEADERBOARD_ID_LEVEL_1: 5\n  LEADERBOARD_ID_LEVEL_2: 7\n  LEADERBOARD_ID_LEVEL_3: 9\n",
            Printed(() => Do("click Btn_Leaderboard_MainMenu")));
    }

    [Fact]
    public void WaypointPatrol_TurnsAtEachEnd()
    {
        Engine.Quit();
        GameObject go = new GameObject("Enemy");
        EnemyController enemy = go.AddComponent<EnemyController>();
        enemy.enemyMoveType = EnemyMoveType.WAY_POINT;
        enemy.T_WayPoints = new List<Transform> { new GameObject("A").transform, new GameObject("B").transform };
        enemy.T_WayPoints[1].position = new Vector3(4, 0, 0);
        enemy.T_CheckGround = go.transform;
        Engine.Frame();
        go.SetActive(true);
        enemy.StartEnemy();

        List<float> turns = new List<float>();
        // Facing is read before each frame and compared after it, so a sign change of the x scale
        // marks a turn at the current x.
        for (float facing = go.transform.localScale.x, i = 0; i < 150; i++, facing = go.transform.localScale.x)
        {
            Engine.Frame();
            if (go.transform.localScale.x != facing)
                turns.Add(go.transform.position.x);
        }
        Assert.Equal(new[] { 4f, 0f, 4f }, turns.Select(x => (float)System.Math.Round(x)));
    }

    /// <summary>
    /// The target is the start height plus 1.4, so 2 rises to 3.4 and 5 would rise to 6.4 but is
    /// capped at 5.5.
    /// </summary>
    [Theory]
    [InlineData(2f, 3.4f)] // stops at its target
    [InlineData(5f, 5.5f)] // stops at its cap, below its target of 6.4
    public void Reward_RisesToItsTarget_ButNoHigherThanItsCap(float from, float top)
    {
        Engine.Quit();
        EndGoalReward reward = new GameObject("Goal").AddComponent<EndGoalReward>();
        reward.transform.position = new Vector3(0, from, 0);
        for (int i = 0; i < 60; i++)
            Engine.Frame();

        Assert.InRange(reward.transform.position.y, top, top + 0.06f);
    }
}
