/*
 * Exercises the static BusinessManager calls against the ad, billing, analytics, rating and
 * sharing services, and reads the results from the captured console log and from listener lists.
 * Each test starts over with Play.Start, because the static calls and their callbacks reach the
 * services on the current Director. Tests run one at a time since this static state is shared.
 * Listeners are plain List.Add delegates, so the order and number of callbacks can be compared as
 * arrays. Host.Run lets frames pass so that answers given in later frames reach the lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using cn.sharesdk.unity3d;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

public class BusinessTests
{
    [Fact]
    public void SetupRunsOnceAndTeardownTurnsTheStaticCallsOff()
    {
        // With enterLobby false the start stops at the loading prompt, so the log holds only the
        // services' startup output.
        Play.Start(enterLobby: false);
        string log = Play.Take();
        Assert.Contains("[ZYTools] remote parameters", log);
        Assert.Contains("Interstitial zone", log);
        Assert.Contains("Video zone", log);
        Assert.True(BusinessManager.IsVideoAdAvailable() && BusinessManager.IsInterstitialAdAvailable());

        // The log stays empty after Instantiate, which shows that setup runs for the first
        // BusinessManager only and the copy prints nothing.
        var prefab = new GameObject("SecondBusinessManager");
        prefab.AddComponent<BusinessManager>();
        var second = Object.Instantiate(prefab);
        Assert.Empty(Play.Take());

        var tools = Director.Instance.GetComponent<ZYTools>();
        // Destroying the extra copy must leave the services on, so rating stays possible; only
        // destroying the Director's object turns them off.
        Object.DestroyImmediate(second);
        Assert.True(BusinessManager.IsCanRate());
        Object.DestroyImmediate(Director.Instance.gameObject);
        // After teardown the rate block is cleared and every availability check answers false. The
        // static calls still return without logging, so late calls are expected to do nothing.
        Assert.Null(tools.kOnRateBlock);
        Assert.False(BusinessManager.IsVideoAdAvailable() || BusinessManager.IsCanRate() || BusinessManager.IsLaunchBigPicEnable());
        BusinessManager.ShowAdCircle();
        BusinessManager.PlayVideoAd();
        BusinessManager.SendEvent("start");
        Assert.Empty(Play.Take());
    }

    [Fact]
    public void RewardedVideoReachesItsListenersThroughUpdate()
    {
        Play.Start(enterLobby: false);
        var business = Director.Instance.GetComponent<BusinessManager>();
        var available = new List<bool>();
        var finished = new List<bool>();
        // Setting the listener reports nothing until a frame passes; then it receives a single
        // true.
        BusinessManager.kOnVideoAdAvailable = available.Add;
        Host.Run(0.1f);
        Assert.Equal(new[] { true }, available);

        BusinessManager.kOnVideoAdFinished = finished.Add;
        // Playing the video pauses audio and makes the video unavailable at once, while the finish
        // callback and the unpause arrive only after frames run.
        BusinessManager.PlayVideoAd();
        Assert.True(AudioListener.pause);
        Assert.False(BusinessManager.IsVideoAdAvailable());
        Host.Run(0.1f);
        Assert.Equal(new[] { true }, finished);
        Assert.False(AudioListener.pause);
        Assert.True(BusinessManager.IsVideoAdAvailable());

        // Once frames have run, the closed and failed-to-load handlers between them add one false
        // to each list.
        business.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
        Host.Run(0.1f);
        business.HandleRewardBasedVideoFailedToLoad(null, new AdFailedToLoadEventArgs());
        Host.Run(0.1f);
        Assert.Equal(new[] { true, false }, finished);
        Assert.Equal(new[] { true, false }, available);

        var aggregate = Director.Instance.GetComponent<ZYAdAggregate>();
        var video = new ZYAGAdPlatformConfig { zoneType = ZYAdAggregate.ZYAGAdZoneType.Video };
        // Fired directly, without Host.Run, the five events add true then false to finished and
        // true, false, false to available, so these listener calls arrive at once.
        aggregate.kAdCompleteEvent(video);
        aggregate.kAdSkippedEvent(video);
        aggregate.kAdReceivedEvent(video);
        aggregate.kAdDisplayEvent(video);
        aggregate.kAdFailToReceiveEvent(video);
        Assert.Equal(new[] { true, false, true, false }, finished);
        Assert.Equal(new[] { true, false, true, false, false }, available);
    }

    [Fact]
    public void EachClosedInterstitialRequestsTheNext()
    {
        Play.Start(enterLobby: false);
        Play.Take();
        // Three plays in a row must log three shown interstitials, so an ad has to be ready again
        // after each one closes.
        for (int i = 0; i < 3; i++)
            BusinessManager.PlayInterstitialAd();
        Assert.Equal(3, Regex.Matches(Play.Take(), @"\[Ads\] interstitial .* shown").Count);
    }

    [Fact]
    public void PurchasesAnswerUnpaidUnlessTheBillingServiceSaysPaid()
    {
        Play.Start(enterLobby: false);
        var answers = new List<string>();
        BusinessManager.kOnPaymentFailCallback = error => answers.Add("failed");
        BusinessManager.kOnRequestProductInfoFailCallback = id => answers.Add("no info " + id);
        BusinessManager.kOnPaymentSuccessCallback = id => answers.Add("paid " + id);
        // Pay and RequestProductInfo answer through their fail callbacks at once; only a purchase
        // reported by the billing service's own callback reaches the success callback.
        BusinessManager.Pay("gems_100");
        BusinessManager.RequestProductInfo("gems_100");
        Director.Instance.GetComponent<AndroidIABService>().kPaymentPurchasedCallback("gems_100");
        Assert.Equal(new[] { "failed", "no info gems_100", "paid gems_100" }, answers);
    }

    [Fact]
    public void AnalyticsEventsReachTheAnalyticsService()
    {
        Play.Start(enterLobby: false);
        Play.Take();
        // The int overload logs a value and the string overload a label, while the one-argument
        // form logs only the name. The log is split on newlines, so each call must write exactly
        // one line.
        BusinessManager.SendEvent("win", 3);
        BusinessManager.SendEvent("win", "level 2");
        BusinessManager.SendEvent("start");
        Assert.Equal(new[] { "[Umeng] event win value 3", "[Umeng] event win label level 2", "[Umeng] event start" },
            Play.Take().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void RatingPassesTheDefaultTextsAndTheRateBlockRewardsGems()
    {
        // The archive starts with 5 gems and the rate block's reward brings them to 25, a gain of
        // 20 that shows in GemText and is saved back to the archive.
        Play.Start(() => File.WriteAllText(Play.ArchivePath, "{\"gem\": 5}"));
        Play.Take();
        Assert.True(BusinessManager.IsCanRate());
        BusinessManager.RateWithTip();
        BusinessManager.ReviewPort();
        BusinessManager.ShowFeedback();
        string log = Play.Take();
        // The default title, message, buttons and thank-you text all appear in one logged line.
        Assert.Contains("Enjoying the game? / Rate us and get gems! [Rate] [Later] -> Thank you! Here are your gems.", log);
        Assert.Contains("review port opened", log);
        Assert.Contains("feedback page shown", log);
        Assert.Equal("25", Play.Text("GemText"));
        Assert.Contains("\"gem\":25", File.ReadAllText(Play.ArchivePath));
    }

    [Fact]
    public void SharingWritesAPngOpensThePlatformListAndAnswersOnce()
    {
        Play.Start();
        var results = new List<bool>();
        BusinessManager.ShareGame(results.Add);
        var shareSdk = Director.Instance.GetComponent<ShareSDK>();
        // Calling the share handler with Success answers ShareGame with true, and the saved
        // screenshot must begin with the PNG signature bytes.
        shareSdk.shareHandler(1, ResponseState.Success, PlatformType.WeChat, new Hashtable());
        Assert.Equal(new[] { true }, results);
        string png = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "screen_shot")).Single();
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(png).Take(4));

        // The handler is saved and the field nulled; calling the saved delegate for Fail and
        // Cancel must answer each ShareGame exactly once, and with false.
        var answer = shareSdk.shareHandler;
        shareSdk.shareHandler = null;
        foreach (var state in new[] { ResponseState.Fail, ResponseState.Cancel })
        {
            BusinessManager.ShareGame(results.Add);
            answer(2, state, PlatformType.WeChat, new Hashtable());
        }
        Assert.Equal(new[] { true, false, false }, results);

        // With the old file deleted, ShareScreenShoot writes exactly one new screenshot and logs
        // the platform list.
        File.Delete(png);
        BusinessManager.ShareScreenShoot();
        Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "screen_shot")));
        Assert.Contains("WeChat, WeChatMoments, QQ", Play.Take());
    }

    [Fact]
    public void BuildNumberIsTheDevicesVersionCode()
    {
        // versionCode is static and shared by every test, so it is set back to 1 after the check.
        AndroidJavaObject.versionCode = 42;
        Assert.Equal("42", ServiceManager.GetBuildNumber());
        AndroidJavaObject.versionCode = 1;
    }
}
