/*
 * Static front for ads, in-app payments, analytics, remote parameters, rating and image sharing.
 * One component's Awake wires up the SDK components on its GameObject and sets a static flag;
 * after that, the static methods forward calls to those SDKs, and most of them return early or
 * return false before the flag is set. Ad and payment results come back as SDK events and are
 * passed on to the public static callback fields that game code assigns. Rewarded-video results
 * from AdMob are only recorded by their handlers and are delivered later from Update. In the
 * editor, Pay and PlayVideoAd report success at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using cn.sharesdk.unity3d;
using GoogleMobileAds.Api;

public class BusinessManager : MonoBehaviour
{
	public delegate void OnVideoAdAvailable(bool available);
	public delegate void OnVideoAdFinished(bool isCompleted);
	public delegate void OnPaymentSuccessCallback(string product);
	public delegate void OnPaymentFailCallback(string error);
	public delegate void OnRequestProductInfoSuccessCallback(string productId, string productTitle, string productDescription, string price);
	public delegate void OnRequestProductInfoFailCallback(string productId);
	public delegate void ShareGameCallback(bool success);

	/// <summary>
	/// Pending rewarded-video result from AdMob. The Handle methods write it, and Update reads it
	/// and resets it to None. It is a single slot, so a newer message overwrites one that has not
	/// yet been delivered.
	/// </summary>
	private enum AdmobMessageType
	{
		None,
		LoadSuccess,
		LoadFail,
		Complete,
		Skip
	}
	public static OnPaymentSuccessCallback kOnPaymentSuccessCallback;
	public static OnPaymentFailCallback kOnPaymentFailCallback;
	public static OnRequestProductInfoSuccessCallback kOnRequestProductInfoSuccessCallback;
	public static OnRequestProductInfoFailCallback kOnRequestProductInfoFailCallback;
	public static OnVideoAdFinished kOnVideoAdFinished;
	public static OnVideoAdAvailable kOnVideoAdAvailable;
	private static ShareGameCallback _shareGameCallback;

	static private ZYTools _zyTools;
	static private AndroidIABService _androidIab;
	static private ShareSDK _shareSdk = null;
	static private ZYAdAggregate aggregate;
	/// <summary>
	/// Shared by all instances, so a second BusinessManager's Awake skips setup and the statics
	/// keep pointing at the first instance's components.
	/// </summary>
	static private bool _isInited = false;
	/// <summary>
	/// Per instance, so only the instance that actually ran setup unsubscribes in OnDestroy and
	/// clears _isInited. That lets a later instance initialize again.
	/// </summary>
	private bool _didInit = false;
	static private AdmobMessageType admobMessageType = AdmobMessageType.None;
	static private InterstitialAd interstitial;
	static public RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// Refresh success and refresh failure both set up the interstitial and video zones, so the
	/// zones are initialized whether or not fresh remote config arrived.
	/// </summary>
	private void Aggregate_KRefreshRemoteConfigSucccessEvent()
	{
		aggregate.InitInterstitial("插屏");
		aggregate.InitVideo("视频");
	}

	private void Aggregate_KRefreshRemoteConfigFailedEvent(string errorMessage)
	{
		aggregate.InitInterstitial("插屏");
		aggregate.InitVideo("视频");
	}

	/// <summary>
	/// Only video zones matter here: failing to receive a video reports it as unavailable, and
	/// other zone types are ignored.
	/// </summary>
	private void Aggregate_KAdFailToReceiveEvent(ZYAGAdPlatformConfig config)
	{
        if (config.zoneType == ZYAdAggregate.ZYAGAdZoneType.Video)
        {
			if(kOnVideoAdAvailable != null)
            {
				kOnVideoAdAvailable(false);
            }
        }
	}

	private void Aggregate_KAdReceivedEvent(ZYAGAdPlatformConfig config)
	{
		if(config.zoneType == ZYAdAggregate.ZYAGAdZoneType.Video)
        {
			if(kOnVideoAdAvailable != null)
            {
				kOnVideoAdAvailable(true);
            }
        }
	}

	/// <summary>
	/// A skipped aggregate video reports finished(false). A completed one reports finished(true)
	/// below, through the same callback AdMob results use.
	/// </summary>
	private void Aggregate_KAdSkippedEvent(ZYAGAdPlatformConfig config)
	{
		if (config.zoneType == ZYAdAggregate.ZYAGAdZoneType.Video)
		{
			if (kOnVideoAdFinished != null)
			{
				kOnVideoAdFinished(false);
			}
		}
	}

	private void Aggregate_KAdRequestEvent(ZYAGAdPlatformConfig config)
	{
	}

	private void Aggregate_KAdCompleteEvent(ZYAGAdPlatformConfig config)
    {
        if (config.zoneType == ZYAdAggregate.ZYAGAdZoneType.Video)
        {
			if (kOnVideoAdFinished != null)
			{
				kOnVideoAdFinished(true);
			}
		}
    }

	/// <summary>
	/// Once a video starts displaying, it is reported as no longer available, since the loaded ad
	/// has been used.
	/// </summary>
	private void Aggregate_KAdDisplayEvent(ZYAGAdPlatformConfig config)
	{
		if (config.zoneType == ZYAdAggregate.ZYAGAdZoneType.Video)
		{
			if (kOnVideoAdAvailable != null)
			{
				kOnVideoAdAvailable(false);
			}
		}
	}

	void OnDestroy()
	{
		// Instances whose Awake returned early never subscribed, so there is nothing for them to
		// remove.
		if(!_didInit)
        {
			return;
        }
		_zyTools.kOnGetParamBack -= ZYToolsOnGetParamBack;
		_zyTools.kOnGetAdGift -= ZYToolsOnGetAdGift;
		_zyTools.kOnRateBlock -= ZYToolsOnRateBlock;
		if(_shareSdk != null)
        {
			_shareSdk.shareHandler -= ShareResultHandler;
			_shareSdk.authHandler -= AuthResultHandler;
		}
		if(_androidIab != null)
        {
			_androidIab.kPaymentPurchasedCallback -= OnPaymentSuccess;
			_androidIab.kPaymentFailCallback -= OnPaymentFail;
			_androidIab.kProductInfoReceivedCallback -= OnRequestProductInfoSuccess;
			_androidIab.kProductInfoFailCallback -= OnRequestProductInfoFail;
		}
		_isInited = false;
	}

	private void Update()
    {
		// Each case fires its listener and resets to None only when a listener is assigned.
		// Otherwise the message stays pending and is retried every frame. For example, if a video
		// loads before any screen sets kOnVideoAdAvailable, LoadSuccess is delivered on the first
		// frame after one is assigned.
		switch (admobMessageType)
		{
			case AdmobMessageType.None:
				break;
			case AdmobMessageType.LoadSuccess:
				{
					if (kOnVideoAdAvailable != null)
					{
						kOnVideoAdAvailable(true);
						admobMessageType = AdmobMessageType.None;
					}
				}
				break;
			case AdmobMessageType.LoadFail:
				{
					if (kOnVideoAdAvailable != null)
					{
						kOnVideoAdAvailable(false);
						admobMessageType = AdmobMessageType.None;
					}
				}
				break;
			case AdmobMessageType.Complete:
				{
					if (kOnVideoAdFinished != null)
					{
						kOnVideoAdFinished(true);
						admobMessageType = AdmobMessageType.None;
						// After a completed or skipped video, the next rewarded video is requested
						// and the audio paused by PlayVideoAd is resumed.
						RequestRewardedVideo();
						AudioListener.pause = false;
					}
				}
				break;
			case AdmobMessageType.Skip:
				{
					if (kOnVideoAdFinished != null)
					{
						kOnVideoAdFinished(false);
						admobMessageType = AdmobMessageType.None;
						RequestRewardedVideo();
						AudioListener.pause = false;
					}
				}
				break;
		}
		
	}

	void Awake()
	{
		if(_isInited)
        {
			return;
        }
		// Expects ZYAdAggregate, ZYTools, ShareSDK and, outside the editor, AndroidIABService on
		// this same GameObject; a missing one makes its use below throw.
		aggregate = GetComponent<ZYAdAggregate>();
		aggregate.kAdDisplayEvent += Aggregate_KAdDisplayEvent;
		aggregate.kAdCompleteEvent += Aggregate_KAdCompleteEvent;
		aggregate.kAdRequestEvent += Aggregate_KAdRequestEvent;
		aggregate.kAdSkippedEvent += Aggregate_KAdSkippedEvent;
		aggregate.kAdReceivedEvent += Aggregate_KAdReceivedEvent;
		aggregate.kAdFailToReceiveEvent += Aggregate_KAdFailToReceiveEvent;
		aggregate.kRefreshRemoteConfigFailedEvent += Aggregate_KRefreshRemoteConfigFailedEvent;
		aggregate.kRefreshRemoteConfigSucccessEvent += Aggregate_KRefreshRemoteConfigSucccessEvent;

        _zyTools = GetComponent<ZYTools>();
        _zyTools.kOnGetParamBack += ZYToolsOnGetParamBack;
        _zyTools.kOnGetAdGift += ZYToolsOnGetAdGift;
        _zyTools.kOnRateBlock += ZYToolsOnRateBlock;
        _zyTools.Init("YOUR_TOOLS_APP_KEY", "baidu", "YOUR_TOOLS_APP_ID");

        _zyTools.InitAdsdk();

        _shareSdk = GetComponent<ShareSDK>();
        // In the editor the ShareSDK component is removed and _shareSdk stays null. The share
        // methods therefore check isEditor before touching it, and OnDestroy null-checks it.
        if (UnityEngine.Application.isEditor)
        {
            DestroyImmediate(_shareSdk);
            _shareSdk = null;
        }
        else
        {
            _shareSdk.shareHandler += ShareResultHandler;
            _shareSdk.authHandler += AuthResultHandler;
        }

        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "Google Play");

		// The payment service is only set up on devices. Pay and RequestProductInfo check isEditor
		// before reaching _androidIab.
		if(!UnityEngine.Application.isEditor)
        {
			_androidIab = GetComponent<AndroidIABService>();
			_androidIab.Init();
			_androidIab.kPaymentPurchasedCallback += OnPaymentSuccess;
			_androidIab.kPaymentFailCallback += OnPaymentFail;
			_androidIab.kProductInfoReceivedCallback += OnRequestProductInfoSuccess;
			_androidIab.kProductInfoFailCallback += OnRequestProductInfoFail;
		}

		// Get singleton reward based video ad reference.
		BusinessManager.rewardBasedVideo = RewardBasedVideoAd.Instance;

		// RewardBasedVideoAd is a singleton, so handlers should be added only once.
		BusinessManager.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		// The handlers belong to this instance but only write the static admobMessageType, which
		// Update then reads.
		BusinessManager.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		BusinessManager.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		BusinessManager.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;

		// RequestInterstitial must run before the subscription below because it creates the
		// interstitial object that the handler is attached to.
		RequestInterstitial();
		RequestRewardedVideo();
		interstitial.OnAdClosed += HandleInterstitialClosed;
		_isInited = true;
		_didInit = true;
    }

	/// <summary>
	/// These relays pass store results to the public callbacks when one is assigned; with none
	/// assigned, the result is dropped.
	/// </summary>
	static void OnPaymentSuccess(string productId)
	{
		if (kOnPaymentSuccessCallback != null)
		{
			kOnPaymentSuccessCallback(productId);
		}
	}

	static void OnPaymentFail(string error)
	{
		if (kOnPaymentFailCallback != null)
		{
			kOnPaymentFailCallback(error);
		}
	}

	static void OnRequestProductInfoSuccess(string productId, string productTitle, string productDescription, string price)
	{
		if (kOnRequestProductInfoSuccessCallback != null)
		{
			kOnRequestProductInfoSuccessCallback(productId, productTitle, productDescription, price);
		}
	}

	static void OnRequestProductInfoFail(string productId)
	{
		if (kOnRequestProductInfoFailCallback != null)
		{
			kOnRequestProductInfoFailCallback(productId);
		}
	}

	/// <summary>
	/// In the editor, success is reported synchronously without any store. On a device, the outcome
	/// arrives later through OnPaymentSuccess or OnPaymentFail.
	/// </summary>
	static public void Pay(string productId)
	{
		if (UnityEngine.Application.isEditor)
		{
			OnPaymentSuccess(productId);
			return;
		}

		_androidIab.Pay(productId);
	}

	static public void RequestProductInfo(string productId)
	{
		// In the editor no request is made and neither product-info callback ever fires.
		if (UnityEngine.Application.isEditor)
		{
			return;
		}

		_androidIab.RequestProductInfo(productId);
	}

	static private void OnVideoAdPlayableEvent(bool playable)
	{
		if(kOnVideoAdAvailable != null)
        {
			kOnVideoAdAvailable(playable);
		}
	}

	/// <summary>
	/// Only the AdMob rewarded video is checked here, even though aggregate events also drive
	/// kOnVideoAdAvailable.
	/// </summary>
	static public bool IsVideoAdAvailable()
	{
		if(!_isInited)
		{
			return false;
		}
		if (UnityEngine.Application.isEditor)
		{
			return true;
		}
		return rewardBasedVideo.IsLoaded();
		
	}

	static public void PlayVideoAd()
    {
		if(!_isInited)
        {
			return;
        }
		if(!IsVideoAdAvailable())
        {
			return;
        }
		if (UnityEngine.Application.isEditor)
		{
			if(kOnVideoAdFinished != null)
            {
				kOnVideoAdFinished(true);
			}
			return;
		}
		// Audio is paused before showing; Update resumes it once a Complete or Skip message is
		// delivered.
		AudioListener.pause = true;
		if (rewardBasedVideo.IsLoaded())
		{
			rewardBasedVideo.Show();
		}
	}

	static public bool IsInterstitialAdAvailable()
	{
		if (!_isInited)
		{
			return false;
		}
		if (UnityEngine.Application.isEditor)
		{
			return true;
		}
		return interstitial.IsLoaded();

	}

	/// <summary>
	/// When the interstitial is not loaded, nothing is shown. A new interstitial is only requested
	/// after one is closed.
	/// </summary>
	static public void PlayInterstitialAd()
	{
		if (!_isInited)
		{
			return;
		}
		
		if (UnityEngine.Application.isEditor)
		{			
			return;
		}
		if(interstitial.IsLoaded())
        {
			interstitial.Show();
		}
		
	}

	static public void SendEvent(string eventName, int eventValue)
	{
		if(!_isInited)
        {
			return;
        }
		// An empty attribute dictionary is passed so the numeric value can be attached to the
		// event.
		Umeng.Analytics.Event(eventName, new System.Collections.Generic.Dictionary<string, string>(), eventValue);
	}

	static public void SendEvent(string eventName, string label)
	{
		if (!_isInited)
		{
			return;
		}
		Umeng.Analytics.Event(eventName, label);
	}

	static public void SendEvent(string eventName)
	{
		if (!_isInited)
		{
			return;
		}
		Umeng.Analytics.Event(eventName);
	}

	static public bool IsLaunchBigPicEnable()
	{
		if (UnityEngine.Application.isEditor)
		{
			return true;
		}

		if (!_isInited)
		{
			return false;
		}

		// Enabled only when the remote parameter is exactly "1"; any other value gives false. The
		// same rule applies in IsGemProductOfferEnable.
		return _zyTools.GetParamOf("launch_big_pic") == "1";		
	}

	static public bool IsGemProductOfferEnable()
	{
		if (UnityEngine.Application.isEditor)
		{
			return true;
		}

		if (!_isInited)
		{
			return false;
		}

		return _zyTools.GetParamOf("gem_offer_enable") == "1";		
	}

	static public void ShowAdCircle()
	{
		if (!_isInited)
		{
			return;
		}
		_zyTools.ShowAdCircle();
	}

	static public void ShowAdTriangle()
	{
		if (!_isInited)
		{
			return;
		}
		_zyTools.ShowAdTriangle();
	}

	static public void ShowBigPic()
	{
		if (!_isInited)
		{
			return;
		}
		_zyTools.ShowBigPic();
	}

	static public void HideAdCircle()
	{
		if (!_isInited)
		{
			return;
		}
		_zyTools.HideAdCircle();
	}

	static public void HideAdTriangle()
	{
		if (!_isInited)
		{
			return;
		}
		_zyTools.HideAdTriangle();
	}

	static public void ReviewPort()
	{
		if (!_isInited)
		{
			return;
		}
		_zyTools.ReviewPort();
	}

	static public bool IsCanRate()
	{
		if (!_isInited)
		{
			return false;
		}
		return _zyTools.IsCanRate();
	}

	static public void RateWithTip()
	{
		if (!_isInited)
		{
			return;
		}

		_zyTools.RateWithTip(TextManager.GetLocalizedText("rate_title", "Default"), TextManager.GetLocalizedText("rate_message", "Default"), TextManager.GetLocalizedText("rate_yes", "Default"), TextManager.GetLocalizedText("rate_no", "Default"), TextManager.GetLocalizedText("rate_success", "Default"));
	}

	static public void ShowFeedback()
	{
		if (!_isInited)
		{
			return;
		}

		ZYFeedback.ShowFeedback();
	}

    static public void ShareGame(ShareGameCallback callback)
    {
		Debug.Log("ShareGame go");
		string path = Path.Combine(Application.persistentDataPath, "screen_shot");
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		Debug.Log("ShareGame go 1");
		// The file name is the MD5 of the current timestamp plus ".png", so each call writes a new
		// file unless two calls share a timestamp.
		string fileName = Encrypter.GetMd5(TimerManager.GetCurrentTimeStamp().ToString()) + ".png";
		string filePath = Path.Combine(path, fileName);
		Texture2D tex = null;
		Debug.Log("ShareGame go 2");
		if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)
		{
			// When the base texture lookup returns null, the ShareImageCarrier prefab is
			// instantiated before the "_ad" texture is read.
			if (ResourceCarrier.GetTextureByName("ShareImageCN") == null)
			{
				UnityEngine.Object.Instantiate(DynamicResourceManager.GetPrefab("ShareImageCarrier"));
			}
			Debug.Log("ShareGame go 3");
			tex = ResourceCarrier.GetTextureByName("ShareImageCN_ad") as Texture2D;
		}
		else
		{
			if (ResourceCarrier.GetTextureByName("ShareImageEN") == null)
			{
				UnityEngine.Object.Instantiate(DynamicResourceManager.GetPrefab("ShareImageCarrier"));
			}
			Debug.Log("ShareGame go 4");
			tex = ResourceCarrier.GetTextureByName("ShareImageEN_ad") as Texture2D;
		}
		tex.Apply();
		Debug.Log("ShareGame go 5");
		File.WriteAllBytes(filePath, tex.EncodeToPNG());

		// Uninitialized, the image file is still written, but the method returns without calling
		// the callback.
		if (!_isInited)
		{
			return;
		}
		Debug.Log("ShareGame go 6");
		if (!UnityEngine.Application.isEditor)
		{
			// Stored statically and consumed once by ShareResultHandler; a second ShareGame before
			// a result arrives replaces the pending callback.
			_shareGameCallback = callback;
			Debug.Log("ShareGame go 7");
			cn.sharesdk.unity3d.ShareContent shareContent = new cn.sharesdk.unity3d.ShareContent();
			shareContent.SetImagePath(filePath);
			shareContent.SetShareType((int)cn.sharesdk.unity3d.ContentType.Image);
			_shareSdk.ShowPlatformList(new cn.sharesdk.unity3d.PlatformType[]
			{ cn.sharesdk.unity3d.PlatformType.WeChat, cn.sharesdk.unity3d.PlatformType.WeChatMoments, cn.sharesdk.unity3d.PlatformType.SinaWeibo, cn.sharesdk.unity3d.PlatformType.Facebook }, shareContent, 100, 100);
			Debug.Log("ShareGame go 8");
		}
		else
        {
			if (callback != null)
			{
				callback(true);
			}
		}
	}

	static public void ShareScreenShoot()
	{
		string path = Path.Combine(Application.persistentDataPath, "screen_shot");
		if(!Directory.Exists(path))
        {
			Directory.CreateDirectory(path);
        }
		string fileName = Encrypter.GetMd5(TimerManager.GetCurrentTimeStamp().ToString()) + ".png";
		string filePath = Path.Combine(path, fileName);
		//截取屏幕
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		//保存截图
		File.WriteAllBytes(filePath, tex.EncodeToPNG());
		// The texture is only needed for its PNG bytes, so it is destroyed right after the file is
		// written.
		Destroy(tex);

		if (!_isInited)
		{
			return;
		}
		if (!UnityEngine.Application.isEditor)
		{
			cn.sharesdk.unity3d.ShareContent shareContent = new cn.sharesdk.unity3d.ShareContent();
			shareContent.SetImagePath(filePath);
			shareContent.SetShareType((int)cn.sharesdk.unity3d.ContentType.Image);
			_shareSdk.ShowPlatformList(new cn.sharesdk.unity3d.PlatformType[]
			{ cn.sharesdk.unity3d.PlatformType.WeChat, cn.sharesdk.unity3d.PlatformType.WeChatMoments, cn.sharesdk.unity3d.PlatformType.QQ }, shareContent, 100, 100);
		}
	}

	static private void ZYToolsOnGetParamBack(string msg)
	{
		// Chain: remote parameters arrive, the aggregate refreshes its interstitial and video
		// configs, then either refresh handler initializes both zones.
		aggregate.RefreshRemoteConfigs(new ZYAdAggregate.ZYAGAdZoneType[] {
			ZYAdAggregate.ZYAGAdZoneType.Interstitial, ZYAdAggregate.ZYAGAdZoneType.Video });
	}

	static private void ZYToolsOnGetAdGift(string msg)
	{
	}

	static private void ZYToolsOnRateBlock()
	{
		// Rating grants LobbyMeta.rateRewardGem gems to the local user.
		LocalUser.Instance.ChangeGem((int)LobbyMeta.rateRewardGem, false);
	}

	/// <summary>
	/// Success reports true, while Fail and Cancel report false. Each clears the stored callback so
	/// a share is reported at most once; other states leave it pending.
	/// </summary>
	static void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			print("share result :");
			print(MiniJSON.jsonEncode(result));
			if(_shareGameCallback != null)
            {
				_shareGameCallback(true);
				_shareGameCallback = null;
			}
		}
		else if (state == ResponseState.Fail)
		{
			print("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
			if (_shareGameCallback != null)
			{
				_shareGameCallback(false);
				_shareGameCallback = null;
			}
		}
		else if (state == ResponseState.Cancel)
		{
			print("cancel !");
			if (_shareGameCallback != null)
			{
				_shareGameCallback(false);
				_shareGameCallback = null;
			}
		}
	}

	static void AuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			print("authorize success !");
		}
		else if (state == ResponseState.Fail)
		{
			print("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			print("cancel !");
		}
	}

	static public void RequestInterstitial()
	{
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		// The previous interstitial is destroyed and replaced. Because the object is new, callers
		// must attach OnAdClosed again, as Awake and HandleInterstitialClosed do.
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	static public void RequestRewardedVideo()
    {
		string adUnitId = "YOUR_ADMOB_REWARDED_VIDEO_AD_UNIT_ID";
		AdRequest request = new AdRequest.Builder().Build();
		// Reuses the rewarded-video singleton; the load outcome arrives through
		// HandleRewardBasedVideoLoaded or HandleRewardBasedVideoFailedToLoad.
		rewardBasedVideo.LoadAd(request, adUnitId);
	}

	#region RewardBasedVideo callback handlers

	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		BusinessManager.admobMessageType = AdmobMessageType.LoadSuccess;
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		BusinessManager.admobMessageType = AdmobMessageType.LoadFail;
	}
	
	public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
	{
		// A close counts as a skip unless a reward is already pending, so rewarded-then-closed is
		// still delivered as finished(true).
		if(BusinessManager.admobMessageType != AdmobMessageType.Complete)
        {
			BusinessManager.admobMessageType = AdmobMessageType.Skip;
		}
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		BusinessManager.admobMessageType = AdmobMessageType.Complete;
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		RequestInterstitial();
		// The handler reattaches itself to the new interstitial; without this, later closes would
		// not request another ad.
		interstitial.OnAdClosed += HandleInterstitialClosed;
	}
	#endregion
}
