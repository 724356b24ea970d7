/*
 * Loads, shows and reports a full-screen video ad through the mediation ad service, as a singleton
 * that holds at most one loaded ad in _mediationFullScreenVideoAd. LoadFullVideoAds starts a load
 * whose service handlers store the ad and register the static interaction listeners.
 * ShowFullVideoAds checks cooldowns, stores per-show success, fail and no-ads wrappers in the
 * public callback fields, then plays the ad. The interaction callbacks clear the held ad and
 * record isSuccess or showType, and the close callback picks the success or fail wrapper from
 * them. Load requests, load results, shows, clicks and show ends are reported through
 * GameEventVerification, and a successful show requests the next ad.
 */
using System;
using System.Collections.Generic;
using FenvaDex.Union;
using UnityEngine;
using UnityEngine.Events;

public class FullScreenVideoAd : Singeton<FullScreenVideoAd>, IFunctionDispatcher
{
    /// <summary>
    /// The held ad, or null when none is ready; set by the load and cached handlers and cleared by
    /// ReleaseAdObject, so a non-null value is what lets a show start.
    /// </summary>
    private AbsMediationFullScreenVideoAd _mediationFullScreenVideoAd;

    /// <summary>
    /// Set by ShowFullVideoAds to its wrappers and invoked by onFullVideoAdClosed or by the debug
    /// show case; the debug path does not assign them, so it runs whichever wrappers were stored
    /// last, or none.
    /// </summary>
    public UnityAction onSuccsessCallback;
    public UnityAction onFailCallback;
    public UnityAction onNoAdsCallback;

    #region 加载广告

    /// <summary>
    /// True between a load request and its error, load or cached handler; it blocks further loads,
    /// and ShowFullVideoAds treats it as no-fill.
    /// </summary>
    private bool isLoadingAd = false;

    /// <summary>
    /// Result sent in the fail event: set to the fail value at each show start, replaced by skip on
    /// a skipped video, and set to no-fill when no ad is held or a load is running.
    /// </summary>
    private AdsShowType showType;

    /// <summary>
    /// Budget for reported load errors: reset to 5 on each load or show request and decremented per
    /// reported error, so after five errors further ones are only logged.
    /// </summary>
    private int requestTimes = 5;

    private string ad_type = "全屏视频广告";

    /// <summary>
    /// Stored per show for the click event, which runs outside ShowFullVideoAds; the show-end
    /// wrappers use the parameters captured in their closures instead.
    /// </summary>
    private string ad_position;
    private string ad_position_type;

    /// <summary>
    /// Set by the video-complete callback and cleared at show start and on a play error;
    /// onFullVideoAdClosed reads it to choose the success or fail wrapper.
    /// </summary>
    private bool isSuccess;

    /// <summary>
    /// Reports a request and asks for an ad with orientation 1, the value the debug vertical cases
    /// pass, but only when no load is running and no ad is held.
    /// </summary>
    public void LoadFullVideoAds()
    {
        // Both guards return silently, so repeated calls while loading or holding an ad send no
        // extra request events.
        if (isLoadingAd) return;
        if (_mediationFullScreenVideoAd != null) return;

        List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
        detials.Add(new EventVerificationDetail("ad_type", ad_type,true));
        detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));

        GameEventVerification.Instance.OnEvent("ohayoo_game_request", detials);
        GameEventVerification.Instance.OnEvent("ohayoo_game_full_request", detials);

        requestTimes = 5;
        
        // In the Unity editor the events are still sent but no SDK load is requested, so no ad
        // arrives and shows take the no-fill path.
        if (!Application.isEditor)
        {
            LoadMediationFullScreenVideoAd(1, "<ANDROID_FULL_AD_ID>", "<IOS_FULL_AD_ID>");
        }   
    }

    #endregion

    #region DEBUG

    /// <summary>
    /// Debug entry point keyed by menu item id: the load cases request ads with orientation 2 or 1
    /// and an optional express flag, and the show cases play the held ad without the cooldown
    /// checks or the request and show events of ShowFullVideoAds.
    /// </summary>
    public void FunctionDispatch(string itemNameId)
    {
        switch (itemNameId)
        {
                //横板视频
            case "load_full_screen_ad_h":
                LoadMediationFullScreenVideoAd(2, "<ANDROID_AD_ID_H>", "<IOS_AD_ID_H>");
                break;
                //竖版视频
            case "load_full_screen_ad_v":
                LoadMediationFullScreenVideoAd(1, "<ANDROID_AD_ID_V>", "<IOS_AD_ID_V>");
                break;
                //横板视频 express
            case "load_express_full_screen_ad_h":
                LoadMediationFullScreenVideoAd(2, "<ANDROID_EXPRESS_AD_ID_H>", "<IOS_FULL_AD_ID>", true);
                break;
                //竖版视频 express
            case "load_express_full_screen_ad_v":
                LoadMediationFullScreenVideoAd(1, "<ANDROID_EXPRESS_AD_ID_V>", "<IOS_FULL_AD_ID>", true);
                break;
                //展示
            case "show_full_screen_ad":
            case "show_express_full_screen_ad":
                // A running load runs only onFailCallback, while a missing ad runs both the no-ads
                // and fail callbacks; showType is not changed on either path.
                if (isLoadingAd)
                {
                    SDKManager.SDKLog("全屏视频广告正在加载中...");
                    if (onFailCallback != null) onFailCallback();
                    return;
                }

                if (_mediationFullScreenVideoAd == null)
                {
                    SDKManager.SDKLog("请先加载全屏视频广告");
                    if (onNoAdsCallback != null) onNoAdsCallback();
                    if (onFailCallback != null) onFailCallback();
                    return;
                }
                else
                {
                    // Same per-show reset as in ShowFullVideoAds, so the close callback reports
                    // failure unless the video completes.
                    isSuccess = false;
                    showType = AdsShowType.失败;
                    _mediationFullScreenVideoAd.showFullScreenVideoAd();
                }

                break;
        }
    }

    #endregion

    #region 观看广告

    /// <summary>
    /// Time of the last full-screen show end other than a no-fill; it starts far in the past so the
    /// first interval check passes, and RewardVideoAd.lastWatchTime is the matching value for
    /// rewarded videos.
    /// </summary>
    private DateTime lastWatchTime = new DateTime(2000, 1, 1);

    /// <summary>
    /// True only when no load is running, an ad is held and both cooldowns have passed; thresholds
    /// are seconds looked up in SDKManager arrays by abVersion, e.g. with a threshold of 30 a
    /// rewarded video ended 20 s ago gives false.
    /// </summary>
    public bool canShowFullVideoAds
    {
        get
        {
            if (isLoadingAd) return false;
            if (_mediationFullScreenVideoAd == null) return false;
            if ((DateTime.Now - RewardVideoAd.lastWatchTime).TotalSeconds <SDKManager.watchFullVideoAfterRewardVideo[SDKManager.abVersion]) return false;
            if ((DateTime.Now - lastWatchTime).TotalSeconds < SDKManager.watchFullVideoInvoke[SDKManager.abVersion]) return false;
            return true;
        }
    }

    /// <summary>
    /// Order matters: cooldown checks, then the loading and no-ad checks that report no-fill, then
    /// the per-show resets and request, button and show events; only then are the wrappers stored
    /// and the ad played, and the outcome arrives later through onFullVideoAdClosed.
    /// </summary>
    public void ShowFullVideoAds(UnityAction onSuccess, string ad_position, string ad_position_type, UnityAction noAds = null, UnityAction onFail = null, bool force = false)
    {
        // When G.freeAll is set, success is reported at once with no ad, no event and no cooldown
        // change.
        if (G.freeAll)
        {
            onSuccess?.Invoke();
            return;
        }

        // force skips both cooldowns but not the loading and no-ad checks below.
        if (!force)
        {
            // Example: a threshold of 60 with a rewarded video ended 45 s ago fails here, calling
            // only onFail, with no event and no change to lastWatchTime.
            if ((DateTime.Now - RewardVideoAd.lastWatchTime).TotalSeconds < SDKManager.watchFullVideoAfterRewardVideo[SDKManager.abVersion])
            {
                SDKManager.SDKLog("观看奖励视频间隔" + (DateTime.Now - RewardVideoAd.lastWatchTime).TotalSeconds + " < " + SDKManager.watchFullVideoAfterRewardVideo[SDKManager.abVersion] + "s, 不打开全屏视频广告");
                onFail?.Invoke();
                return;
            }
            if ((DateTime.Now - lastWatchTime).TotalSeconds < SDKManager.watchFullVideoInvoke[SDKManager.abVersion])
            {
                SDKManager.SDKLog("观看全屏视频间隔" + (DateTime.Now - lastWatchTime).TotalSeconds + " < " + SDKManager.watchFullVideoInvoke[SDKManager.abVersion] + "s, 不打开全屏视频广告");
                onFail?.Invoke();
                return;
            }
        }
        
        this.ad_position = ad_position;
        this.ad_position_type = ad_position_type;
        
        // Success wrapper: reports the success result, resumes music, restarts the full-screen
        // cooldown, calls the caller, then requests the next ad; the close callback has already
        // cleared the held ad, so LoadFullVideoAds is not stopped by it.
        UnityAction onSuccsess = () =>
        {
            List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
            detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
            detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));
            detials.Add(new EventVerificationDetail("ad_position", ad_position, true));
            detials.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));
            detials.Add(new EventVerificationDetail("result", AdsShowType.成功.ToString(), true));
            GameEventVerification.Instance.OnEvent("ohayoo_game_show_end", detials);
            GameEventVerification.Instance.OnEvent("ohayoo_game_full_show_end", detials);
            
            VelviBex.AudioManager.pauseMusic = false;
            
            lastWatchTime = DateTime.Now;
            onSuccess?.Invoke();
            LoadFullVideoAds();
        };
        // Fail wrapper: reports showType as the result and calls onFail but requests no new ad
        // itself; a reload comes from onNoAds on the no-fill paths.
        UnityAction onF = () =>
        {
            List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
            detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
            detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));
            detials.Add(new EventVerificationDetail("ad_position", ad_position, true));
            detials.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));
            // showType holds the reason set by the error or skip callback, no-fill from the
            // checks below, or the fail that each show starts with.
            detials.Add(new EventVerificationDetail("result", showType.ToString(), true));
            GameEventVerification.Instance.OnEvent("ohayoo_game_show_end", detials);
            GameEventVerification.Instance.OnEvent("ohayoo_game_full_show_end", detials);
            
            VelviBex.AudioManager.pauseMusic = false;
            
            // No ad was shown on a no-fill, so the cooldown does not restart.
            if (showType != AdsShowType.没填充) lastWatchTime = DateTime.Now;
            onFail?.Invoke();
        };
        // No-ads wrapper: resumes music and starts a load before calling the caller's noAds; the
        // no-fill paths below run it before the fail wrapper, so both caller callbacks fire.
        UnityAction onNoAds = () =>
        {
            VelviBex.AudioManager.pauseMusic = false;
            LoadFullVideoAds();
            noAds?.Invoke();
        };

        // While a load runs the result is no-fill: the LoadFullVideoAds inside onNoAds returns at
        // once, and the fail event leaves the cooldown unchanged.
        if (isLoadingAd)
        {
            SDKManager.SDKLog("全屏广告正在加载中...");
                    showType = AdsShowType.没填充;
                    onNoAds?.Invoke();
                    onF?.Invoke();
            return;
        }

        // With no ad held, onNoAds starts a new load and the fail wrapper reports no-fill.
        if (_mediationFullScreenVideoAd == null)
        {
            SDKManager.SDKLog("请先加载全屏广告");
            showType = AdsShowType.没填充;
            onNoAds?.Invoke();
            onF?.Invoke();
            return;
        }

        // Reset before playing so that a close without the complete callback takes the fail
        // wrapper, reporting fail unless a skip or error changes showType.
        isSuccess = false;
        showType = AdsShowType.失败;
        
        List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
        detials.Add(new EventVerificationDetail("ad_type", ad_type,true));
        detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));

        GameEventVerification.Instance.OnEvent("ohayoo_game_request", detials);
        GameEventVerification.Instance.OnEvent("ohayoo_game_full_request", detials);

        // Same error budget reset as LoadFullVideoAds.
        requestTimes = 5;

        //播放视频前暂停背景音乐
        VelviBex.AudioManager.pauseMusic = true;

        detials = new List<EventVerificationDetail>();
        detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
        detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));
        detials.Add(new EventVerificationDetail("ad_position", ad_position, true));
        detials.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));

        GameEventVerification.Instance.OnEvent("ohayoo_game_button_show", detials);
        GameEventVerification.Instance.OnEvent("ohayoo_game_button_click", detials);
        GameEventVerification.Instance.OnEvent("ohayoo_game_button_full_show", detials);
        GameEventVerification.Instance.OnEvent("ohayoo_game_button_full_click", detials);

        // The scene fields are appended after the button events are sent, so only the two show
        // events carry them; the scene id is the literal 0 and the description repeats
        // ad_position.
        detials.Add(new EventVerificationDetail("rit_scene", 0, true));
        detials.Add(new EventVerificationDetail("rit_scene_describe", ad_position, true));

        GameEventVerification.Instance.OnEvent("ohayoo_game_show", detials);
        GameEventVerification.Instance.OnEvent("ohayoo_game_full_show", detials);

        // Stays false until onFullVideoAdClosed runs.
        G.watchFullAdsComplete = false;

        // Stored before the play call, since the interaction callbacks reach the wrappers only
        // through these fields.
        onSuccsessCallback = onSuccsess;
        onFailCallback = onF;
        onNoAdsCallback = onNoAds;
        _mediationFullScreenVideoAd.showFullScreenVideoAd();
    }

    #endregion

#region 穿山甲

    /// <summary>
    /// 请求加载全屏视频广告
    /// </summary>
    /// <param name="orientation">视频播放方向</param>
    /// <param name="androidAdId">安卓广告位ID</param>
    /// <param name="iosAdId">iOS广告位ID</param>
    private void LoadMediationFullScreenVideoAd(int orientation, string androidAdId, string iosAdId, bool isExpressAd = false)
    {
        // Refuses while a load runs, marking no-fill, or while an ad is held; otherwise it
        // installs the service's load handlers and sends the request described by the DTO.
        if (isLoadingAd)
        {
            SDKManager.SDKLog("全屏视频广告正在加载中...");
            showType = AdsShowType.没填充;
            return;
        }

        if (_mediationFullScreenVideoAd != null)
        {
            SDKManager.SDKLog("全屏视频广告已经加载");
            return;
        }

        // The service keeps one static handler per event, so assigning here replaces any handler
        // set by an earlier load; the closures update this singleton's fields.
        AbsMediationAdService.Mediation_FullScreenVideoAd_OnError = (int code, string message) =>
        {
            // Clearing the flag lets the next LoadFullVideoAds retry; the held ad stays null, so
            // shows report no-fill until a load succeeds.
            isLoadingAd = false;
            string responseMessage = "OnFullScreenError-- code : " + code + "--message : " + message;
            SDKManager.SDKLog("全屏视频广告加载错误" + responseMessage);
            
            //为了过审处理：留存
            if (requestTimes > 0)
            {
                List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
                detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
                detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));
                detials.Add(new EventVerificationDetail("ad_code", code, true));
                detials.Add(new EventVerificationDetail("result", "错误", true));

                GameEventVerification.Instance.OnEvent("ohayoo_game_send", detials);
                GameEventVerification.Instance.OnEvent("ohayoo_game_full_send", detials);

                // Each reported error uses up one unit of the budget, so the sixth error in a row
                // is only logged.
                requestTimes--;
            }
        };
        AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad =
            (AbsMediationFullScreenVideoAd fullscreenVideoAd) =>
            {
                isLoadingAd = false;
                SDKManager.SDKLog("全屏视频广告加载成功");
                // The ad is stored and its interaction listeners registered on load, so a show
                // before the cache still reports its close.
                _mediationFullScreenVideoAd = fullscreenVideoAd;
                RegisterFullScreenVideoAdInteractionListener();
                
                //为了过审处理：留存
                List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
                detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
                detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));
                // The success event sends the fixed code 2000, while the error path sends the code
                // the service passed in.
                detials.Add(new EventVerificationDetail("ad_code", 2000, true));
                detials.Add(new EventVerificationDetail("result", "成功", true));

                GameEventVerification.Instance.OnEvent("ohayoo_game_send", detials);
                GameEventVerification.Instance.OnEvent("ohayoo_game_full_send", detials);
            };
        AbsMediationAdService.Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached =
            (AbsMediationFullScreenVideoAd fullscreenVideoAd) =>
            {
                // Repeats the load handler's state updates without sending events, assigning the
                // same listeners again.
                isLoadingAd = false;
                SDKManager.SDKLog("全屏视频广告加载后，缓存成功");
                _mediationFullScreenVideoAd = fullscreenVideoAd;
                RegisterFullScreenVideoAdInteractionListener();
            };

        LGMediationFullScreenVideoAdDTO dto = new LGMediationFullScreenVideoAdDTO();
        dto.android_AdId = androidAdId;
        dto.ios_AdId = iosAdId;
        dto.videoPlayOrientation = orientation;
        dto.isExpressAd = isExpressAd;
        SDKManager.SDKLog("全屏视频开始加载, 安卓ID = " + androidAdId + ", 苹果ID = " + iosAdId);
        LightGameSdkHelper.LightGameSDK.GetMediationAdService().LoadFullScreenVideoAd(dto);
        // Cleared by the error, load or cached handler.
        isLoadingAd = true;
    }
        
    /// <summary>
    /// 全屏视频注册广告互动监听
    /// </summary>
    private void RegisterFullScreenVideoAdInteractionListener()
    {
        // Registering assigns static fields on the ad type, so the latest assignment is the one
        // that fires.
        AbsMediationFullScreenVideoAd.
            MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction = onFullVideoAdShow;
        AbsMediationFullScreenVideoAd.
            MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction = onFullVideoAdClick;
        AbsMediationFullScreenVideoAd.
            MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction = onFullVideoAdClosed;
        AbsMediationFullScreenVideoAd.
            MediationFullScreenVideoAd_OnVideoError_Interaction = onVideoError;
        AbsMediationFullScreenVideoAd.
            MediationFullScreenVideoAd_OnSkippedVideo_Interaction = Android_onSkippedVideo;
        AbsMediationFullScreenVideoAd.
            MediationFullScreenVideoAd_OnVideoComplete_Interaction = Android_onVideoComplete;
        AbsMediationFullScreenVideoAd.
            iOS_MediationFullScreenVideoAd_OnVideoWillPresentFullScreenModal_Interaction = iOS_OnVideoWillPresentFullScreenModal;
    }
    /// <summary>
    /// 广告展示回调
    /// </summary>
    private void onFullVideoAdShow()
    {
        SDKManager.SDKLog("全屏视频广告的展示回调 每个广告仅回调一次");
    }
    /// <summary>
    /// 广告被点击回调
    /// </summary>
    private void onFullVideoAdClick()
    {
        SDKManager.SDKLog("全屏视频广告的下载bar点击回调");


        // A click clears the held ad like the other interaction callbacks, so a later show needs a
        // new load.
        ReleaseAdObject();

        //上报
        List<EventVerificationDetail> detials = new List<EventVerificationDetail>();
        detials.Add(new EventVerificationDetail("ad_type", ad_type, true));
        detials.Add(new EventVerificationDetail("rit_id", "<ANDROID_FULL_AD_ID>", true));
        detials.Add(new EventVerificationDetail("ad_position", ad_position, true));
        detials.Add(new EventVerificationDetail("ad_position_type", ad_position_type, true));

        GameEventVerification.Instance.OnEvent("ohayoo_game_button_click", detials);
        GameEventVerification.Instance.OnEvent("ohayoo_game_button_full_click", detials);
    }
    /// <summary>
    /// 广告关闭回调
    /// </summary>
    private void onFullVideoAdClosed()
    {
        SDKManager.SDKLog("全屏视频广告关闭");

        // Cleared before the wrappers run, so the success wrapper's LoadFullVideoAds can start a
        // new load.
        ReleaseAdObject();
        G.watchFullAdsComplete = true;
        // isSuccess is true only if the complete callback ran after the show began and no play
        // error came after it.
        if (isSuccess)
            onSuccsessCallback?.Invoke();
        else
            onFailCallback?.Invoke();
    }
    /// <summary>
    /// 广告播放完毕
    /// </summary>
    private void Android_onVideoComplete()
    {
        SDKManager.SDKLog("全屏视频广告播放完毕");
        ReleaseAdObject();
        isSuccess = true;
    }
    /// <summary>
    /// 广告播放错误
    /// </summary>
    private void onVideoError()
    {
        SDKManager.SDKLog("全屏视频广告播放错误");
        ReleaseAdObject();
        // A play error overrides any earlier skip result and completion, so the close takes the
        // fail path with the fail result.
        showType = AdsShowType.失败;
        isSuccess = false;
    }
    /// <summary>
    /// 广告跳过
    /// </summary>
    private void Android_onSkippedVideo()
    {
        SDKManager.SDKLog("全屏视频广告跳过视频播放");
        ReleaseAdObject();
        // A skip changes only the reported result; isSuccess keeps its value, so a skip after
        // completion still closes as success.
        showType = AdsShowType.跳过;
    }
    /// <summary>
    /// iOS广告将要展示详情页面
    /// </summary>
    private void iOS_OnVideoWillPresentFullScreenModal()
    {
        SDKManager.SDKLog("全屏视频广告弹出详情广告页");
        // Like a click, opening the detail page clears the held ad.
        ReleaseAdObject();
    }

#endregion

    /// <summary>
    /// Only drops this class's reference, which unblocks the next load; the SDK ad object itself is
    /// not touched here.
    /// </summary>
    public void ReleaseAdObject()
    {
        _mediationFullScreenVideoAd = null;
    }
}
