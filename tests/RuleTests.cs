/*
 * Checks single rules, often by calling game methods directly instead of commands: task states
 * from gateState, the stage ending once, paddle limits, pool reuse and errors, ad pacing, the
 * cover, the daily reset and ToolUtils storage helpers. Tests that load the scene read the log
 * from Play.mark to see only one step's lines. The last two tests only touch static fields and
 * PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using VelviBex.UI;
using Xunit;
using State = VelviBex.UI.MenuGlobal.GainRewardState;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void TaskStates_LevelGoalsUnlockStrictlyAboveTheTarget_SignInOncePerDay()
    {
        Play.start(maxLevel: 3);
        // Shows the panel directly so gateState can be called. Its first argument is 0 for level
        // goals and 1 for sign-in days.
        var panel = PanelManger.Instance.Show<TaskPanel>("TaskPanel");

        // With maxLevel 3, target 3 is locked and target 2 is claimable: the level must be
        // strictly above the target.
        Assert.Equal(State.GRS_UnGain, panel.gateState(0, new TaskItemData { targetValue = 3 }));
        Assert.Equal(State.GRS_AbleGain, panel.gateState(0, new TaskItemData { targetValue = 2 }));
        Assert.True(Model_TaskBtn.instance.checkNotice());
        G.taskNum = 2;
        // With taskNum at 2, the goal of 2 counts as claimed, and the task button's notice goes
        // off.
        Assert.Equal(State.GRS_Finish, panel.gateState(0, new TaskItemData { targetValue = 2 }));
        Assert.False(Model_TaskBtn.instance.checkNotice());

        G.signDay = 1;
        // signDay 1 marks day 1 claimed and day 2 claimable; signFinish locks day 2 for the rest
        // of the day.
        Assert.Equal(State.GRS_Finish, panel.gateState(1, new TaskItemData { targetValue = 1 }));
        Assert.Equal(State.GRS_AbleGain, panel.gateState(1, new TaskItemData { targetValue = 2 }));
        G.signFinish = true;
        Assert.Equal(State.GRS_UnGain, panel.gateState(1, new TaskItemData { targetValue = 2 }));
    }

    [Fact]
    public void Targets_CountOnce_AndAStageEndsOnce()
    {
        Play.start();
        // Two hits leave two of the four targets, and every person's collider is disabled.
        Play.run("click start", "hit colliderPeople", "hit colliderPeople");

        Assert.Equal(2, Game.instance.getRemainColliderEle());
        Assert.All(Play.all("colliderPeople"), p => Assert.False(p.GetComponent<Collider2D>().enabled));
        int from = Play.mark;
        // A loss and a paddle landing both follow the last hits. Splitting on the marker and
        // skipping the first part counts its occurrences: one marker gives two parts, so a single
        // stage end. The loss came first, so again shows.
        Play.run("hit colliderGold", "hit colliderGold", "hit recoverLine", "hit board", "wait 0.3");
        Assert.Single(Play.log(from).Split("gameOver===").Skip(1));
        Assert.True(Play.find("again").activeInHierarchy);
        Assert.Null(Play.find("next"));
    }

    [Fact]
    public void PastTheLastStage_TipAndBackToTheMenu()
    {
        Play.start();
        Play.run("click start");
        // At level 5, next has no stage to load: the level stays 5, a tip shows and the menu
        // returns.
        G.player.level = 5;
        Play.win();
        Play.run("click next", "wait 0.3");

        Assert.Equal(5, G.player.level);
        Assert.Equal("关卡开发中。。。", Play.text("text"));
        Assert.True(Play.find("start").activeInHierarchy);
    }

    [Fact]
    public void Paddle_StaysWithinBounds_MovesOnlyAfterATouchBegan_IgnoresTwoFingers_AndPauses()
    {
        Play.start();
        // A move without a began touch leaves the board at x 0.
        Play.run("click start", "touch moved 828 960");
        var board = Play.find("board").transform;
        Assert.Equal(0, board.localPosition.x);

        // Moving to x 0 is 540 pixels left, -2.8125 units at 192 pixels per unit, held at the
        // bound of -2.
        Play.run("touch began 540 960", "touch moved 0 960");
        Assert.Equal(-2, board.localPosition.x);
        var finger = new Touch { phase = TouchPhase.Moved, position = new UnityEngine.Vector2(828, 960) };
        // Two fingers at once, and any move while gameIsPause is set, leave the board where it is.
        StandInPlayer.SetTouches(finger, finger);
        StandInPlayer.RunFrame();
        Assert.Equal(-2, board.localPosition.x);
        Game.instance.gameIsPause = true;
        Play.run("touch moved 828 960");
        Assert.Equal(-2, board.localPosition.x);
    }

    [Fact]
    public void Pool_ReusesAHitTargetWithItsColliderBack_AndLogsWhatItCannotHandle()
    {
        Play.start();
        Play.run("click start");
        var gold = Play.find("colliderGold");
        Play.run("hit colliderGold", "hit recoverLine", "wait 0.3", "click again");

        // Again brings back the very same gold object, with its collider enabled again.
        Assert.Contains(gold, Play.all("colliderGold"));
        Assert.True(gold.GetComponent<Collider2D>().enabled);
        int from = Play.mark;
        // Spawning an unknown name returns null, and Remove(null) logs without throwing; both
        // write Error lines.
        Assert.Null(Pool.Spawn("nothing"));
        Pool.Remove(null);
        Assert.Contains("Error: PoolController: no prefab nothing", Play.log(from));
        Assert.Contains("Error: 需要放入缓冲池中的gameobject是空对象", Play.log(from));
    }

    [Fact]
    public void Ads_NoFillWhileLoading_AndNoFullScreenVideoSoonAfterARewardedOne()
    {
        Play.start();
        int fail = 0;
        // The first rewarded call starts a load. A second call a frame later fails at once, calls
        // its failure callback and logs a no-fill result.
        SDKManager.Instance.ShowRewardVideoAds(null, "p", "t", null);
        StandInPlayer.RunFrame();
        int from = Play.mark;
        SDKManager.Instance.ShowRewardVideoAds(null, "p", "t", () => fail++);
        Assert.Equal(1, fail);
        Assert.Contains("\"result\":\"没填充\"", Play.log(from));

        // Right after a rewarded request, a full-screen call fails at once. With true as the last
        // argument the first call does not fail, while a second one a frame later fails with a
        // no-fill line.
        Assert.False(SDKManager.Instance.canShowFullVideoAds);
        SDKManager.Instance.ShowFullVideoAds(null, "p", "t", () => fail++);
        Assert.Equal(2, fail);
        SDKManager.Instance.ShowFullVideoAds(null, "p", "t", null, true);
        StandInPlayer.RunFrame();
        from = Play.mark;
        SDKManager.Instance.ShowFullVideoAds(null, "p", "t", () => fail++, true);
        Assert.Equal(3, fail);
        Assert.Contains("ohayoo_game_full_show_end {\"ad_type\":\"全屏视频广告\",\"rit_id\":\"<ANDROID_FULL_AD_ID>\",\"ad_position\":\"p\",\"ad_position_type\":\"t\",\"result\":\"没填充\"}", Play.log(from));
    }

    [Fact]
    public void Cover_StaysWhileAPanelIsOpen_AndLiftsWithTheLast()
    {
        Play.start();
        // With both panels opened and one closed, the cover stays up and the task panel stays
        // open.
        Play.run("click skin", "wait 0.3", "click task", "wait 0.3", "click close", "wait 0.5");
        var cover = Play.find("cover");

        Assert.NotNull(cover);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<TaskPanel>());
        // Closing the last panel fades the cover out; by 0.6 s it is inactive.
        Play.run("click close", "wait 0.6");
        Assert.False(cover.activeSelf);

        // A panel shown while the cover still fades out keeps it.
        Play.run("click skin", "wait 0.3", "click close", "click skin", "wait 0.6");
        // Reopening a panel during the fade brings the cover back at alpha 1.
        Assert.True(cover.activeSelf);
        Assert.Equal(1, cover.GetComponent<UnityEngine.UI.Image>().color.a, 3);
    }

    [Fact]
    public void DailyReset_ReopensTheSignInOnANewDayOnly()
    {
        // With today's date stored, loadData keeps signFinish. A date one day back clears it and
        // stores today's date.
        G.lastDateStr = DateTime.Now.ToString("yyyyMMdd");
        G.signFinish = true;
        G.loadData();
        Assert.True(G.signFinish);

        G.lastDateStr = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
        G.loadData();
        Assert.False(G.signFinish);
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), G.lastDateStr);
    }

    [Fact]
    public void ToolUtils_EmptyAndClearedArrays_SmallNumbers()
    {
        // Calling with no values returns false and leaves the stored array as it was.
        ToolUtils.SetStringArray("a", "x");
        Assert.False(ToolUtils.SetStringArray("a"));
        Assert.Equal(new[] { "x" }, ToolUtils.GetStringArray("a"));
        ToolUtils.ClearArray("a");
        // A cleared key reads back as one empty string but as no ints. The int default 7 with
        // length 2 fills two slots, and a key never written yields an empty array.
        Assert.Equal(new[] { "" }, ToolUtils.GetStringArray("a"));
        Assert.Empty(ToolUtils.GetIntArray("a"));
        Assert.Equal(new[] { 7, 7 }, ToolUtils.GetIntArray("a", 7, 2));
        Assert.Empty(ToolUtils.GetIntArray("never written"));

        // 999 is shown as is; 1234 becomes 1.23k, with two decimals.
        Assert.Equal("999", ToolUtils.formatBigIntger(999));
        Assert.Equal("1.23k", ToolUtils.formatBigIntger(1234));
    }
}
