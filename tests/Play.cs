/*
 * Resets the static state the game keeps across scene loads, reloads GameScene and then drives it
 * with text commands through Commands.run. Everything written to the console goes into one shared
 * StringWriter. start must run first in each test: it swaps in a fresh log, so run, log and mark
 * work on offsets into that log alone. run notes the log length before its commands and returns
 * only the text added after, so a test can check one step's output. The finders look up active
 * objects by name and read their Text or Spine animation state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FenvaDex.Union;
using UnityEngine;
using UnityEngine.SceneManagement;
using VelviBex.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads GameScene afresh, as the host does, on a first launch, and drives it with the host's commands.</summary>
static class Play
{
    /// <summary>
    /// Receives all console output once start has redirected Console to it; start replaces it, so
    /// one test's log does not mix with the next.
    /// </summary>
    static StringWriter s_Log = new StringWriter();

    public static void start(float seconds = 0.1f, int height = 1920, int maxLevel = 1)
    {
        Console.SetOut(s_Log = new StringWriter());
        // Advances three frames on whatever scene is loaded before any static is reset.
        for (int i = 0; i < 3; i++) StandInPlayer.RunFrame();
        // A test that loses the ball leaves Time.timeScale at 0, and waits would then stop
        // advancing the game.
        Time.timeScale = 1;
        // Width stays 1080 while height varies; with the default 1920 the camera size works out to
        // 5.
        Screen.SetResolution(1080, height, true);
        PlayerPrefs.SetInt("game.level", 1);
        PlayerPrefs.SetInt("game.maxLevel", maxLevel);
        G.player = new G.Player();
        G.signDay = 0;
        G.taskNum = 0;
        G.lastDateStr = "";
        G.freeAll = false;
        MenuGlobal.gold = 0;
        RewardVideoAd.lastWatchTime = new DateTime(2000, 1, 1);
        // Nulling each singleton's private s_Instance makes the next access build a new instance
        // instead of returning one from an earlier test.
        foreach (var single in new[] { typeof(Singeton<RewardVideoAd>), typeof(Singeton<FullScreenVideoAd>), typeof(Singeton<Demo_SplashAd>) })
        {
            single.GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        ((List<PanelBase>)typeof(PanelManger).GetField("m_PanelIsShown", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        TaskPanel.dictTasksOfLevel = TaskPanel.dictTasksOfSign = null;
        // Empties the SDKManager ad-pacing lists so full-screen ad rules start from nothing.
        SDKManager.watchFullVideoAfterRewardVideo.Clear();
        SDKManager.watchFullVideoInvoke.Clear();
        SDKManager.watchFullVideoStartLevel.Clear();
        AbsPushService.Android_Notification_Click_Callback = null;
        AbsPushService.Android_Push_Message_Arrive_Callback = null;
        GameScene.register();
        SceneManager.LoadScene("GameScene");
        // SceneManager.LoadScene takes effect on the following frame, so one frame runs before any
        // command.
        StandInPlayer.RunFrame();
        // A seconds value of 0 skips this wait, which lets a test change values before the menu
        // first shows them.
        if (seconds > 0) run("wait " + seconds);
    }

    /// <summary>Runs host commands; returns what they logged.</summary>
    public static string run(params string[] commands)
    {
        // Log length before these commands; log(from) then returns only what they wrote.
        int from = s_Log.GetStringBuilder().Length;
        foreach (var c in commands) Commands.run(c);
        return log(from);
    }

    /// <summary>
    /// With the default 0 this is the whole log since the last start.
    /// </summary>
    public static string log(int from = 0) => s_Log.ToString().Substring(from);

    /// <summary>
    /// Current log length; pass it to log later to read only what was written after this point.
    /// </summary>
    public static int mark => s_Log.GetStringBuilder().Length;

    /// <summary>The active objects named name, in the order they were made.</summary>
    public static GameObject[] all(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();

    /// <summary>
    /// Null when no active object has the name, which tests use to check that something is gone;
    /// text and anim then throw.
    /// </summary>
    public static GameObject find(string name) => all(name).FirstOrDefault();

    public static string text(string name) => find(name).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>
    /// Track 0's current entry as a string, or null when the track is empty.
    /// </summary>
    public static string anim(string name) => find(name).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.GetCurrent(0)?.ToString();

    /// <summary>Clears stage 1 and lands the ball on the paddle.</summary>
    public static void win()
    {
        // Repeats until no gold target is active and no person's collider is still enabled.
        while (find("colliderGold") != null || all("colliderPeople").Any(p => p.GetComponent<Collider2D>().enabled))
        {
            run("hit colliderGold", "hit colliderPeople");
        }
        // Landing the ball on the board after the last target ends the stage, and 0.3 s lets the
        // result panel appear.
        run("hit board", "wait 0.3");
    }
}
