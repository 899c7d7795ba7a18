// Stand-in for the ZY ad, rating and remote-parameter SDK (ZYTools, ZYAdAggregate,
// ZYAGAdPlatformConfig, ZYFeedback), which is not rebuilt here: the remote parameters come from
// remote_params.json beside the program, ads are received at once, and what would be shown is logged.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class ZYTools : MonoBehaviour
{
	public delegate void OnGetParamBack(string msg);
	public delegate void OnGetAdGift(string msg);
	public delegate void OnRateBlock();

	public OnGetParamBack kOnGetParamBack;
	public OnGetAdGift kOnGetAdGift;
	public OnRateBlock kOnRateBlock;

	/// <summary>Where the remote parameters are read from (a stand-in setting).</summary>
	public static string paramsPath = Path.Combine(AppContext.BaseDirectory, "remote_params.json");
	Dictionary<string, string> _params;

	public void Init(string appKey, string channel, string appId)
	{
		string json = File.ReadAllText(paramsPath);
		_params = JsonMapper.ToObject<Dictionary<string, string>>(json);
		Debug.Log("[ZYTools] remote parameters " + json.Trim());
		if (kOnGetParamBack != null)
			kOnGetParamBack(json);
	}

	public void InitAdsdk() => Debug.Log("[ZYTools] ad sdk ready");

	public string GetParamOf(string key) => _params != null && _params.TryGetValue(key, out var value) ? value : "";

	public void ShowAdCircle() { Debug.Log("[ZYTools] ad circle shown"); }
	public void HideAdCircle() { Debug.Log("[ZYTools] ad circle hidden"); }
	public void ShowAdTriangle() { Debug.Log("[ZYTools] ad triangle shown"); }
	public void HideAdTriangle() { Debug.Log("[ZYTools] ad triangle hidden"); }
	public void ShowBigPic() { Debug.Log("[ZYTools] big picture shown"); }
	public void ReviewPort() { Debug.Log("[ZYTools] review port opened"); }

	/// <summary>Rating needs the store, which answers once the parameters have arrived.</summary>
	public bool IsCanRate() => _params != null;

	/// <summary>The player rates, so the rate block is raised.</summary>
	public void RateWithTip(string title, string message, string yes, string no, string success)
	{
		Debug.Log("[ZYTools] rate dialog: " + title + " / " + message + " [" + yes + "] [" + no + "] -> " + success);
		if (kOnRateBlock != null)
			kOnRateBlock();
	}
}

public class ZYAGAdPlatformConfig
{
	public ZYAdAggregate.ZYAGAdZoneType zoneType;
}

public class ZYAdAggregate : MonoBehaviour
{
	public enum ZYAGAdZoneType { Interstitial, Video }

	public delegate void AdEvent(ZYAGAdPlatformConfig config);
	public delegate void RefreshRemoteConfigFailedEvent(string errorMessage);
	public delegate void RefreshRemoteConfigSucccessEvent();

	public AdEvent kAdDisplayEvent;
	public AdEvent kAdCompleteEvent;
	public AdEvent kAdRequestEvent;
	public AdEvent kAdSkippedEvent;
	public AdEvent kAdReceivedEvent;
	public AdEvent kAdFailToReceiveEvent;
	public RefreshRemoteConfigFailedEvent kRefreshRemoteConfigFailedEvent;
	public RefreshRemoteConfigSucccessEvent kRefreshRemoteConfigSucccessEvent;

	public void RefreshRemoteConfigs(ZYAGAdZoneType[] zoneTypes)
	{
		Debug.Log("[ZYAdAggregate] configs refreshed for " + string.Join(", ", zoneTypes));
		if (kRefreshRemoteConfigSucccessEvent != null)
			kRefreshRemoteConfigSucccessEvent();
	}

	public void InitInterstitial(string zoneName) => InitZone(zoneName, ZYAGAdZoneType.Interstitial);

	public void InitVideo(string zoneName) => InitZone(zoneName, ZYAGAdZoneType.Video);

	void InitZone(string zoneName, ZYAGAdZoneType zoneType)
	{
		Debug.Log("[ZYAdAggregate] " + zoneType + " zone " + zoneName + " received an ad");
		if (kAdReceivedEvent != null)
			kAdReceivedEvent(new ZYAGAdPlatformConfig { zoneType = zoneType });
	}
}

public static class ZYFeedback
{
	public static void ShowFeedback() => Debug.Log("[ZYFeedback] feedback page shown");
}
