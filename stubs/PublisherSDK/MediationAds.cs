// Stand-in for the publisher SDK's mediation ads (FenvaDex.Union): every load fills, and a shown
// ad plays to its end, reporting through its class's static handlers on a later frame.
using System;
using UnityEngine;

namespace FenvaDex.Union
{
    public class LGMediationBaseConfigAdDTO
    {
        public string android_AdId, ios_AdId;
        public int videoPlayOrientation;
        public bool isExpressAd;

        public class ExpectedImageSize
        {
            public int width, height;

            public ExpectedImageSize(int width, int height)
            {
                this.width = width;
                this.height = height;
            }
        }
    }

    public class LGMediationRewardVideoAdDTO : LGMediationBaseConfigAdDTO
    {
        public string userID, rewardName, mediaExtra;
        public int rewardAmount;
    }

    public class LGMediationFullScreenVideoAdDTO : LGMediationBaseConfigAdDTO { }

    public class LGMediationSplashAdDTO : LGMediationBaseConfigAdDTO
    {
        public ExpectedImageSize expectedImageSize;
        public string android_default_AdId, ios_default_AdId;
        public int timeOut;
    }

    public class AbsMediationAdService
    {
        public static Action<int, string> Mediation_RewardVideoAd_OnError;
        public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdLoad;
        public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdCached;
        public static Action<int, string> Mediation_FullScreenVideoAd_OnError;
        public static Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad;
        public static Action<AbsMediationFullScreenVideoAd> Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached;
        public static Action<int, string> Mediation_SplashAd_OnError;
        public static Action<AbsMediationSplashAd> Mediation_SplashAd_OnSplashAdLoad;

        public void LoadRewardVideoAd(LGMediationRewardVideoAdDTO dto)
        {
            Debug.Log("LightGameSDK: load reward video ad " + dto.android_AdId);
            var ad = new AbsMediationRewardVideoAd(dto);
            UnityDispatcher.PostTask(() =>
            {
                Mediation_RewardVideoAd_OnRewardVideoAdLoad?.Invoke(ad);
                Mediation_RewardVideoAd_OnRewardVideoAdCached?.Invoke(ad);
            });
        }

        public void LoadFullScreenVideoAd(LGMediationFullScreenVideoAdDTO dto)
        {
            Debug.Log("LightGameSDK: load full screen video ad " + dto.android_AdId);
            var ad = new AbsMediationFullScreenVideoAd(dto);
            UnityDispatcher.PostTask(() =>
            {
                Mediation_FullScreenVideoAd_OnFullScreenVideoAdLoad?.Invoke(ad);
                Mediation_FullScreenVideoAd_OnFullScreenVideoAdCached?.Invoke(ad);
            });
        }

        public void LoadSplashAd(LGMediationSplashAdDTO dto)
        {
            Debug.Log("LightGameSDK: load splash ad " + dto.android_AdId);
            var ad = new AbsMediationSplashAd(dto);
            UnityDispatcher.PostTask(() => Mediation_SplashAd_OnSplashAdLoad?.Invoke(ad));
        }
    }

    public class AbsMediationRewardVideoAd
    {
        public static Action MediationRewardAd_OnRewardedAdShow_Interaction;
        public static Action MediationRewardAd_OnRewardedAdClosed_Interaction;
        public static Action MediationRewardAd_OnVideoError_Interaction;
        public static Action<bool, float, string> MediationRewardAd_OnRewardVerify_Interaction;
        public static Action Android_MediationRewardAd_onSkippedVideo_Interaction;
        public static Action MediationRewardAd_OnRewardClick_Interaction;
        public static Action MediationRewardAd_OnVideoComplete_Interaction;
        readonly LGMediationRewardVideoAdDTO m_Dto;

        internal AbsMediationRewardVideoAd(LGMediationRewardVideoAdDTO dto) { m_Dto = dto; }

        /// <summary>Show, video complete, reward verify, closed.</summary>
        public void showRewardVideoAd()
        {
            Debug.Log("LightGameSDK: show reward video ad " + m_Dto.android_AdId);
            UnityDispatcher.PostTask(() =>
            {
                MediationRewardAd_OnRewardedAdShow_Interaction?.Invoke();
                MediationRewardAd_OnVideoComplete_Interaction?.Invoke();
                MediationRewardAd_OnRewardVerify_Interaction?.Invoke(true, m_Dto.rewardAmount, m_Dto.rewardName);
                MediationRewardAd_OnRewardedAdClosed_Interaction?.Invoke();
            });
        }
    }

    public class AbsMediationFullScreenVideoAd
    {
        public static Action MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction;
        public static Action MediationFullScreenVideoAd_OnFullVideoAdClick_Interaction;
        public static Action MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction;
        public static Action MediationFullScreenVideoAd_OnVideoError_Interaction;
        public static Action MediationFullScreenVideoAd_OnSkippedVideo_Interaction;
        public static Action MediationFullScreenVideoAd_OnVideoComplete_Interaction;
        public static Action iOS_MediationFullScreenVideoAd_OnVideoWillPresentFullScreenModal_Interaction;
        readonly LGMediationFullScreenVideoAdDTO m_Dto;

        internal AbsMediationFullScreenVideoAd(LGMediationFullScreenVideoAdDTO dto) { m_Dto = dto; }

        /// <summary>Show, video complete, closed.</summary>
        public void showFullScreenVideoAd()
        {
            Debug.Log("LightGameSDK: show full screen video ad " + m_Dto.android_AdId);
            UnityDispatcher.PostTask(() =>
            {
                MediationFullScreenVideoAd_OnFullVideoAdShow_Interaction?.Invoke();
                MediationFullScreenVideoAd_OnVideoComplete_Interaction?.Invoke();
                MediationFullScreenVideoAd_OnFullVideoAdClosed_Interaction?.Invoke();
            });
        }
    }

    public class AbsMediationSplashAd
    {
        public static Action MediationSplashAd_OnWillVisible_Interaction;
        public static Action MediationSplashAd_OnDidClick_Interaction;
        public static Action MediationSplashAd_OnDidClose_Interaction;
        public static Action iOS_MediationSplashAd_OnWillPresentFullScreenModal_Interaction;
        public static Action iOS_MediationSplashAd_OnWillDismissFullScreenModal_Interaction;
        public static Action iOS_MediationSplashAd_OnCountdownToZero_Interaction;
        public static Action iOS_MediationSplashAd_OnExpressViewDidPlayFinish_Interaction;
        public static Action Android_MediationSplashAd_OnSkipClick_Interaction;
        readonly LGMediationSplashAdDTO m_Dto;

        internal AbsMediationSplashAd(LGMediationSplashAdDTO dto) { m_Dto = dto; }

        /// <summary>Will-visible, then did-close.</summary>
        public void showSplashAd()
        {
            Debug.Log("LightGameSDK: show splash ad " + m_Dto.android_AdId);
            UnityDispatcher.PostTask(() =>
            {
                MediationSplashAd_OnWillVisible_Interaction?.Invoke();
                MediationSplashAd_OnDidClose_Interaction?.Invoke();
            });
        }
    }
}
