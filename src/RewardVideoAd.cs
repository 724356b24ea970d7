/*
 * Loads one mediation rewarded video at a time, plays it, and turns the outcome into a single
 * success, fail or no-ads call to the game, posting analytics events along the way. A load sends a
 * request through the SDK's mediation service and installs static delegates; these store the
 * returned ad object and clear the loading flag, and the load and cached ones also register the
 * ad's playback listeners. ShowRewardVideoAds wraps the caller's actions, stores them in the
 * public callback fields and starts playback. The playback listeners set isSuccess and showType,
 * and the close listener drops the ad and runs the stored success or fail callback.
 * FunctionDispatch reaches the same load and show steps through string ids and reuses whatever
 * callbacks were stored last.
 */
using System;
using System.Collections.Generic;
using FenvaDex.Union;
using VelviBex;
using UnityEngine;
using UnityEngine.Events;


public class RewardVideoAd : FenvaDex.Union.Singeton<RewardVideoAd>, FenvaDex.Union.IFunctionDispatcher
{
    /// <summary>
    /// Non-null means a loaded ad is ready to show. Load callbacks set it, and every playback
    /// listener except the show and click ones clears it, so each ad object is shown at most once.
    /// </summary>
    private AbsMediationRewardVideoAd _mediationRewardVideoAd;

    /// <summary>
    /// Assigned by ShowRewardVideoAds and invoked by onRewardedAdClosed and by the show cases of
    /// FunctionDispatch, so they always belong to the most recent ShowRewardVideoAds call.
    /// </summary>
    public UnityAction onSuccsessCallback;
    public UnityAction onFailCallback;
    public UnityAction onNoAdsCallback;

    private string ad_type = "奖励视频广告";
    public static DateTime lastWatchTime = new DateTime(2000, 1, 1);

    bool isSuccess;
    /// <summary>
    /// Set after a load request is sent and cleared by the error, load or cached callback; while it
    /// is set, loads return early and shows report no fill.
    /// </summary>
    bool isLoadingAd;
    /// <summary>
    /// Reported as the result of a failed show: ShowRewardVideoAds starts each real show at
    /// AdsShowType.失败, and later paths change it to 没填充 or 跳过.
    /// </summary>
    AdsShowType showType;
    /// <summary>
    /// Caps the error events per load at five. Example: after LoadRewardVideoAds sets 5, six load
    /// errors in a row post five events, and the sixth only clears isLoadingAd.
    /// </summary>
    int requestTimes;
    string ad_position;
    string ad_position_type;

    public void LoadRewardVideoAds()
    {
        // Both guards make repeated calls cheap: the follow-up load from the success and no-ads
        // wrappers does nothing while a request is pending or an ad is still held.
        if (isLoadingAd) return;
        if (_mediationRewardVideoAd != null) return;
        List<EventVerificationDetail> EventVerificationDetails = new List<EventVerificationDetail>();
        EventVerificationDetails.Add(new EventVerificationDetail("ad_type", ad_type, true));
        EventVerificationDetails.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
        GameEventVerification.Instance.OnEvent("ohayoo_game_request", EventVerificationDetails);

        requestTimes = 5;

        // In the editor no request is sent, so _mediationRewardVideoAd stays null and every
        // ShowRewardVideoAds call there takes the no-fill path.
        if (!Application.isEditor)
            LoadMediationRewardVideoAd(1, "REWARD_VIDEO_VERTICAL_AD_ID", "REWARD_VIDEO_IOS_AD_ID");
    }

    public void ShowRewardVideoAds(UnityAction onSuccess, string ad_position, string ad_position_type, UnityAction noAds, UnityAction onFail)
    {
        // With G.freeAll set, the reward is granted at once, with no events, no music pause and no
        // change to the stored callbacks.
        if (G.freeAll)
        {
            onSuccess?.Invoke();
            return;
        }
        G.watchFullAdsComplete = false;
        this.ad_position = ad_position;
        this.ad_position_type = ad_position_type;
        // These lambdas capture the parameters ad_position and ad_position_type, which hide the
        // fields of the same name, so the events they post carry the values passed to this call.
        UnityAction lastOnSuccess = () =>
        {
            G.watchFullAdsComplete = true;
            List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
            detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
            detials.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
            detials.Add(new EventVerificationDetail("ad_position", ad_position, true));
            detials.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));
            detials.Add(new EventVerificationDetail("result", AdsShowType.成功.ToString(), true));
            GameEventVerification.Instance.OnEvent("ohayoo_game_show_end", detials);

            onSuccess?.Invoke();
            VelviBex.AudioManager.pauseMusic = false;

            // Only a verified reward updates the static lastWatchTime; fail and no-ads paths leave
            // it unchanged.
            lastWatchTime = System.DateTime.Now;

            // A success also starts the next load, since the ad object was released when playback
            // ended.
            LoadRewardVideoAds();
        };
        UnityAction lastOnFail = () =>
        {
            List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
            detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
            detials.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
            detials.Add(new EventVerificationDetail("ad_position", ad_position, true));
            detials.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));
            // showType holds what the no-fill, error or skip path set, or the fail that each show
            // starts with.
            detials.Add(new EventVerificationDetail("result", showType.ToString(), true));
            GameEventVerification.Instance.OnEvent("ohayoo_game_show_end", detials);

            onFail?.Invoke();
            VelviBex.AudioManager.pauseMusic = false;
        };
        // Starts a reload before telling the caller, and during a pending load that reload returns
        // at once.
        UnityAction mLastNoAds = () =>
        {
            LoadRewardVideoAds();
            noAds?.Invoke();
        };

        // Each early exit runs no-ads and then fail, so the caller receives both; pauseMusic is
        // reset by lastOnFail even though it was never set here.
        if (isLoadingAd)
        {
            SDKManager.SDKLog("激励广告正在加载中...");
            showType = AdsShowType.没填充;
            mLastNoAds?.Invoke();
            lastOnFail?.Invoke();
            return;
        }
        if (_mediationRewardVideoAd == null)
        {
            SDKManager.SDKLog("请先加载激励广告");
            showType = AdsShowType.没填充;
            mLastNoAds?.Invoke();
            lastOnFail?.Invoke();
            return;
        }
        // Resets the outcome for this show, so a close without a reward-verify callback counts as
        // a fail with result 失败.
        isSuccess = false;
        showType = AdsShowType.失败;

        List<EventVerificationDetail> EventVerificationDetails = new List<EventVerificationDetail>();
        EventVerificationDetails.Add(new EventVerificationDetail("ad_type", ad_type, true));
        EventVerificationDetails.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
        GameEventVerification.Instance.OnEvent("ohayoo_game_request", EventVerificationDetails);

        requestTimes = 5;
        VelviBex.AudioManager.pauseMusic = true;

        EventVerificationDetails = new List<EventVerificationDetail>();
        EventVerificationDetails.Add(new EventVerificationDetail("ad_type", ad_type, true));
        EventVerificationDetails.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
        EventVerificationDetails.Add(new EventVerificationDetail("ad_position", ad_position, true));
        EventVerificationDetails.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));
        GameEventVerification.Instance.OnEvent("ohayoo_game_button_show", EventVerificationDetails);
        GameEventVerification.Instance.OnEvent("ohayoo_game_button_click", EventVerificationDetails);
        // These two fields are appended after the button events have been posted, so only the show
        // event gets them.
        EventVerificationDetails.Add(new EventVerificationDetail("rit_scene", 0, true));
        EventVerificationDetails.Add(new EventVerificationDetail("rit_scene_describe", ad_position, true));
        GameEventVerification.Instance.OnEvent("ohayoo_game_show", EventVerificationDetails);

        // The callbacks must be stored before playback starts, because the close listener reads
        // them.
        Instance.onSuccsessCallback = lastOnSuccess;
        Instance.onFailCallback = lastOnFail;
        Instance.onNoAdsCallback = mLastNoAds;

        _mediationRewardVideoAd.showRewardVideoAd();
    }

    public void FunctionDispatch(string itemNameId)
    {
        switch (itemNameId)
        {
            // Horizontal slots pass orientation 2 and vertical slots pass 1; the express cases
            // also set isExpressAd. None of these reset requestTimes, so their error events use
            // whatever count is left.
            case "load_reward_ad_h":
                LoadMediationRewardVideoAd(2, "REWARD_VIDEO_HORIZONTAL_AD_ID", "REWARD_VIDEO_IOS_AD_ID", false); break;
            case "load_reward_ad_v":
                LoadMediationRewardVideoAd(1, "REWARD_VIDEO_VERTICAL_AD_ID_2", "REWARD_VIDEO_IOS_AD_ID", false); break;
            case "load_express_reward_ad_h":
                LoadMediationRewardVideoAd(2, "EXPRESS_REWARD_VIDEO_HORIZONTAL_AD_ID", "EXPRESS_REWARD_VIDEO_HORIZONTAL_IOS_AD_ID", true); break;
            case "load_express_reward_ad_v":
                LoadMediationRewardVideoAd(1, "EXPRESS_REWARD_VIDEO_VERTICAL_AD_ID", "EXPRESS_REWARD_VIDEO_VERTICAL_IOS_AD_ID", true); break;
            case "show_reward_ad":
            case "show_express_reward_ad":
                // Unlike ShowRewardVideoAds, this path posts no events, leaves pauseMusic alone
                // and fires the stored callbacks, which may come from an earlier show.
                if (isLoadingAd)
                {
                    SDKManager.SDKLog("激励广告正在加载中...");
                    showType = AdsShowType.没填充;
                    onNoAdsCallback?.Invoke();
                    onFailCallback?.Invoke();
                    return;
                }
                if (_mediationRewardVideoAd == null)
                {
                    SDKManager.SDKLog("请先加载激励广告");
                    showType = AdsShowType.没填充;
                    onNoAdsCallback?.Invoke();
                    onFailCallback?.Invoke();
                    return;
                }
                isSuccess = false;
                showType = AdsShowType.失败;
                _mediationRewardVideoAd.showRewardVideoAd();
                break;
        }
    }

    private void LoadMediationRewardVideoAd(int orientation, string androidAdID, string iosAdId, bool isExpressAd = false)
    {
        if (isLoadingAd)
        {
            SDKManager.SDKLog("激励广告正在加载中...");
            return;
        }
        if (_mediationRewardVideoAd != null)
        {
            SDKManager.SDKLog("激励广告已经加载");
            return;
        }
        // The service delegates are static and are overwritten on every load, so only the handlers
        // from the latest request are active.
        AbsMediationAdService.Mediation_RewardVideoAd_OnError =
        delegate (int code, string message)
        {
            isLoadingAd = false;
            string str = "OnRewardVideoAdError-- code : " + (object)code + "--message : " + message;
            SDKManager.SDKLog("聚合激励视频加载错误" + str);
            // An error does not retry on its own; the counter only limits reporting, and a new
            // load has to come from a later call.
            if (requestTimes > 0)
            {
                var list = new List<EventVerificationDetail>();
                list.Add(new EventVerificationDetail("ad_type", ad_type, true));
                list.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
                list.Add(new EventVerificationDetail("ad_code", code, true));
                list.Add(new EventVerificationDetail("result", "错误", true));
                GameEventVerification.Instance.OnEvent("ohayoo_game_send", list);
                requestTimes--;
            }
        };
        AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdLoad =
        delegate (AbsMediationRewardVideoAd rewardVideoAd)
        {
            isLoadingAd = false;
            SDKManager.SDKLog("聚合激励视频加载成功");
            _mediationRewardVideoAd = rewardVideoAd;
            // Registered on load too, so a show before the cache still gets its close.
            RegisterRewardVideoAdInteractionListener();
            var list = new List<EventVerificationDetail>();
            list.Add(new EventVerificationDetail("ad_type", ad_type, true));
            list.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
            // The load-success event always carries code 2000; error events carry the SDK's code.
            list.Add(new EventVerificationDetail("ad_code", 2000, true));
            list.Add(new EventVerificationDetail("result", "成功", true));
            GameEventVerification.Instance.OnEvent("ohayoo_game_send", list);
        };
        // Runs the same steps as the load callback apart from the event, so whichever of the two
        // arrives last sets the stored ad.
        AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached =
        delegate (AbsMediationRewardVideoAd rewardVideoAd)
        {
            isLoadingAd = false;
            SDKManager.SDKLog("聚合激励视频加载广告后，缓存成功");
            _mediationRewardVideoAd = rewardVideoAd;
            RegisterRewardVideoAdInteractionListener();
        };
        LGMediationRewardVideoAdDTO legsngMediationAdDto = new LGMediationRewardVideoAdDTO();
        legsngMediationAdDto.android_AdId = androidAdID;
        legsngMediationAdDto.ios_AdId = iosAdId;
        legsngMediationAdDto.videoPlayOrientation= orientation;
        legsngMediationAdDto.isExpressAd = isExpressAd;
        legsngMediationAdDto.userID = "user123";
        legsngMediationAdDto.rewardName = "金币";
        legsngMediationAdDto.rewardAmount = 5;
        legsngMediationAdDto.mediaExtra = "media_extra";
        SDKManager.SDKLog("聚合激励视频开始加载, 安卓ID = " + androidAdID + ", 苹果ID = " + iosAdId);
        LightGameSdkHelper.LightGameSDK.GetMediationAdService().LoadRewardVideoAd(legsngMediationAdDto);
        isLoadingAd = true;
    }

    /// <summary>
    /// The listener slots are static fields that get replaced, not added to, so registering on both
    /// load and cache leaves one handler per event.
    /// </summary>
    private void RegisterRewardVideoAdInteractionListener()
    {
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction = new System.Action(onRewardedAdShow);
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction = new System.Action(onRewardedAdClosed);
        AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction = new System.Action(onVideoError);
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction = new System.Action<bool, float, string>(onRewardVerify);
        AbsMediationRewardVideoAd.Android_MediationRewardAd_onSkippedVideo_Interaction = new System.Action(Android_onSkippedVideo);
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction = new System.Action(Android_onRewardClick);
        AbsMediationRewardVideoAd.MediationRewardAd_OnVideoComplete_Interaction = new System.Action(Android_onVideoComplete);
    }

    private void onRewardedAdShow()
    {
        SDKManager.SDKLog("聚合激励视频展示");
    }

    private void Android_onRewardClick()
    {
        SDKManager.SDKLog("聚合激励视频点击");
        List<EventVerificationDetail> EventVerificationDetails = new List<EventVerificationDetail>();
        EventVerificationDetails.Add(new EventVerificationDetail("ad_type", ad_type, true));
        EventVerificationDetails.Add(new EventVerificationDetail("rit_id", "REWARD_VIDEO_VERTICAL_AD_ID", true));
        EventVerificationDetails.Add(new EventVerificationDetail("ad_position", ad_position, true));
        EventVerificationDetails.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));
        GameEventVerification.Instance.OnEvent("ohayoo_game_button_click", EventVerificationDetails);
    }

    /// <summary>
    /// Only this listener delivers the result. If a verified reward arrives before the close, the
    /// success wrapper runs; otherwise the fail wrapper runs and reports showType.
    /// </summary>
    private void onRewardedAdClosed()
    {
        SDKManager.SDKLog("聚合激励视频关闭，是否观看完毕");
        ReleaseAdObject();
        if (isSuccess)
            onSuccsessCallback?.Invoke();
        else
            onFailCallback?.Invoke();
    }

    /// <summary>
    /// Releases the ad without changing isSuccess, so the outcome still depends on the
    /// reward-verify callback and the close.
    /// </summary>
    private void Android_onVideoComplete()
    {
        SDKManager.SDKLog("聚合激励视频播放完毕");
        ReleaseAdObject();
    }

    private void onVideoError()
    {
        SDKManager.SDKLog("聚合激励视频播放错误");
        // Sets the result and clears isSuccess so that the later close runs the fail path.
        showType = AdsShowType.失败;
        ReleaseAdObject();
        isSuccess = false;
    }

    private void onRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
    {
        string returnValue = "onFullVideoAdShow : rewardVerify = " + rewardVerify.ToString() + "--rewardAmount = " + (object)rewardAmount + "--rewardName = " + rewardName;
        SDKManager.SDKLog("激励视频播放完毕，验证是否有效发放奖励的回调" + returnValue);
        // Copies the SDK's verdict directly, so a false verify leaves the show counted as a fail.
        isSuccess = rewardVerify;
        ReleaseAdObject();
    }

    private void Android_onSkippedVideo()
    {
        SDKManager.SDKLog("跳过激励视频播放");
        // A skip is reported as 跳过 when the close runs the fail wrapper.
        showType = AdsShowType.跳过;
        isSuccess = false;
        ReleaseAdObject();
    }

    /// <summary>
    /// Public, and it clears only the stored ad; once cleared, shows report no fill until a load
    /// callback stores a new ad.
    /// </summary>
    public void ReleaseAdObject()
    {
        _mediationRewardVideoAd = null;
    }
}
