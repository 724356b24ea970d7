/*
 * Each test resets and loads the game with Play.start, drives it with the host's click, touch, hit
 * and wait commands, and then checks scene objects, static game fields and the console log Play
 * captured. The tests share one scene and static state, and the assembly disables parallel runs,
 * so they run one at a time. Wait lengths are picked to land either during an animation or after
 * it ends, so many asserts depend on those timings.
 */
using System.Linq;
using UnityEngine;
using VelviBex.UI;
using Xunit;

/// <summary>One test for each player job, typed as the host's commands.</summary>
public class PlayerJobTests
{
    [Fact]
    public void Launch_ShowsSavedGold_InitsTheSdk_LoadsAds_FitsTheScreen()
    {
        // A wait of 0 lets gold be set before the menu reads it, and height 2340 gives a screen
        // taller than 16:9. maxLevel 2 makes the first level goal claimable, so the task notice
        // shows.
        Play.start(0, 2340, 2);
        MenuGlobal.gold = 7;
        Play.run("wait 1");
        string log = Play.log();

        Assert.Equal("7", Play.text("goldNum"));
        // Comparing IndexOf values checks the order of the two log lines.
        Assert.True(log.IndexOf("splash") < log.IndexOf("LightGameSDK: init"));
        Assert.True(log.IndexOf("ohayoo_game_init") < log.IndexOf("ohayoo_game_login"));
        Assert.Contains("LightGameSdk init success", log);
        Assert.Contains("ohayoo_game_send {\"ad_type\":\"奖励视频广告\"", log);
        Assert.Contains("ohayoo_game_full_send", log);
        // Traced: 5 * 2340 / 1080 * 0.5625 = 6.09375. The size scales with the screen's
        // height-to-width ratio relative to 16:9 (0.5625 is 9/16), and with 1920 it is exactly 5.
        Assert.Equal(5 * 2340f / 1080 * 0.5625f, Camera.main.orthographicSize, 3);
        // The top wall is placed at the camera size, the half height of the view.
        Assert.Equal(5 * 2340f / 1080 * 0.5625f, Play.find("topColliderBoard").transform.localPosition.y, 3);
        Assert.InRange(Play.find("bird").transform.localPosition.x, -3f, 2.5f);
        Assert.False(G.signFinish);
        Assert.True(Play.find("notice").activeSelf);
    }

    [Fact]
    public void Start_PlaysMusic_PlacesStageOne_LaunchesTheBall()
    {
        Play.start();
        Play.run("click start");

        Assert.True(Object.FindObjectOfType<AudioSource>().isPlaying);
        Assert.Equal("bg", Object.FindObjectOfType<AudioSource>().clip.name);
        // Stage one has four targets, listed here by their x in child order.
        Assert.Equal(new[] { -1.5f, 1.5f, -1, 1 }, Play.find("containerLayer").GetComponentsInChildren<Model_ColliderElePart>().Select(p => p.transform.localPosition.x));
        Assert.Equal("第1关", Play.text("stageNum"));
        Assert.Equal(254 / 255f, Camera.main.backgroundColor.r, 3);
        // Positive y velocity means start launched the ball upward.
        Assert.True(Game.instance.m_Ball.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.True(Play.find("home").activeInHierarchy);
    }

    [Fact]
    public void Paddle_FollowsTheFinger_IdlesWhileHeld_StopsOnRelease()
    {
        Play.start();
        // The finger moves 288 pixels right of centre. At size 5 the view is 10 units over 1920
        // pixels (192 pixels per unit), so the board moves 288 / 192 = 1.5.
        Play.run("click start", "touch began 540 960", "touch moved 828 960");

        Assert.Equal(1.5f, Play.find("board").transform.localPosition.x, 3);
        Assert.Equal(-3.6f, Play.find("board").transform.localPosition.y, 3);
        // Animation "1" plays while the finger is down; after release, track 0 is empty.
        Assert.Equal("1", Play.anim("boardRole"));
        Play.run("touch ended 828 960");
        Assert.Null(Play.anim("boardRole"));
    }

    [Fact]
    public void GoldTarget_DropsACoin_AddsGold_GoesBackToThePool()
    {
        Play.start();
        Play.run("click start", "hit colliderGold");

        // One gold target gives one gold and leaves three of the four targets.
        Assert.Equal(1, G.player.gold);
        Assert.Equal("1", Model_GoldShowMenu.instance.mNumText.text);
        Assert.Equal(3, Game.instance.getRemainColliderEle());
        // Stage one has two gold targets, and the struck one is no longer active.
        Assert.Single(Play.all("colliderGold"));
        var coin = Play.find("gold");
        // At 0.5 s the coin is still falling between y -5 and 0; by 0.8 s it has been deactivated
        // back into the pool.
        Play.run("wait 0.5");
        Assert.InRange(coin.transform.localPosition.y, -5f, 0f);
        Play.run("wait 0.3");
        Assert.False(coin.activeSelf);
    }

    [Fact]
    public void Person_Drops_WalksOffOnItsSide_GoesBackToThePool()
    {
        Play.start();
        // After 1.05 s the person has landed at y -4.5 and its walk object is shown.
        Play.run("click start", "hit colliderPeople", "wait 1.05");
        var person = Play.all("colliderPeople")[0];

        Assert.Equal(-4.5f, person.transform.localPosition.y, 3);
        Assert.True(Play.find("walk").activeSelf);
        Play.run("wait 0.5");
        // After another 0.5 s it has walked to an x between -4 and -1.1; by 1.1 s more it is
        // inactive.
        Assert.InRange(person.transform.localPosition.x, -4f, -1.1f);
        Play.run("wait 0.6");
        Assert.False(person.activeSelf);
    }

    [Fact]
    public void BallOnThePaddle_ThrowsAtTripleSpeed_ThenWinsWhenNoTargetIsLeft()
    {
        Play.start();
        Play.run("click start", "hit board");

        Assert.Equal("2", Play.anim("boardRole"));
        // The paddle skeleton's timeScale of 3 gives the triple-speed throw. After 0.4 s it is
        // back to 1 with idle animation "1".
        Assert.Equal(3, Game.instance.m_ContralBoard.m_RoleAni.skeletonAnimation.timeScale);
        Assert.Contains(Play.anim("ballRole"), Model_Ball.roleJumpAniNameArr);
        Play.run("wait 0.4");
        Assert.Equal("1", Play.anim("boardRole"));
        Assert.Equal(1, Game.instance.m_ContralBoard.m_RoleAni.skeletonAnimation.timeScale);
        // After the last target, the result panel offers next and no again.
        Play.win();
        Assert.True(Play.find("next").activeInHierarchy);
        Assert.Null(Play.find("again"));
    }

    [Fact]
    public void BallLost_StopsTheBall_PausesTheGame_OffersAgain()
    {
        Play.start();
        // Losing the ball through recoverLine, then 0.3 s, leaves the ball stopped and timeScale
        // at 0.
        Play.run("click start", "hit recoverLine", "wait 0.3");

        Assert.Equal(0, Game.instance.m_Ball.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.find("again").activeInHierarchy);
        Assert.Null(Play.find("next"));
    }

    [Fact]
    public void Next_RaisesTheLevel_LoadsTheNextStage()
    {
        Play.start();
        Play.run("click start");
        Play.win();
        Play.run("click next", "wait 0.5");

        // Next raises both the level and the saved maxLevel from 1 to 2. The new claimable level
        // goal turns on the task notice, and stage two loads with five targets.
        Assert.Equal(2, G.player.level);
        Assert.Equal(2, PlayerPrefs.GetInt("game.maxLevel"));
        Assert.True(Model_TaskBtn.instance.m_NewNotice.activeSelf);
        Assert.Equal("第2关", Play.text("stageNum"));
        Assert.Equal(5, Game.instance.getRemainColliderEle());
        // Null means no active ResultPanel is left.
        Assert.Null(Play.find("ResultPanel"));
    }

    [Fact]
    public void Again_LoadsTheSameStageAnew()
    {
        Play.start();
        // One gold target is hit before the ball is lost. Again brings back all four targets, both
        // gold ones and timeScale 1.
        Play.run("click start", "hit colliderGold", "hit recoverLine", "wait 0.3", "click again", "wait 0.5");

        Assert.Equal(4, Game.instance.getRemainColliderEle());
        Assert.Equal(2, Play.all("colliderGold").Length);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("第1关", Play.text("stageNum"));
    }

    [Fact]
    public void HomeAndRefresh_ResetBallAndPaddle_BackToTheMenu()
    {
        Play.start();
        // Refresh puts the board at x 0 and the ball at y -3 and relaunches it, but the gold hit
        // earlier stays gone, so three targets remain.
        Play.run("click start", "hit colliderGold", "touch began 540 960", "touch moved 828 960", "click refresh");

        Assert.Equal(0, Play.find("board").transform.localPosition.x);
        Assert.Equal(-3, Game.instance.m_Ball.transform.localPosition.y);
        Assert.True(Game.instance.m_Ball.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal(3, Game.instance.getRemainColliderEle());
        Assert.Equal("重新开始", Play.text("text"));
        // Home shows start again and removes the in-game button group.
        Play.run("click home");
        Assert.True(Play.find("start").activeInHierarchy);
        Assert.Null(Play.find("GameMenuBtnGroup"));
    }

    [Fact]
    public void TasksPanel_ClaimsALevelGoal_AndTodaysSignIn()
    {
        Play.start(maxLevel: 2);
        Play.run("click task", "wait 0.3");

        Assert.False(Play.find("task").transform.GetChild(0).gameObject.activeSelf);
        // Level goals list in target order, one row per level from 1 to 4; sign-in has seven day
        // rows.
        Assert.Equal(new[] { "通过1关", "通过2关", "通过3关", "通过4关" }, Play.find("levelPage").GetComponentsInChildren<Model_TaskItem>().Select(i => i.mTitleText.text));
        Assert.Equal(7, Play.find("signPage").GetComponentsInChildren<Model_TaskItem>().Length);
        Play.run("click levelGain", "click signGain");
        // Claiming the level goal and the first sign-in gives 30 gold in total and moves taskNum
        // and signDay each to 1.
        Assert.Equal(30, G.player.gold);
        Assert.Equal(1, G.taskNum);
        Assert.Equal(1, G.signDay);
        Assert.True(G.signFinish);
        Assert.Null(Play.find("levelGain"));
        Assert.Null(Play.find("signGain"));
        Assert.True(Play.find("finish").activeSelf);

        // A row once claimable and then not hides its button and keeps its count shown.
        var row = Play.find("signPage").GetComponentsInChildren<Model_TaskItem>()[1];
        row.updateState(MenuGlobal.GainRewardState.GRS_AbleGain);
        row.updateState(MenuGlobal.GainRewardState.GRS_UnGain);
        Assert.False(row.gainBtn.gameObject.activeSelf);
        Assert.True(row.mRewardNumText.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Skins_OpenAndClose()
    {
        Play.start();
        Play.run("click skin", "wait 0.3");
        var panel = Object.FindObjectOfType<SkinPanel>();

        Assert.NotNull(panel);
        // 0.4 s covers the closing slide, after which the panel is deactivated.
        Play.run("click close", "wait 0.4");
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void Prop_PlaysARewardedVideo_OrSaysNoAdIsReady()
    {
        Play.start();
        Play.run("click prop");

        Assert.Equal("观看广告成功", Play.text("text"));
        Play.run("click prop");
        // The second click finds no ad ready; its tip is the second object named text in creation
        // order.
        Assert.Equal("广告还没有准备好", Play.all("text")[1].GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void Panels_SlideInUnderTheCover_IgnoreClicksWhileMoving_SlideOutToThePool()
    {
        Play.start();
        Play.run("click skin");
        var panel = Object.FindObjectOfType<SkinPanel>();

        // Straight after the click, the panel is still sliding in from the left (x between -1080
        // and -1) with the cover up, and a click during the slide is logged as ignored.
        Assert.True(Play.find("cover").activeSelf);
        Assert.InRange(panel.transform.localPosition.x, -1080f, -1f);
        Assert.Contains("ignored", Play.run("click close"));
        Play.run("wait 0.3");
        Assert.Equal(0, panel.transform.localPosition.x, 3);
        // 0.15 s into closing, the panel has moved right of 0. After 0.3 s more it is inactive and
        // the cover is gone, and the next click skin gets the same pooled panel back.
        Play.run("click close", "wait 0.15");
        Assert.True(panel.transform.localPosition.x > 0);
        Play.run("wait 0.3");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Null(Play.find("cover"));
        Play.run("click skin");
        Assert.Same(panel, Object.FindObjectOfType<SkinPanel>());
    }

    [Fact]
    public void Tips_PopIn_Rise_AndFade_WhileTheGameIsPaused()
    {
        Play.start();
        // The tip still animates while gameIsPause is set.
        Game.instance.gameIsPause = true;
        UI_TIP.Show("tip", 0.5f);
        var tip = Play.find("UI_TIP");
        Play.run("wait 0.6");

        // After 0.6 s the tip has reached full scale and alpha; a second later it has risen to y
        // 640 and been deactivated.
        Assert.Equal(1, tip.transform.localScale.x, 3);
        Assert.Equal(1, tip.GetComponent<CanvasGroup>().alpha, 3);
        Play.run("wait 1");
        Assert.False(tip.activeSelf);
        Assert.Equal(640, tip.transform.localPosition.y, 3);
    }
}
