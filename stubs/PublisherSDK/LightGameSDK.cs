// Stand-in for the publisher SDK (FenvaDex.Union): a plain stand-in for its splash, init,
// analytics, mediation ads, push, account, anti-addiction and real-name services. Nothing leaves
// this machine: events are written to the log, every ad fills and plays to its end, and whatever
// the SDK reports comes on a later frame through UnityDispatcher.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FenvaDex.Union
{
    public interface ILGAppParam
    {
        Dictionary<string, string> GetAppSSIDs();
        Dictionary<string, string> GetExtraParams();
    }

    public interface ILGSdkInitCallback
    {
        void OnInitSuccess();
    }

    public interface ILGPrivacyPolicyCallback
    {
        string[] onUserAgree();
    }

    public interface ILGAntiAddictionGlobalCallback
    {
        void onTriggerAntiAddiction(LGAntiAddictionGlobalResult result);
    }

    public interface ILGLogDataChangeCallback { }

    public interface ILGPayCallback { }

    public class LGAntiAddictionGlobalResult
    {
        public const int CODE_ANTI_PRE_REMINDER = 2;
        public bool ExitApp;
        public int Errno;
        public string ErrMsg;
        public int CanPlayTime;
    }

    public class LightBeforePayInfo
    {
        public int ErrorCode;
        public string ErrorMessage;
    }

    public class LightResultInfo
    {
        public int ErrorCode;
        public string ErrorMessage;
    }

    public class PrivacyTime
    {
        readonly int m_Year, m_Month, m_Day;

        public PrivacyTime(int year, int month, int day)
        {
            m_Year = year;
            m_Month = month;
            m_Day = day;
        }

        public override string ToString() => $"{m_Year}-{m_Month}-{m_Day}";
    }

    public class LGOneKeyLoginConfig
    {
        internal readonly List<string> m_Settings = new List<string>();

        public LGOneKeyLoginConfig setCMSetting(string appId, string appKey) => set("CM", appId);
        public LGOneKeyLoginConfig setCUSetting(string appId, string appKey) => set("CU", appId);
        public LGOneKeyLoginConfig setCTSetting(string appId, string appKey) => set("CT", appId);

        LGOneKeyLoginConfig set(string carrier, string appId)
        {
            m_Settings.Add(carrier + ":" + appId);
            return this;
        }

        public override string ToString() => string.Join(" ", m_Settings);
    }

    public class LightGameConfig
    {
        public enum LoginMode { NO_USE_LOGIN }

        internal readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public override string ToString() => string.Join(", ", m_Values.Select(p => p.Key + "=" + p.Value));

        public class Builder
        {
            readonly LightGameConfig m_Config = new LightGameConfig();

            Builder set(string key, object value)
            {
                m_Config.m_Values[key] = value.ToString();
                return this;
            }

            public Builder AppID(string appId) => set("AppID", appId);
            public Builder AppName(string appName) => set("AppName", appName);
            public Builder AppCompanyName(string name) => set("AppCompanyName", name);
            public Builder AppPrivacyTime(PrivacyTime start, PrivacyTime end) => set("AppPrivacyTime", start + ".." + end);
            public Builder AppCompanyRegisterAddress(string address) => set("AppCompanyRegisterAddress", address);
            public Builder Channel(string channel) => set("Channel", channel);
            public Builder Debug(bool debug) => set("Debug", debug);
            public Builder LoginMode(LightGameConfig.LoginMode mode) => set("LoginMode", mode);
            public Builder OneKeyLogin(LGOneKeyLoginConfig config) => set("OneKeyLogin", config);
            public Builder EnableFloatBall(bool enable) => set("EnableFloatBall", enable);
            public Builder ShowDefaultLogo(bool show) => set("ShowDefaultLogo", show);
            public Builder RequestNickSystem(bool request) => set("RequestNickSystem", request);
            public LightGameConfig Build() => m_Config;
        }
    }

    public class LightGameSDK
    {
        static LightGameConfig s_Config;
        readonly List<ILGSdkInitCallback> m_InitCallbacks = new List<ILGSdkInitCallback>();
        readonly AbsPushService m_PushService = new AbsPushService();
        readonly LGAbsAccountService m_AccountService = new LGAbsAccountService();
        readonly AbsMediationAdService m_MediationAdService = new AbsMediationAdService();
        internal ILGAntiAddictionGlobalCallback m_AntiAddictionCallback;
        internal Action<bool, bool> m_RealNameSuccess;
        internal Action<int, string> m_RealNameFail;

        public static void PlaySplashBrandEffect(bool show, Action onFinish)
        {
            Debug.Log("LightGameSDK: splash brand effect, show = " + show);
            UnityDispatcher.PostTask(onFinish);
        }

        /// <summary>Keeps the config and reads the project's ILGAppParam; the SDK is then ready.</summary>
        public static void Init(LightGameConfig config)
        {
            s_Config = config;
            Debug.Log("LightGameSDK: init " + config);
            var stubs = typeof(ILGAppParam).Assembly.GetName().Name;
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == stubs))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => typeof(ILGAppParam).IsAssignableFrom(t) && !t.IsInterface && !t.IsAbstract);
            if (type != null)
            {
                var param = (ILGAppParam)Activator.CreateInstance(type, true);
                LGLogManager.s_AppParams = param.GetAppSSIDs().Concat(param.GetExtraParams()).ToDictionary(p => p.Key, p => p.Value);
                Debug.Log("LightGameSDK: app params " + LGLogManager.appParams);
            }
            foreach (var callback in LightGameSdkHelper.LightGameSDK.m_InitCallbacks) UnityDispatcher.PostTask(callback.OnInitSuccess);
        }

        public void AddSdkInitCallback(ILGSdkInitCallback callback)
        {
            m_InitCallbacks.Add(callback);
            if (s_Config != null) UnityDispatcher.PostTask(callback.OnInitSuccess);
        }

        public void SetAntiAddictionGlobalCallback(ILGAntiAddictionGlobalCallback callback) => m_AntiAddictionCallback = callback;

        public void SetGlobalRealNameAuthCallback(Action<bool, bool> onSuccess, Action<int, string> onFail)
        {
            m_RealNameSuccess = onSuccess;
            m_RealNameFail = onFail;
        }

        /// <summary>The player's consent is asked on a later frame; the permissions it returns are logged.</summary>
        public void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback callback)
        {
            UnityDispatcher.PostTask(() => Debug.Log("LightGameSDK: permissions " + string.Join(", ", callback.onUserAgree())));
        }

        public AbsPushService GetPushService() => m_PushService;
        public LGAbsAccountService GetAccountService() => m_AccountService;
        public AbsMediationAdService GetMediationAdService() => m_MediationAdService;
    }

    public static class LightGameSdkHelper
    {
        public static LightGameSDK LightGameSDK { get; } = new LightGameSDK();
    }

    public static class LGLogManager
    {
        internal static Dictionary<string, string> s_AppParams = new Dictionary<string, string>();

        internal static string appParams => string.Join(",", s_AppParams.Select(p => p.Key + "=" + p.Value));

        public static void OnEventV3(string eventName, string paramsJson) => log("LGLogManager.OnEventV3", eventName, paramsJson);

        /// <summary>No remote config here: the default.</summary>
        public static string GetAbConfig(string key, string defaultValue) => defaultValue;

        public static string GetAbSrvVersion() => "";

        internal static void log(string call, params object[] values)
        {
            Debug.Log(call + " " + string.Join(" ", values) + " headers={" + LGLogHeaderManager.headers + "} params={" + appParams + "}");
        }
    }

    public static class LGLogHeaderManager
    {
        static readonly SortedDictionary<string, string> s_Headers = new SortedDictionary<string, string>();

        internal static string headers => string.Join(",", s_Headers.Select(p => p.Key + "=" + p.Value));

        public static void SetChannel(string channel) => s_Headers["channel"] = channel;
        public static void SetUserType(string userType) => s_Headers["user_type"] = userType;
        public static void SetUserLevel(string userLevel) => s_Headers["user_level"] = userLevel;
        public static void SetCommonHeader(string key, string value) => s_Headers[key] = value;
    }

    public static class LGGameReportHelper
    {
        public static void OnEventQuest(string eventName, string questType, string questName, int questNum, bool success, string desc)
            => LGLogManager.log("LGGameReportHelper.OnEventQuest", eventName, questType, questName, questNum, success, desc);

        public static void OnEventCheckOut(string contentType, string contentName, string contentId, int contentNum, bool isVirtualCurrency,
            string virtualCurrency, string currency, bool success, int currencyAmount)
            => LGLogManager.log("LGGameReportHelper.OnEventCheckOut", contentType, contentName, contentId, contentNum, isVirtualCurrency,
                virtualCurrency, currency, success, currencyAmount);
    }

    public class NotifyClickCallbackEntity
    {
        public string from, title, text, imgUrl, openUrl, msgId;
    }

    public class PushArriveCallbackEntity
    {
        public string from, title, text, imgUrl, openUrl, msgId;
    }

    /// <summary>Keeps what it is given; no push arrives by itself.</summary>
    public class AbsPushService
    {
        public static Action<NotifyClickCallbackEntity> Android_Notification_Click_Callback;
        public static Action<PushArriveCallbackEntity> Android_Push_Message_Arrive_Callback;
        internal bool m_RedBadgeDefault, m_CallbackFinish;
        internal int m_RedBadgeNumber;

        public void Android_EnableRedBadgeWithDefaultStrategy(bool enable) => m_RedBadgeDefault = enable;
        public void SetRedBadgeNumber(int number) => m_RedBadgeNumber = number;
        public void InitAndroidCallbackFinish() => m_CallbackFinish = true;
        public bool Android_NotificationPermissionEnable() => false;
        public void Android_StartLaunchActivity() => Debug.Log("AbsPushService: launch activity");
    }

    public enum LGApiLoginType { }

    public class LGUser
    {
        public string NickName, OpenID, Avatar, Mobile, LoginType;
        public bool IsLogin, isRealNameVerified, isAdult;
    }

    public class LGSDKBaseResult
    {
        public int Errno;
        public string ErrMsg;
    }

    /// <summary>Keeps its listeners; nobody signs in by itself.</summary>
    public class LGAbsAccountService
    {
        public static Action<LGUser, LGApiLoginType> Login_Success_Callback;
        public static Action<LGSDKBaseResult, LGApiLoginType> Login_Fail_Callback;

        public void InitListener() => Debug.Log("LGAbsAccountService: listener ready");
    }
}
