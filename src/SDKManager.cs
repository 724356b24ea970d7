/*
 * Connects the game to LightGameSDK. Start records this object as Instance, plays the splash
 * effect whose callback runs Init, sends init and login analytics events, fills static AB-test
 * tables and starts the monitoring agent. Init builds the SDK configuration, registers
 * anti-addiction, real-name, privacy, init and push callbacks, and sets up push badges.
 * SdkInitCallback sets isInited and loads reward and full-screen video ads; the ad load and show
 * methods check isInited first and fail fast before that. A no-ads countdown is kept in memory and
 * written to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using FenvaDex.Union;
using UnityEngine;
using UnityEngine.Events;

public class SDKManager : MonoBehaviour
{
    public static SDKManager Instance;

    /// <summary>
    /// Set only by SdkInitCallback on success on either platform. Until then LoadVideoAds does
    /// nothing and the show methods call onFail at once.
    /// </summary>
    private bool isInited;

    /// <summary>
    /// Holds DateTime.MinValue until StartNoAds runs, which makes noAdsInvalid return false.
    /// </summary>
    private DateTime endNoAdsTime;
    public const int noAdsTime = 300; //秒

    public const string iOSRewardVideoID = "946017738";
    public const string iOSFullVideoID = "946017762";

    public const string androidRewardVideoID = "946037448";
    public const string androidFullVideoID = "946037449";


    //ab test
    public static Dictionary<string, float> watchFullVideoAfterRewardVideo = new Dictionary<string, float>();

    /// <summary>
    /// Keyed by the AB group strings below. All three tables are static and filled by SetABTest.
    /// </summary>
    public static Dictionary<string, float> watchFullVideoInvoke = new Dictionary<string, float>();

    public static Dictionary<string, int> watchFullVideoStartLevel = new Dictionary<string, int>();

    public const string abTestKey = "ditiejiyiji0517";

    public const string abTextVersionA = "ditiejiyiji0517A";
    public const string abTextVersionB = "ditiejiyiji0517B";
    public const string androidVersion = "androidVersion";

    public static string BVersion { get; private set; } = ".b";

    public static string AVersion { get; private set; } = ".a";
    public static string AndroidVersion { get; private set; } = ".0";

    /// <summary>
    /// Dictionary.Add throws ArgumentException on an existing key, and these tables are static, so
    /// this can run only once per process; a second SDKManager Start would throw here.
    /// </summary>
    private static void SetABTest()
    {
        watchFullVideoAfterRewardVideo.Add(abTextVersionA, 45f); //看广告后多长时间可以弹
        watchFullVideoInvoke.Add(abTextVersionA, 45f); //第一次弹出还需要多久

        watchFullVideoStartLevel.Add(abTextVersionA, 4); //第几关后开始尝试弹视频

        //
        watchFullVideoAfterRewardVideo.Add(abTextVersionB, 45f); //看广告后多长时间可以弹
        watchFullVideoInvoke.Add(abTextVersionB, 45f); //第一次弹出还需要多久

        watchFullVideoStartLevel.Add(abTextVersionB, 4); //第几关后开始尝试弹视频

        //
        watchFullVideoAfterRewardVideo.Add(androidVersion, 45f); //看广告后多长时间可以弹
        watchFullVideoInvoke.Add(androidVersion, 45f); //第一次弹出还需要多久

        watchFullVideoStartLevel.Add(androidVersion, 3); //第几关后开始尝试弹视频
    }


    public static string abVersion
    {
        get
        {
            var result = LGLogManager.GetAbConfig(abTestKey, "");
            result = androidVersion;
            if (string.IsNullOrEmpty(result))
            {
                result = "ditiejiyiji0517A";
            }

            return result;
        }
    }

    /// <summary>
    /// Maps the group from abVersion to a suffix. A group not listed falls to default and gets
    /// AVersion, the same as group A.
    /// </summary>
    public static string GetVersion()
    {
        switch (abVersion)
        {
            default:
                return AVersion;
            case abTextVersionA:
                return AVersion;
            case abTextVersionB:
                return BVersion;
            case androidVersion:
                return AndroidVersion;
        }
    }


    /// <summary>
    /// Instance is set first because SdkInitCallback reaches the manager only through it. The SDK
    /// Init itself runs from the splash effect's callback rather than directly here.
    /// </summary>
    void Start()
    {
        Instance = this;
        loadSplashBrandEffect();
        EventOnInit();

        SetABTest();

        ApmAgent.Init(); // 初始化监控服务
    }


    private void loadSplashBrandEffect()
    {
        LightGameSDK.PlaySplashBrandEffect(true, () => Init());
    }


    #region LightGameSDK

    //初始化
    private void Init()
    {
        // Builds the SDK config first and only then registers callbacks, including
        // SdkInitCallback, whose success handler sets isInited and starts ad loading.
        Debug.Log("Init Light Game SDK");
        string channel = "jrtt";


        LightGameSDK.Init(new LightGameConfig.Builder()
            //必填参数
            //小游戏在抖音开放平台注册的应用id
            .AppID("YOUR_LIGHTGAME_APP_ID")
            //小游戏app名称
            .AppName("lifeguard")
            //公司名称 （不能使用中文） 
            .AppCompanyName("zallania")
            //备案开始和结束时间
            .AppPrivacyTime(new PrivacyTime(2021, 6, 1), new PrivacyTime(2021, 6, 2))
            //公司注册地址
            .AppCompanyRegisterAddress("示例省示例市示例区示例路1号")
            //Channel维度打包（单Channel清单包、主包）使用的参数，该参数在清单包中自动生成,统计数据中上报Channel便是清单包中的Channel
            .Channel(channel)
            //打开debug模式
            .Debug(false)
            //登录类型设置
            //采用NO_USE_LOGIN无登录类型登录
            .LoginMode(LightGameConfig.LoginMode.NO_USE_LOGIN)
            //没有手机号的用户可以通过抖音登录
            .OneKeyLogin(new LGOneKeyLoginConfig()
                .setCMSetting("YOUR_CM_APP_ID", "YOUR_CM_APP_KEY")
                .setCUSetting("YOUR_CU_APP_ID", "YOUR_CU_APP_KEY")
                .setCTSetting("YOUR_CT_APP_ID", "YOUR_CT_APP_KEY"))
            .EnableFloatBall(false)
            .ShowDefaultLogo(false)
            .RequestNickSystem(false) //此方法用于控制sdk在获取昵称列表时候是否需要鉴权以及是否取抖音昵称，只有interfaceMode为NORMAL生效
            .Build());
        // A fresh callback object is created on each Init. Their handlers log and show toasts, and
        // only the init callback changes manager state.
        LightGameSdkHelper.LightGameSDK.SetAntiAddictionGlobalCallback(new LGAntiAddiGlobalCallback());
        LightGameSdkHelper.LightGameSDK.SetGlobalRealNameAuthCallback(
            (isRealNameValid, isAdult) =>
            {
                Log.D("RealNameAuthResult -- isRealNameValid = " + isRealNameValid + "--isAdult = " + isAdult);
            },
            (code, message) =>
            {
                Log.E("RealNameAuthResult -- onFail code : " + code + "--message = " + message);
            });
        LightGameSdkHelper.LightGameSDK.SetPrivacyPolicyCallback(new LGPrivacyPolicyCallback());
        LightGameSdkHelper.LightGameSDK.AddSdkInitCallback(new SdkInitCallback());


        // Push setup turns off the automatic red badge, sets the badge count to 1 and attaches
        // click and arrival handlers to static events. InitAndroidCallbackFinish is called only
        // after those handlers are in place.
        LightGameSdkHelper.LightGameSDK.GetPushService().Android_EnableRedBadgeWithDefaultStrategy(false);
        LightGameSdkHelper.LightGameSDK.GetPushService().SetRedBadgeNumber(1); //红点
        AbsPushService.Android_Notification_Click_Callback += NotificationClickCallback; //设置点击通知回调
        AbsPushService.Android_Push_Message_Arrive_Callback += PushMessageArriveCallback; //push消息送达回调
        LightGameSdkHelper.LightGameSDK.GetPushService().InitAndroidCallbackFinish();
        Log.D("push permission enable : " + LightGameSdkHelper.LightGameSDK.GetPushService()
                  .Android_NotificationPermissionEnable());
    }


    /// <summary>
    /// Assigns the static login callbacks rather than adding to them, so it replaces any handlers
    /// set earlier.
    /// </summary>
    private void OnInitLogin()
    {
        LightGameSdkHelper.LightGameSDK.GetAccountService().InitListener();
        //登录成功回调
        LGAbsAccountService.Login_Success_Callback = LoginSuccessCallback;
        //登录失败回调
        LGAbsAccountService.Login_Fail_Callback = LoginFailCallback;
    }


    void LoginSuccessCallback(LGUser user, LGApiLoginType apiLoginType)
    {
        // Stores the OpenID first, then starts the red-number polling and shows the user fields in
        // both a log line and a toast.
        LiteDataUtil.SetOpenId(user.OpenID);
        LoginFunctionScript.pollingCustomerSystemRedNumberSample();
        string message = "demo_login onSuc:" + user.NickName + "," + user.OpenID + "," +
                         user.Avatar + "," + user.Mobile + "," + user.LoginType + "," + user.IsLogin + "," +
                         user.isRealNameVerified + "," + user.isAdult + ",apiLoginType = " + apiLoginType;
        Log.D(message);
        MonoSingletonBase<ToastManager>.Instance.ShowToast(message);
    }

    /// <summary>
    /// Only logs and toasts the error number and message; no retry happens here.
    /// </summary>
    void LoginFailCallback(LGSDKBaseResult baseResult, LGApiLoginType apiLoginType)
    {
        var message = "demo_login OnFail:{" + baseResult.Errno + "} | errorMsg:{" + baseResult.ErrMsg +
                      "-- apiLoginType = " + apiLoginType + "}";
        Log.D(message);
        MonoSingletonBase<ToastManager>.Instance.ShowToast(message);
    }


    /// <summary>
    /// OnIdLoaded and OnRemoteIdGet forward to OnDidReady, passing the new ids in the remote case,
    /// so all three log in the same format.
    /// </summary>
    private class LGChangeCallback : ILGLogDataChangeCallback
    {
        public void OnDidReady(string did, string iid, string ssid)
        {
            Debug.Log("did获取成功：did=" + did + ",iid=" + iid + ",ssid=" + ssid);
        }

        public void OnIdLoaded(string did, string iid, string ssid)
        {
            OnDidReady(did, iid, ssid);
        }

        public void OnRemoteIdGet(bool changed, string oldDid, string newDid, string oldIid, string newIid,
            string oldSsid, string newSsid)
        {
            OnDidReady(newDid, newIid, newSsid);
        }

        public void OnRemoteConfigGet(bool changed, string config)
        {
            Debug.Log("OnRemoteConfigGet：changed=" + changed + ",config:" + config);
        }

        public void OnRemoteAbConfigGet(bool changed, string abConfig)
        {
            Debug.Log("OnRemoteAbConfigGet：changed=" + changed + ",abConfig=" + abConfig);
        }

        public void OnAbVidsChange(string s, string s1)
        {
            Debug.Log("OnAbVidsChange：s=" + s + ",s1:" + s1);
        }
    }

    private class SdkInitCallback : ILGSdkInitCallback
    {
        /// <summary>
        /// Android and iOS successes make the same state change through the static Instance that
        /// Start sets.
        /// </summary>
        public void OnInitSuccess()
        {
            Debug.Log("LightGameSdk init success");
            Instance.isInited = true;
            Instance.LoadVideoAds();
        }

        public void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID)
        {
            MonoSingletonBase<ToastManager>.Instance.ShowToast("iOS LightGameSdk init success");
            Debug.Log("iOS LightGameSdk init success");
            Debug.Log("deviceID : " + deviceID + " installID : " + installID + " ssID : " + ssID + " userUniqueID : " +
                      userUniqueID);
            Instance.isInited = true;
            Instance.LoadVideoAds();
        }
    }

    private class LGPrivacyPolicyCallback : ILGPrivacyPolicyCallback
    {
        public string[] onUserAgree()
        {
            UnityDispatcher.PostTask(() => { });
            Debug.Log("onUserAgree");
            // Android permission names handed back to the SDK once the user agrees to the privacy
            // policy.
            return new[]
            {
                "android.permission.READ_PHONE_STATE",
                "android.permission.WRITE_EXTERNAL_STORAGE",
                "android.permission.READ_EXTERNAL_STORAGE",
                "android.permission.ACCESS_COARSE_LOCATION",
                "android.permission.ACCESS_FINE_LOCATION"
            };
        }
    }

    /// <summary>
    /// Logs and toasts the notification fields, then asks the push service to start the launch
    /// activity.
    /// </summary>
    void NotificationClickCallback(NotifyClickCallbackEntity obj)
    {
        //打开应用
        string log = "LG_Push-onNotificationClick : from = " + obj.from + "--title = " + obj.title + "--text = " +
                     obj.text + "--imgUrl = " + obj.imgUrl + "--uri = " + obj.openUrl + " --msgId = " + obj.msgId;
        Log.D(log);
        MonoSingletonBase<ToastManager>.Instance.ShowToast(log);
        LightGameSdkHelper.LightGameSDK.GetPushService().Android_StartLaunchActivity();
    }

    /// <summary>
    /// An arriving message is only logged and toasted; unlike a click, it does not start the launch
    /// activity.
    /// </summary>
    void PushMessageArriveCallback(PushArriveCallbackEntity obj)
    {
        string log = "LG_Push-PushMessageArriveCallback : from = " + obj.from + "--title = " + obj.title + "--text = " +
                     obj.text + "--imgUrl = " + obj.imgUrl + "--openUrl = " + obj.openUrl + "--msgId = " + obj.msgId;
        Log.D(log);
        MonoSingletonBase<ToastManager>.Instance.ShowToast(log);
    }

    private class LGAntiAddiGlobalCallback : ILGAntiAddictionGlobalCallback
    {
        public void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result)
        {
            var message = "TriggerAntiAddiction 是否关闭应用：" + result.ExitApp + "-- errno : " +
                          result.Errno + "-- errorMsg : " + result.ErrMsg;
            Log.D(message);
            MonoSingletonBase<ToastManager>.Instance.ShowToast(message);
            // The pre-reminder code adds a log of the remaining play time in minutes, while other
            // codes get only the general log and toast. Nothing here closes the app, whatever
            // ExitApp holds.
            if (LGAntiAddictionGlobalResult.CODE_ANTI_PRE_REMINDER == result.Errno)
            {
                Log.D("TriggerAntiAddiction 前置提醒：游戏时常还剩" + result.CanPlayTime + "min");
            }
        }
    }

    /// <summary>
    /// Pay results are only logged and toasted, with separate iOS hooks for a pre-pay failure and
    /// the final result.
    /// </summary>
    private class LGPayCallback : ILGPayCallback
    {
        public void OnPayResult(int code, string msg)
        {
            Debug.Log("example pay  onPayResult:" + code + ",errMsg:" + msg);
            MonoSingletonBase<ToastManager>.Instance.ShowToast("code = " + code + " error=" + msg);
        }

        public void iOSBeforePayFail(LightBeforePayInfo info)
        {
            Debug.Log("pzm BeforePayFail");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("Pay-code-" + info.ErrorCode + "-message-" +
                                                               info.ErrorMessage);
        }

        public void iOSPayResult(LightResultInfo info)
        {
            Debug.Log("pzm PayResult");
            MonoSingletonBase<ToastManager>.Instance.ShowToast("Pay-code-" + info.ErrorCode + "-message-" +
                                                               info.ErrorMessage);
        }
    }

    #endregion

    #region 可获取数据场景

    //获取 防沉迷详情信息
    private void getAntiAddictionInfo(string resultStr)
    {
        Debug.LogFormat("AntiAddictionInfo result string = {0}", resultStr);
    }

    //获取 实名认证详情信息
    private void getRealNameVerifiedInfo(string resultStr)
    {
        Debug.LogFormat("RealNameVerified result string = {0}", resultStr);
    }

    //获取 push 配置状态及TOKEN等信息
    private void getPushInfo(string resultStr)
    {
        Debug.LogFormat("Push result string = {0}", resultStr);
    }

    #endregion

    #region 数数

    public void EventOnInit() //初始化和登录保持放一起，是因为触发顺序容易发生异常
    {
        //场景加载完成认为初始化完成
        OnGameInit("加载场景");
        OnGameLogin();
    }

    /// <summary>
    /// Builds the init event details, adds the current network type and reports the event with the
    /// pass count for the level before the current one.
    /// </summary>
    public void OnGameInit(string initname) //初始化
    {
        List<EventVerificationDetail> eventVerificationDetail = new List<EventVerificationDetail>();
        eventVerificationDetail.Add(new EventVerificationDetail("initid", 0, false));
        eventVerificationDetail.Add(new EventVerificationDetail("initname", initname, true));
        eventVerificationDetail.Add(new EventVerificationDetail("initresult", 0, false));
        eventVerificationDetail.Add(new EventVerificationDetail("initerror", "无", true));
        // Starts as wifi, so a reachability value not matched below keeps that label. NotReachable
        // maps to no network and carrier data maps to 4G.
        string network = "wifi";
        switch (Application.internetReachability)
        {
            //不能访问网络
            case NetworkReachability.NotReachable:
                network = "no network";
                break;

            //已通过wifi访问网络
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                network = "wifi";
                break;

            //通过移动数据访问网络
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                network = "4G";
                break;
        }

        eventVerificationDetail.Add(new EventVerificationDetail("network", network, true));
        // The level index is one less than G.player.level, e.g. level 5 reports
        // G.GetLevelPassedTimes(4); a level of 0 would pass -1.
        int level = G.player.level - 1;
        Singeton<GameEventVerification>.Instance.OnEvent("ohayoo_game_init"
            , G.GetLevelPassedTimes(level)
            , eventVerificationDetail.ToArray()
        );
    }

    /// <summary>
    /// Sends fixed placeholder login fields with the same level-based count that OnGameInit uses.
    /// </summary>
    public void OnGameLogin() //登录
    {
        int level = G.player.level - 1;
        List<EventVerificationDetail> eventVerificationDetail = new List<EventVerificationDetail>();
        eventVerificationDetail.Add(new EventVerificationDetail("username", "无", true));
        eventVerificationDetail.Add(new EventVerificationDetail("joinguild", 0, false));
        eventVerificationDetail.Add(new EventVerificationDetail("guildid", "无", true));
        eventVerificationDetail.Add(new EventVerificationDetail("logintype", "无", true));
        Singeton<GameEventVerification>.Instance.OnEvent("ohayoo_game_login"
            , G.GetLevelPassedTimes(level)
            , eventVerificationDetail.ToArray()
        );
    }

    public void OnTutorial(string id, int step, string desc = null, bool success = true) //引导
    {
    }

    #endregion

    #region 游戏内功能

    //关闭无广告倒计时
    public void StartNoAds()
    {
        // Ends the no-ads window 300 seconds from now on the local clock and saves it under noAds
        // as a string in the current culture's format.
        endNoAdsTime = DateTime.Now.AddSeconds(noAdsTime);
        PlayerPrefs.SetString("noAds", endNoAdsTime.ToString());
    }

    //关闭无广告倒计时是否无效
    public bool noAdsInvalid
    {
        get
        {
            // True while the current time is still before endNoAdsTime, i.e. during the no-ads
            // window. For example, 100 s after StartNoAds the difference is -200 s, so this
            // returns true.
            if ((DateTime.Now - endNoAdsTime).TotalSeconds < 0)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 初始化广告
    /// </summary>
    public void LoadVideoAds()
    {
        // Called from both init success handlers; earlier calls return without loading anything.
        if (!isInited)
        {
            return;
        }

        Singeton<RewardVideoAd>.Instance.LoadRewardVideoAds();
        Singeton<FullScreenVideoAd>.Instance.LoadFullVideoAds();
    }

    /// <summary>
    /// Reads the full-screen ad state directly, without checking isInited.
    /// </summary>
    public bool canShowFullVideoAds => Singeton<FullScreenVideoAd>.Instance.canShowFullVideoAds;

    //展示插屏视频广告
    public void ShowFullVideoAds(UnityAction onSuccess, string ad_position, string ad_position_type,
        UnityAction onFail = null, bool force = false)
    {
        // Before the SDK is ready, the failure callback runs at once and no ad is requested.
        if (!isInited)
        {
            onFail?.Invoke();
            return;
        }
        Singeton<FullScreenVideoAd>.Instance.ShowFullVideoAds(onSuccess, ad_position, ad_position_type, null, onFail,
            force);
    }

    //展示激励视频广告
    public void ShowRewardVideoAds(UnityAction onSuccess, string ad_position, string ad_position_type,
        UnityAction onFail)
    {
        if (!isInited)
        {
            onFail?.Invoke();
            return;
        }
        // The caller's onSuccess is wrapped here. A separate _onFail that shows a not-ready tip is
        // passed alongside the caller's onFail as a second, distinct failure argument.
        UnityAction _onSuccess = () =>
        {
            onSuccess?.Invoke(); //更新状态
        };
        UnityAction _onFail = () =>
        {
            UI_TIP.Show("广告还没有准备好");
        };

        Singeton<RewardVideoAd>.Instance.ShowRewardVideoAds(_onSuccess, ad_position, ad_position_type, _onFail,
            onFail);
    }

    #endregion

    public static void SDKLog(string desc)
    {
        var message = Application.platform + "-Unity-[ {0} ]";
    }
}
