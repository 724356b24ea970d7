/*
 * Runs the game's ad calls, analytics, SDK callbacks, UI pop-ups, saved state and scene behaviours
 * through their public members and asserts on what they give back and what they log. Most tests
 * begin with Play.start and move time on with Play.run commands such as "wait 0.1". The success
 * and fail counters, bumped by the callbacks passed to each show, are compared as one tuple, so
 * (1, 2) means one success and two failures so far. Log checks read Play.log(from), with from
 * taken from Play.mark just before the step under test. Several tests set static handler fields on
 * the mediation classes to null or to replacements before a load or show, and each result depends
 * on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using FenvaDex.Union;
using UnityEngine;
using VelviBex;
using VelviBex.UI;
using Xunit;

/// <summary>One test for each caller job, through its public calls in the scene the host builds.</summary>
public class CallerJobTests
{
    [Fact]
    public void FullScreenVideo_WaitsAfterEachVideo_ShowsAndReloads()
    {
        Play.start(0);
        int success = 0, fail = 0;
        SDKManager.Instance.ShowFullVideoAds(() => success++, "pos", "type", () => fail++);
        // The first show after Play.start(0) fails at once, before any frame runs, so only fail
        // moves.
        Assert.Equal((0, 1), (success, fail));

        Play.run("wait 0.1");
        // A show with no ad loaded fails and reloads, with no wait after it.
        Singeton<FullScreenVideoAd>.Instance.ReleaseAdObject();
        SDKManager.Instance.ShowFullVideoAds(() => success++, "pos", "type", () => fail++);
        Play.run("wait 0.1");
        // The failed show, counted as fail 2 by the next assert, still leaves a show allowed.
        Assert.True(SDKManager.Instance.canShowFullVideoAds);
        int from = Play.mark;
        // This show succeeds, giving (1, 2). The log must hold the show-end event with this call's
        // position and type and a success result, and a request event after it.
        SDKManager.Instance.ShowFullVideoAds(() => success++, "pos", "type", () => fail++);
        Play.run("wait 0.1");
        Assert.Equal((1, 2), (success, fail));
        Assert.Contains("ohayoo_game_full_show_end {\"ad_type\":\"全屏视频广告\",\"rit_id\":\"<ANDROID_FULL_AD_ID>\",\"ad_position\":\"pos\",\"ad_position_type\":\"type\",\"result\":\"成功\"}", Play.log(from));
        Assert.Contains("ohayoo_game_full_request", Play.log(from).Substring(Play.log(from).IndexOf("full_show_end")));
        // A successful show blocks the next ordinary show, which fails at once and takes fail to
        // 3.
        Assert.False(SDKManager.Instance.canShowFullVideoAds);

        SDKManager.Instance.ShowFullVideoAds(() => success++, "pos", "type", () => fail++);
        Assert.Equal((1, 3), (success, fail));
        // With the last argument true, the show still goes through during that block, and success
        // reaches 2 after the wait.
        SDKManager.Instance.ShowFullVideoAds(() => success++, "pos", "type", () => fail++, true);
        Play.run("wait 0.1");
        Assert.Equal((2, 3), (success, fail));

        // The first show of a session, after the load and before the cache, still ends.
        Singeton<FullScreenVideoAd>.Instance.ReleaseAdObject();
        AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnVideoComplete_Interaction = null;
        AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction = null;
        Singeton<FullScreenVideoAd>.Instance.LoadFullVideoAds();
        // The cached handler is cleared after LoadFullVideoAds has been called and before any
        // frame runs. With the complete and closed handlers also cleared, the show must still
        // count a success, giving (3, 3).
        AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached = null;
        Play.run("wait 0.1");
        SDKManager.Instance.ShowFullVideoAds(() => success++, "pos", "type", () => fail++, true);
        Play.run("wait 0.1");
        Assert.Equal((3, 3), (success, fail));

        // A debug show closed before the end fails, whatever the last show gave.
        AbsMediationFullScreenVideoAd.MediationFullScreenVideoAd_OnVideoComplete_Interaction = null;
        Singeton<FullScreenVideoAd>.Instance.FunctionDispatch("show_full_screen_ad");
        Play.run("wait 0.1");
        // success stays at 3 from the previous show, and only fail moves, to 4.
        Assert.Equal((3, 4), (success, fail));
    }

    [Fact]
    public void RewardedVideo_FailsWhenSkippedFailedOrUnverified_FreeAllSucceedsAtOnce()
    {
        Play.start(0);
        int success = 0, fail = 0;
        SDKManager.Instance.ShowRewardVideoAds(() => success++, "pos", "type", () => fail++);
        // As with full screen ads, the first show fails before any frame.
        Assert.Equal((0, 1), (success, fail));
        Play.run("wait 0.1");

        // The three handlers are read before any replacement, so each case can forward to the
        // original skip, error or verify handler.
        var verify = AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction;
        var skip = AbsMediationRewardVideoAd.Android_MediationRewardAd_onSkippedVideo_Interaction;
        var error = AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction;
        // Each case takes the verify handler's place. When it is invoked, it calls skip, error or
        // the original verify with false, and the log must then hold the result text paired with
        // that case.
        var cases = new (Action<bool, float, string> instead, string result)[]
        {
            ((v, a, n) => skip(), "跳过"),
            ((v, a, n) => error(), "失败"),
            ((v, a, n) => verify(false, a, n), "失败")
        };
        foreach (var (instead, result) in cases)
        {
            // Each round loads and waits before the handler is swapped in.
            Singeton<RewardVideoAd>.Instance.LoadRewardVideoAds();
            Play.run("wait 0.1");
            AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction = instead;
            int from = Play.mark;
            SDKManager.Instance.ShowRewardVideoAds(() => success++, "pos", "type", () => fail++);
            Play.run("wait 0.1");
            Assert.Equal(0, success);
            Assert.Contains("\"result\":\"" + result + "\"", Play.log(from));
        }
        // 4 is the first failed show plus one for each of the three cases, and success stays 0
        // throughout.
        Assert.Equal(4, fail);

        // The first show of a session, after the load and before the cache, still ends.
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction = null;
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction = null;
        Singeton<RewardVideoAd>.Instance.LoadRewardVideoAds();
        // The cached handler is cleared only after the load call, as in the full screen test, and
        // the show must still succeed, giving (1, 4).
        AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached = null;
        Play.run("wait 0.1");
        SDKManager.Instance.ShowRewardVideoAds(() => success++, "pos", "type", () => fail++);
        Play.run("wait 0.1");
        Assert.Equal((1, 4), (success, fail));
        G.freeAll = true;
        SDKManager.Instance.ShowRewardVideoAds(() => success++, "pos", "type", () => fail++);
        // No frame runs between this show and the check, so with G.freeAll set the success
        // callback fires during the call itself.
        Assert.Equal(2, success);
    }

    [Fact]
    public void NoAds_LastsFromStartNoAds()
    {
        Play.start();
        Assert.False(SDKManager.Instance.noAdsInvalid);
        SDKManager.Instance.StartNoAds();
        Assert.True(SDKManager.Instance.noAdsInvalid);
        // The end time stored under noAds is a string that Convert.ToDateTime can parse, and it
        // must lie more than 298 seconds ahead of now.
        Assert.True((Convert.ToDateTime(PlayerPrefs.GetString("noAds")) - DateTime.Now).TotalSeconds > 298);
    }

    [Fact]
    public void Analytics_WriteEachEventWithItsHeaders()
    {
        // maxLevel: 3 shows up as user_level=3 in each header set below.
        Play.start(maxLevel: 3);
        var events = GameEventVerification.Instance;
        int from = Play.mark;
        // The count 6 becomes wcdzb_repeatTimes=6, and the two details become the JSON body
        // {"a":"x","n":5}. For e2, which passes an empty list and no count, the headers must show
        // repeatTimes 3.
        events.OnEvent("e1", 6, new EventVerificationDetail("a", "x", true), new EventVerificationDetail("n", 5, false));
        events.OnEvent("e2", new List<EventVerificationDetail>());
        // The single-string overload logs the body as {app:v}, and no header set is checked for
        // it.
        events.OnEvent("e3", "v");
        events.OnTutorial("type", "name", 2);
        events.OnBought("skin", "7", false);
        events.FunctionDispatch("custom_event_sending");
        string log = Play.log(from);

        Assert.Contains("OnEventV3 e1 {\"a\":\"x\",\"n\":5} headers={channel=ios,dwcdzb_app_id=0,user_level=3,user_type=0,wcdzb_abtest_version=nil,wcdzb_repeatTimes=6}", log);
        Assert.Contains("OnEventV3 e2 {} headers={channel=ios,dwcdzb_app_id=0,user_level=3,user_type=0,wcdzb_abtest_version=nil,wcdzb_repeatTimes=3}", log);
        Assert.Contains("OnEventV3 e3 {app:v}", log);
        Assert.Contains("OnEventQuest tutorial type name 2 True ", log);
        Assert.Contains("OnEventCheckOut watch ads skin 7 1 True ads ads False 1", log);
        Assert.Equal("androidVersion", SDKManager.abVersion);
        Assert.Equal(".0", SDKManager.GetVersion());
    }

    [Fact]
    public void DebugDispatch_LoadsAndShowsEachAd()
    {
        Play.start();
        var splash = Singeton<Demo_SplashAd>.Instance;
        // The order is show before any load, two loads, a wait, then a show. These five toasts,
        // and no other toast, must appear in the whole log in exactly this order.
        splash.FunctionDispatch("show_splash_ad");
        splash.FunctionDispatch("load_splash_ad");
        splash.FunctionDispatch("load_splash_ad");
        Play.run("wait 0.1");
        splash.FunctionDispatch("show_splash_ad");
        Play.run("wait 0.1");
        Assert.Equal(new[] { "Toast: 请先加载广告", "Toast: 广告正在加载中...", "Toast: OnSplashAdLoad", "Toast: onWillVisible", "Toast: onDidClose" },
            Play.log().Split(Environment.NewLine).Where(l => l.StartsWith("Toast: ")));

        int from = Play.mark;
        Singeton<RewardVideoAd>.Instance.FunctionDispatch("show_reward_ad");
        Singeton<FullScreenVideoAd>.Instance.FunctionDispatch("show_full_screen_ad");
        Play.run("wait 0.1");
        Assert.Contains("show reward video ad REWARD_VIDEO_VERTICAL_AD_ID", Play.log(from));
        Assert.Contains("show full screen video ad <ANDROID_FULL_AD_ID>", Play.log(from));
        // No Play.run follows these two loads, so their log lines must be written during the
        // dispatch calls themselves. The dispatch name picks the id: the _h reward load uses the
        // horizontal id.
        Singeton<RewardVideoAd>.Instance.FunctionDispatch("load_reward_ad_h");
        Singeton<FullScreenVideoAd>.Instance.FunctionDispatch("load_express_full_screen_ad_v");
        Assert.Contains("load reward video ad REWARD_VIDEO_HORIZONTAL_AD_ID", Play.log(from));
        Assert.Contains("load full screen video ad <ANDROID_EXPRESS_AD_ID_V>", Play.log(from));
    }

    [Fact]
    public void SdkCallbacks_LogAndToast()
    {
        Play.start();
        // Play.start alone must already have logged the permission list and the params line, so
        // the whole log is read.
        string log = Play.log();
        Assert.Contains("permissions android.permission.READ_PHONE_STATE, android.permission.WRITE_EXTERNAL_STORAGE", log);
        Assert.Contains("params={lg_param_ssid_key=lg_param_value,lg_param_exra_key=lg_param_value}", log);

        int from = Play.mark;
        AbsPushService.Android_Notification_Click_Callback(new NotifyClickCallbackEntity { title = "t1" });
        AbsPushService.Android_Push_Message_Arrive_Callback(new PushArriveCallbackEntity { title = "t2" });
        var sdk = LightGameSdkHelper.LightGameSDK;
        // The toast must print errno 2 and no app close, and the log must show the 5 from
        // CanPlayTime as minutes left.
        sdk.m_AntiAddictionCallback.onTriggerAntiAddiction(new LGAntiAddictionGlobalResult { Errno = LGAntiAddictionGlobalResult.CODE_ANTI_PRE_REMINDER, CanPlayTime = 5 });
        sdk.m_RealNameSuccess(true, false);
        sdk.m_RealNameFail(3, "m");
        log = Play.log(from);
        Assert.Contains("Toast: LG_Push-onNotificationClick : from = --title = t1", log);
        Assert.Contains("AbsPushService: launch activity", log);
        Assert.Contains("Toast: LG_Push-PushMessageArriveCallback : from = --title = t2", log);
        Assert.Contains("Toast: TriggerAntiAddiction 是否关闭应用：False-- errno : 2", log);
        Assert.Contains("游戏时常还剩5min", log);
        Assert.Contains("isRealNameValid = True--isAdult = False", log);
        Assert.Contains("onFail code : 3--message = m", log);
    }

    [Fact]
    public void DiamondPopUp_AndTipWithAnIcon()
    {
        Play.start();
        UIManger.Instance.ShowDiamod(5, new UnityEngine.Vector2(100, 200));
        var pop = Play.find("diamondText(Clone)");
        // The pop-up may sit up to 30 above the given y of 200. After 1.5 s it must be gone from
        // the scene.
        Assert.InRange(pop.transform.localPosition.y, 200f, 230f);
        Play.run("wait 1.5");
        Assert.Null(Play.find("diamondText(Clone)"));

        var head = new Sprite();
        // Passing a sprite must enable the icon image with that same sprite and place the text at
        // local x 66.
        UI_TIP.Show("hi", head, 0.5f);
        var icon = Play.find("icon").GetComponent<UnityEngine.UI.Image>();
        Assert.True(icon.enabled);
        Assert.Same(head, icon.sprite);
        Assert.Equal(66, Play.find("text").transform.localPosition.x);
    }

    [Fact]
    public void SavedState_KeptInPlayerPrefs()
    {
        Play.start();
        Assert.Equal(2, G.player.proBomb);
        G.player.proBomb = 0;
        G.signDay = 3;
        G.taskNum = 2;
        G.fristEnterGame = false;
        G.newbieGuideStep = 4;
        G.vibrate = false;
        G.openCartoon = false;
        G.player.level = 4;
        // A new instance must read back level 4 and proBomb 0 and report maxLevel 4. The next
        // asserts read PlayerPrefs directly, so each set above is expected to write through at
        // once.
        G.player = new G.Player();
        Assert.Equal((4, 4, 0), (G.player.level, G.player.maxLevel, G.player.proBomb));
        Assert.Equal((3, 2, 4), (PlayerPrefs.GetInt("game.SignDay"), PlayerPrefs.GetInt("game.TaskNum"), G.newbieGuideStep));
        Assert.Equal(1, PlayerPrefs.GetInt("save-id-fristEnterGame"));
        Assert.False(G.fristEnterGame || G.vibrate || G.openCartoon);
        Assert.Equal(4, G.GetLevelPassedTimes(4));
        // GetTimeStamp(false) must equal the seconds from GetTimeStamp() times 1000, within one
        // second.
        Assert.InRange(G.GetTimeStamp(false) - G.GetTimeStamp() * 1000, -1000, 1000);
        string json = null;
        G.LoadJson("stage/stage2", s => json = s);
        // json is read right after the call without a frame, so LoadJson must call back
        // synchronously. The stage2 data must list 5 parts.
        Assert.Equal(5, JsonUtility.FromJson<Stage_Data>(json).partList.Count);
        MenuGlobal.gold = 9;
        Assert.Equal(9, PlayerPrefs.GetInt("MenuGlobal.gold"));
        Assert.Equal("commonMenu/task/rewardGold", MenuGlobal.getRewardIconPath(MenuGlobal.GainRewardType.GRT_Skin1));
        ValueManager.Instance.OpenSignin();

        ValueManager.Instance.debug = true;
        // With debug on, a start click must leave some AudioSource playing and
        // getRemainColliderEle at 0.
        Play.run("click start");
        Assert.True(UnityEngine.Object.FindObjectOfType<AudioSource>().isPlaying);
        Assert.Equal(0, Game.instance.getRemainColliderEle());
    }

    [Fact]
    public void ToolUtils_KeepArrays_Pow_FormatBigNumbers()
    {
        Assert.True(ToolUtils.SetStringArray("s", "a", "b"));
        Assert.Equal(new[] { "a", "b" }, ToolUtils.GetStringArray("s"));
        Assert.True(ToolUtils.SetIntArray("i", 3, 4));
        Assert.Equal(new[] { 3, 4 }, ToolUtils.GetIntArray("i"));
        // The stored key ignores the default and length given, while an unwritten key yields the
        // default repeated to the length: two copies of "d".
        Assert.Equal(new[] { 3, 4 }, ToolUtils.GetIntArray("i", 0, 5));
        Assert.Equal(new[] { "d", "d" }, ToolUtils.GetStringArray("never written", "d", 2));
        Assert.Equal(new BigInteger(256), ToolUtils.Pow(1.5, 2, 1, 100));
        // 1234567 is shown in millions with two decimals. Rounding and truncating both give 1.23
        // here.
        Assert.Equal("1.23m", ToolUtils.formatBigIntger(1234567));
    }

    [Fact]
    public void OtherBehaviours_FallSpinPushAndPlay()
    {
        Play.start(7.1f);
        Assert.InRange(Play.find("bird").transform.localPosition.x, -3f, -2.8f);
        // An x scale of -1 mirrors the bird horizontally.
        Assert.Equal(-1, Play.find("bird").transform.localScale.x, 3);

        var ele = new GameObject("ele", typeof(Rigidbody2D), typeof(Model_Ele)).GetComponent<Model_Ele>();
        // The velocity is set as soon as the component is added, before any frame runs. After
        // loadData(3) and 0.2 s the scale must be 0.46.
        Assert.Equal(-0.1f, ele.GetComponent<Rigidbody2D>().velocity.y, 3);
        ele.loadData(3);
        Play.run("wait 0.2");
        Assert.Equal(0.46f, ele.transform.localScale.x, 3);

        var cube = new GameObject("cube", typeof(Rigidbody), typeof(TestCube), typeof(Test), typeof(ParticleSystemHasCallback));
        Play.run("wait 0.1");
        // After one wait the cube must be moving up at 1 and have turned away from zero rotation.
        Assert.Equal(1, cube.GetComponent<Rigidbody>().velocity.y, 3);
        Assert.NotEqual(UnityEngine.Vector3.zero, cube.transform.localEulerAngles);
        int from = Play.mark;
        cube.GetComponent<ParticleSystemHasCallback>().OnParticleSystemStopped();
        Assert.Contains("粒子停止", Play.log(from));

        var role = Play.find("ballRole").GetComponent<SpineRole>();
        int done = 0;
        role.PlayAnim("5", () => done++, true);
        Play.run("wait 2.1");
        Assert.Equal(1, done);
        role.PlayAnim("6", () => done += 10);
        role.PlayAnim("7", () => done += 100);
        Play.run("wait 1.1");
        // 101 is the earlier 1 plus 100 from animation 7: starting 7 straight after 6 means the
        // +10 of animation 6 never runs.
        Assert.Equal(101, done);
        role.StopAnim(0.5f);
        Play.run("wait 0.6");
        // Stopping with 0.5 must leave no animation on the role once 0.6 s have passed.
        Assert.Null(Play.anim("ballRole"));

        var game = Game.instance;
        new GameObject("load", typeof(Load)).SendMessage("enterGame");
        // Sending enterGame to a new Load object must replace Game.instance with another instance.
        Assert.NotSame(game, Game.instance);
    }
}
