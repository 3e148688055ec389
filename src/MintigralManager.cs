/*
 * Wraps the Mobvista rewarded-video SDK. Awake takes the popup and ad managers from the root
 * ParentComponent. Start initialises the SDK and preloads a video for the Android unit.
 * ShowRewardedAd plays the video only when one is ready, and the close event requests the next
 * video, then either grants the AdManager reward or shows a failure popup.
 */
using UnityEngine;

public class MintigralManager : MonoBehaviour
{
	private PopUpManager _popUpManager;
	private AdManager _adManager;

	private string AOSAppID = "YOUR_ANDROID_APP_ID";
	private string IOSAppID = "YOUR_IOS_APP_ID";

	private string AOSUnitID = "YOUR_ANDROID_UNIT_ID";
	private string IOSUnitID = "YOUR_IOS_UNIT_ID";

	private string MVSDKApiKey = "YOUR_API_KEY";
	private void Awake()
	{
		_popUpManager = transform.root.GetComponent<ParentComponent>()._popUpManager;
		_adManager = transform.root.GetComponent<ParentComponent>()._adManager;
	}
	private void OnEnable()
	{
		MobvistaManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;
	}
	private void OnDisable()
	{
		MobvistaManager.onRewardedVideoClosedEvent -= onRewardedVideoClosedEvent;
	}
	private void Start()
	{
		MobvistaConfig.initialMVSDK(AOSAppID, MVSDKApiKey);

		string[] rewardedVideoPluginsForAdUnits = { AOSUnitID, IOSUnitID };

		Mobvista.loadRewardedVideoPluginsForAdUnits(rewardedVideoPluginsForAdUnits);

		Mobvista.requestRewardedVideo(AOSUnitID);
	}
	public void ShowRewardedAd()
	{
		if (Mobvista.isVideoReadyToPlay(AOSUnitID))
		{
			Mobvista.showRewardedVideo(AOSUnitID, "1", "1");
		}
	}
	/// <summary>
	/// Only a converted result pays out; any other close shows failure popup 0.
	/// </summary>
	private void onRewardedVideoClosedEvent(MobvistaManager.MVRewardData rewardData)
	{
		Mobvista.requestRewardedVideo(AOSUnitID);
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
