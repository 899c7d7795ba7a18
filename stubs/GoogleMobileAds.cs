// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service that is not rebuilt
// here: a requested ad loads blank at once, and showing it logs and raises what a watched ad raises.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdClosed;
		readonly string _adUnitId;
		bool _loaded;

		public InterstitialAd(string adUnitId) => _adUnitId = adUnitId;

		public void LoadAd(AdRequest request) => _loaded = true;

		public bool IsLoaded() => _loaded;

		public void Show()
		{
			Debug.Log("[Ads] interstitial " + _adUnitId + " shown");
			_loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() => _loaded = false;
	}

	public class RewardBasedVideoAd
	{
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		string _adUnitId;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			_adUnitId = adUnitId;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => _adUnitId != null;

		/// <summary>The player watches it to the end: rewarded, then closed.</summary>
		public void Show()
		{
			Debug.Log("[Ads] rewarded video " + _adUnitId + " shown");
			_adUnitId = null;
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
