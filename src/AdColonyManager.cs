/*
 * Serves the fallback video ads for AdManager: a Mobvista rewarded video first, then an AdColony
 * interstitial when Mobvista has nothing ready. Awake takes the option, popup and ad managers from
 * the root ParentComponent and starts both SDKs. AdColony runs as a chain of events: Configure,
 * then OnConfigurationCompleted requests an ad, OnRequestInterstitial caches it in _ad, and expiry
 * or closing requests the next one; Mobvista requests its next video after each close or failed
 * show. A successful view on either network ends in AdManager.Reward,
 * which grants whatever reward AdManager has already selected. A failure opens a FailPopUp.
 */
using System.Collections.Generic;
using UnityEngine;
using AdColony;

public class AdColonyManager : MonoBehaviour
{
    private const string android_appId = "YOUR_ADCOLONY_ANDROID_APP_ID";  // 광고 불러오는 앱아이디 android //노멀
    private const string android_zoneId = "YOUR_ADCOLONY_ANDROID_ZONE_ID";  // 광고 zone(광고판 구분 아이디) android//노멀

    private const string ios_appId = "YOUR_ADCOLONY_IOS_APP_ID";  // 광고 불러오는 앱아이디 IOS //노멀
    private const string ios_zoneId = "YOUR_ADCOLONY_IOS_ZONE_ID";  // 광고 zone(광고판 구분 아이디) IOS//노멀

    private string appId = string.Empty;                            // 현재 광고 불러오는 앱아이디
    private string zoneId = string.Empty;                           // 현재 광고 zone
    private AdColony.InterstitialAd _ad;

    private OptionManager _optionManager;
    private PopUpManager _popUpManager;
    private AdManager _adManager;

    //mobvista
    private string AOSAppID = "YOUR_MOBVISTA_ANDROID_APP_ID";
    private string IOSAppID = "YOUR_MOBVISTA_IOS_APP_ID";
    private string AOSUnitID = "YOUR_MOBVISTA_ANDROID_UNIT_ID";
    private string IOSUnitID = "YOUR_MOBVISTA_IOS_UNIT_ID";
    private string MVSDKApiKey = "YOUR_MOBVISTA_API_KEY";
    private string UnitID;

    void Awake()
    {
        // The option and popup managers come from the ParentComponent on the scene root, while
        // AdManager must sit on this same GameObject.
        _optionManager = transform.root.GetComponent<ParentComponent>()._optionManager;
        _popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
        _adManager = GetComponent<AdManager>();
        // Mobvista starts loading its first video here, before any show request can arrive.
        SetUpMobvista();
        SetUpAdColony();
    }

    void OnEnable()
    {
        // Mobvista reports the outcome of a shown video only through these static events. That is
        // why rewards for that network are granted in the handlers below and not in
        // ShowMobvistaRewardedAd.
        MobvistaManager.onRewardedVideoShownFailedEvent += onRewardedVideoShownFailedEvent;
        MobvistaManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
    }

    void OnDisable()
    {
        MobvistaManager.onRewardedVideoShownFailedEvent -= onRewardedVideoShownFailedEvent;
        MobvistaManager.onRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
    }

    void OnDestroy()
    {
        // SetUpAdColony subscribed these once, in Awake.
        Ads.OnConfigurationCompleted -= OnConfigurationCompleted;
        Ads.OnRequestInterstitial -= OnRequestInterstitial;
        Ads.OnExpiring -= OnExpiring;
        Ads.OnOpened -= OnOpened;
        Ads.OnClosed -= OnClosed;
    }

    //**************************************   AdColony  *******************************
    void SetUpAdColony()
    {
        appId = android_appId;
        zoneId = android_zoneId;

        // Set up listeners for ad events
        Ads.OnConfigurationCompleted += OnConfigurationCompleted;
        Ads.OnRequestInterstitial += OnRequestInterstitial;
        Ads.OnExpiring += OnExpiring;
        Ads.OnOpened += OnOpened;
        Ads.OnClosed += OnClosed;

        //✔광고 구성 먼저
        if (appId != null)
        {
            ConfigureAdColony();
        }
    }

    void ConfigureAdColony()
    {
        // Populate optional advanced options
        AdColony.AppOptions appOptions = new AdColony.AppOptions();
        appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationPortrait;  //세로타입

        // Configure AdColony in your launch handler
        //✔️광고 구성
        Ads.Configure(appId, appOptions, new string[] { zoneId });
    }

    void OnConfigurationCompleted(List<Zone> obj)
    {
        //✔️구성이 완료되면 광고 요청
        RequestNormalInterstitialAd();
    }

    void OnRequestInterstitial(InterstitialAd ad)
    {
        // An ad for any zone other than zoneId is not cached. Instead the whole configuration is
        // run again.
        if (ad.ZoneId == zoneId)
        {
            // Cache reference to returned ad
            _ad = ad;
        }
        else
        {
            //**❗메뉴얼상에는 근거가 없던 코드 . 응답받은 ZoneID가 다를 경우 다시 광고 구성
            ConfigureAdColony();
        }
    }

    void OnExpiring(InterstitialAd ad)
    {
        // Only the cached ad triggers a new request. Expiry of any other ad object is ignored.
        if (ad == _ad)
        {
            // Request a new ad if ad is expiring
            RequestNormalInterstitialAd();
        }
    }

    //광고 보여주기.mobvista가 불러오지 못 했으면 ad_color
    public void ShowInterstitial(bool mobvista)
    {
        // Passing true tries Mobvista first. ShowMobvistaRewardedAd calls back here with false
        // when its video is not ready, so one call with true covers both networks.
        if (mobvista)
        {
            //mobvista 불러오기
            ShowMobvistaRewardedAd();
        }
        else
        {
            bool result = HasAd();
            if (result)
            {
                //✔️있으면 광고 보여주기
                AdColony.Ads.ShowAd(_ad);
                // On this path Reward is called right after ShowAd returns, without waiting for
                // OnClosed. The reward selected in AdManager is therefore granted as soon as the
                // AdColony ad is shown.
                _adManager.Reward();
            }
            else
            {
                //✔없으면 광고 재요청
                _popUpManager.FailPopUp(4);
                RequestNormalInterstitialAd();
            }
        }
    }

    //cache한 광고가 있는가? 확인 있으면 ture 없으면 false
    bool HasAd()
    {
        // Returns true only when OnRequestInterstitial has cached an ad and its Expired flag is
        // still false.
        return _ad != null && !(_ad.Expired);
    }

    //광고를 요청해도 약 1~2분 약에 광고가 업데이트되서 응할수있다고함
    void RequestNormalInterstitialAd()
    {
        //✔️광고 요청
        AdColony.Ads.RequestInterstitialAd(zoneId, null);
    }

    //광고 보여줄시 광고들 음악 , 소리 off
    void OnOpened(InterstitialAd ad)
    {
        // Indices 0 and 1 of _xBtnOn pair with _music[0] and _music[1]. Only objects whose flag is
        // false are turned off while the ad plays, and OnClosed turns exactly those back on.
        if (!_optionManager._xBtnOn[0])
        {
            _optionManager._music[0].SetActive(false);
        }
        if (!_optionManager._xBtnOn[1])
        {
            _optionManager._music[1].SetActive(false);
        }
    }

    //광고 닫았을때. 광고 다시 요청
    void OnClosed(InterstitialAd ad)
    {
        if (!_optionManager._xBtnOn[0])
        {
            _optionManager._music[0].SetActive(true);
        }
        if (!_optionManager._xBtnOn[1])
        {
            _optionManager._music[1].SetActive(true);
        }
        // Requesting again here keeps one ad queued for the next ShowInterstitial(false).
        RequestNormalInterstitialAd();
    }

    void RequestAd()
    {
        AdOptions options = new AdOptions();
        options.ShowPrePopup = true;
        options.ShowPostPopup = true;
        Ads.RequestInterstitialAd("zone_id_1", options);
    }

    //*******************mobvista
    void SetUpMobvista()
    {
        // The Android app id and unit id are used. The rewarded video plugin is loaded for that
        // one unit, and a first video is requested straight away.
        MobvistaConfig.initialMVSDK(AOSAppID, MVSDKApiKey);
        UnitID = AOSUnitID;
        string[] _unitArray = { UnitID };
        Mobvista.loadRewardedVideoPluginsForAdUnits(_unitArray);
        Mobvista.requestRewardedVideo(UnitID);
    }

    public void ShowMobvistaRewardedAd()
    {
        // When Mobvista has no video ready, the call falls through to the AdColony path, so the
        // player may get an interstitial instead.
        if (Mobvista.isVideoReadyToPlay(UnitID))
        {
            Mobvista.showRewardedVideo(UnitID, "1", "1");
        }
        else
        {
            ShowInterstitial(false);
        }
    }

    void onRewardedVideoShownFailedEvent(string adUnitId)
    {
        // A failed show opens failure popup 0 and requests the next video. The pending reward
        // state in AdManager is left as it was.
        Mobvista.requestRewardedVideo(UnitID);
        _popUpManager.FailPopUp(0);
    }

    void onRewardedVideoClosedEvent(MobvistaManager.MVRewardData rewardData)
    {
        // The next video is requested first. Reward is granted only when Mobvista marks the view
        // as converted. A video that was closed but not converted opens failure popup 0.
        Mobvista.requestRewardedVideo(UnitID);
        if (rewardData.converted)
        {
            _adManager.Reward();
        }
        else
        {
            _popUpManager.FailPopUp(0);
        }
    }
}
