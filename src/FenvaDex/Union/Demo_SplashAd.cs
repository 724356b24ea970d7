/*
 * Runs a splash-ad demo driven by string commands. "load_splash_ad" fills a request and passes it
 * to the game SDK's mediation ad service. "show_splash_ad" displays the ad that the load callback
 * stored. Two fields hold the state: a loading flag and the loaded ad. Static SDK callbacks update
 * both, and most interaction callbacks drop the stored ad, so a load must finish before a show,
 * and the next load only proceeds once the ad has been released.
 */
namespace FenvaDex.Union
{
    /// <summary>
    /// A single shared instance, so the two fields below keep their values across every command.
    /// </summary>
    public class Demo_SplashAd : Singeton<Demo_SplashAd>, IFunctionDispatcher
    {
        /// <summary>
        /// Set only by the load-success callback and cleared by ReleaseAdObject; while it is
        /// non-null, further load requests are refused.
        /// </summary>
        private AbsMediationSplashAd _mediationSplashAd;
        /// <summary>
        /// True from the moment a request is issued until the SDK reports success or an error.
        /// </summary>
        private bool isLoadingAd;

        public void FunctionDispatch(string itemNameId)
        {
            // Any id other than the two cases below is silently ignored.
            switch (itemNameId)
            {
                case "load_splash_ad":
                    // Orientation 2 ends up in videoPlayOrientation, and the four ids are copied
                    // unchanged into the request; the last argument requests a non-express ad.
                    LoadMediationSplashAd(
                        2,
                        "YOUR_ANDROID_SPLASH_AD_ID",
                        "YOUR_IOS_SPLASH_AD_ID"
                        , "YOUR_ANDROID_DEFAULT_SPLASH_AD_ID"
                        , "YOUR_IOS_DEFAULT_SPLASH_AD_ID"
                        , false
                    );
                    break;
                case "show_splash_ad":
                    // Showing is refused while a load is pending or when nothing is stored; both
                    // cases toast and return.
                    if (isLoadingAd)
                    {
                        ToastManager.Instance.ShowToast( "广告正在加载中...");
                        return;
                    }

                    if (_mediationSplashAd == null)
                    {
                        Log.E("请先加载广告");
                        ToastManager.Instance.ShowToast( "请先加载广告");
                        return;
                    }

                    // Showing does not clear the field; it is cleared later by the interaction
                    // callbacks.
                    _mediationSplashAd.showSplashAd();
                    break;
            }
        }

        private void LoadMediationSplashAd(int orientation, string androidAdId, string iosAdId
            , string androidDefaultAdId, string iosDefaultAdId, bool isExpressAd = false)
        {
            // Same loading guard as in the show path, so repeated load commands cannot stack
            // requests.
            if (isLoadingAd)
            {
                ToastManager.Instance.ShowToast( "广告正在加载中...");
                return;
            }

            if (_mediationSplashAd != null)
            {
                Log.E("广告已经加载");
                ToastManager.Instance.ShowToast( "广告已经加载");
                return;
            }

            // These handlers are static, so each load replaces whatever handlers were there
            // before. An error clears the flag but leaves the ad null, so loading can simply be
            // retried.
            AbsMediationAdService.Mediation_SplashAd_OnError = (code, message) =>
            {
                isLoadingAd = false;
                string m = "OnSplashError-- code : " + code +
                           "--message : " + message;
                PrintD(m);
                
                ToastManager.Instance.ShowToast( m);
            };

            // On success the ad is stored first and only then are its interaction handlers wired
            // up.
            AbsMediationAdService.Mediation_SplashAd_OnSplashAdLoad = splashAd =>
            {
                isLoadingAd = false;
                PrintD("OnSplashAdLoad");
                
                ToastManager.Instance.ShowToast("OnSplashAdLoad");
                _mediationSplashAd = splashAd;
                RegisterSplashAdInteractionListener();
            };
            LGMediationSplashAdDTO lgMediationSplashAdDTO =
                new LGMediationSplashAdDTO();
            // The request asks for a 1080 by 1920 image and passes timeOut 3000 through as is.
            lgMediationSplashAdDTO.expectedImageSize =
                new LGMediationBaseConfigAdDTO.ExpectedImageSize(
                    1080,
                    1920);
            lgMediationSplashAdDTO.android_AdId = androidAdId;
            lgMediationSplashAdDTO.ios_AdId = iosAdId;
            lgMediationSplashAdDTO.android_default_AdId = androidDefaultAdId;
            lgMediationSplashAdDTO.ios_default_AdId = iosDefaultAdId;
            lgMediationSplashAdDTO.timeOut = 3000;
            lgMediationSplashAdDTO.videoPlayOrientation = orientation;
            lgMediationSplashAdDTO.isExpressAd = isExpressAd;
            LightGameSdkHelper.LightGameSDK.GetMediationAdService()
                .LoadSplashAd(lgMediationSplashAdDTO);
            // The flag is raised after the request call returns, not before it.
            isLoadingAd = true;
        }

        /// <summary>
        /// Assigns static delegates, overwriting any earlier ones; some fire only on iOS, one only
        /// on Android.
        /// </summary>
        private void RegisterSplashAdInteractionListener()
        {
            AbsMediationSplashAd.MediationSplashAd_OnWillVisible_Interaction = () => { onWillVisible(); };
            AbsMediationSplashAd.MediationSplashAd_OnDidClick_Interaction = () => { onDidClick(); };
            AbsMediationSplashAd.MediationSplashAd_OnDidClose_Interaction = () => { onDidClose(); };

            //  ios添加的回调
            AbsMediationSplashAd.iOS_MediationSplashAd_OnWillPresentFullScreenModal_Interaction =
                () => { onWillPresentFullScreenModal(); };
            AbsMediationSplashAd.iOS_MediationSplashAd_OnWillDismissFullScreenModal_Interaction =
                () => { onWillDismissFullScreenModal(); };
            AbsMediationSplashAd.iOS_MediationSplashAd_OnCountdownToZero_Interaction = () => { onCountdownToZero(); };
            AbsMediationSplashAd.iOS_MediationSplashAd_OnExpressViewDidPlayFinish_Interaction =
                () => { onExpressViewDidPlayFinish(); };
            // android 添加的回调
            AbsMediationSplashAd.Android_MediationSplashAd_OnSkipClick_Interaction = () => { onAndroidSkipClick(); };
        }

        /// <summary>
        /// This is the only interaction handler that leaves the stored ad in place.
        /// </summary>
        private void onWillVisible()
        {
            PrintD("onWillVisible");
            ToastManager.Instance.ShowToast("onWillVisible");
        }

        /// <summary>
        /// Each handler from here on logs, toasts and releases the ad, which allows a fresh load.
        /// </summary>
        private void onDidClick()
        {
            PrintD("onDidClick");
            ToastManager.Instance.ShowToast("onDidClick");
            ReleaseAdObject();
        }

        private void onDidClose()
        {
            PrintD("onDidClose");
            ToastManager.Instance.ShowToast("onDidClose");
            ReleaseAdObject();
        }

        private void onWillPresentFullScreenModal()
        {
            PrintD("onWillPresentFullScreenModal");
            ToastManager.Instance.ShowToast("onWillPresentFullScreenModal");
            ReleaseAdObject();
        }

        private void onWillDismissFullScreenModal()
        {
            PrintD("onWillDismissFullScreenModal");
            ToastManager.Instance.ShowToast("onWillDismissFullScreenModal");
            ReleaseAdObject();
        }

        private void onCountdownToZero()
        {
            PrintD("onCountdownToZero");
            ToastManager.Instance.ShowToast("onCountdownToZero");
            ReleaseAdObject();
        }

        private void onExpressViewDidPlayFinish()
        {
            PrintD("onExpressViewDidPlayFinish");
            ToastManager.Instance.ShowToast("onExpressViewDidPlayFinish");
            ReleaseAdObject();
        }

        private void onAndroidSkipClick()
        {
            PrintD("onAndroidSkipClick");
            ToastManager.Instance.ShowToast("onAndroidSkipClick");
            ReleaseAdObject();
        }

        /// <summary>
        /// Public, so callers outside the callbacks can also reset the state and unblock loading.
        /// </summary>
        public void ReleaseAdObject()
        {
            _mediationSplashAd = null;
        }

        /// <summary>
        /// Adds a fixed tag so these messages can be filtered in the log.
        /// </summary>
        private void PrintD(string msg)
        {
            Log.D("LG_Mediation_Ad : " + msg);
        }

        private void PrintE(string msg)
        {
            Log.E("LG_Mediation_Ad : " + msg);
        }
    }
}
