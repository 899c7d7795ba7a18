/*
 * Drives the lobby through Host.Execute commands such as button handlers, key presses and scene
 * loads. Results are read from the captured log, from which named objects exist and from the audio
 * state. Play.Start by default taps through the loading prompt into the lobby, and some tests
 * first write an archive in its prepare action to set lives, gems, offers or stars. Escape is
 * checked while dialogs or overlaid scenes are open, along with the rating and interstitial
 * schedule after battles, the timers, the offer button and the setting view.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

using Object = UnityEngine.Object;

public class LobbyTests
{
    [Fact]
    public void EscapeOverlaidScenesAndDialogsDriveTheLobby()
    {
        Play.Start();
        Play.Take();
        // While the buy-health dialog is open, the ad circle is hidden and Escape does nothing;
        // Escape brings up the exit alert only after the dialog closes.
        Host.Execute("TopBar OnAddLifeButtonClicked");
        Assert.Contains("ad circle hidden", Play.Take());
        Host.Execute("key Escape");
        Assert.False(Play.Shown("ExitGameAlertView"));
        Host.Execute("BuyHealthView OnCloseButtonClicked");
        Assert.Contains("ad circle shown", Play.Take());
        Host.Execute("key Escape");
        Assert.True(Play.Shown("ExitGameAlertView"));
        Host.Execute("ExitGameAlertView OnCloseButtonClicked");

        // The gem button mutes the lobby music and hides the ad circle, and Escape is ignored
        // until ShopScene is unloaded. By the time the next Escape is handled, the music is
        // unmuted and the circle is shown again.
        Host.Execute("TopBar OnAddGemButtonClicked");
        Assert.True(Lobby.Instance.audioSource.mute);
        Assert.Contains("ad circle hidden", Play.Take());
        Host.Execute("key Escape");
        Assert.False(Play.Shown("ExitGameAlertView"));
        Host.Execute("unload ShopScene");
        Host.Execute("key Escape");
        Assert.False(Lobby.Instance.audioSource.mute);
        Assert.Contains("ad circle shown", Play.Take());
        Assert.True(Play.Shown("ExitGameAlertView"));

        Host.Execute("Lobby SwitchToLevelMap");
        Assert.True(Play.Shown("LevelMap"));
    }

    [Fact]
    public void EveryIntervalOfBattlesTheLobbyAsksForARatingUntilTodaysCountThenPlaysAnInterstitial()
    {
        // The log taken right after start is the first entry, so nine battles give ten entries.
        // The expected list has a rate request after battles 3 and 6 and an interstitial after
        // battle 9, once the day's ratings are used up.
        Play.Start();
        var asked = new List<string> { Play.Take().Contains("[ZYTools] rate") ? "rate" : "-" };
        for (int battle = 1; battle <= 9; battle++)
        {
            Host.Execute("load BattleScene");
            Host.Execute("load LobbyScene");
            string log = Play.Take();
            // A log holding both a rate and an ad counts as a rate, because that check comes
            // first.
            asked.Add(log.Contains("[ZYTools] rate") ? "rate" : log.Contains("[Ads] interstitial") ? "ad" : "-");
        }
        Assert.Equal(new[] { "-", "-", "-", "rate", "-", "-", "rate", "-", "-", "ad" }, asked);
    }

    [Fact]
    public void TopBarCountsTheLifeTimerDownAddsALifeAndShowsGems()
    {
        // Life is 4 and its timer ends ten seconds after the archive is written. The roughly two
        // seconds of loading leave 00:06 to 00:09 on screen. After twelve more seconds life
        // reaches 5, the max-health text shows and the timer text is gone.
        Play.Start(() => File.WriteAllText(Play.ArchivePath, "{\"gem\": 4, \"life\": 4, \"life_timer\": " + Play.Now(10) + "}"));
        Assert.Equal(("4", "4"), (Play.Text("LifeText"), Play.Text("GemText")));
        Assert.False(Play.Shown("MaxHealthText"));
        string before = Play.Text("LifeTimerText");
        Assert.Matches("^00:0[6-9]$", before);
        Host.Run(2f);
        Assert.NotEqual(before, Play.Text("LifeTimerText"));

        Host.Run(10f);
        Assert.Equal("5", Play.Text("LifeText"));
        Assert.True(Play.Shown("MaxHealthText"));
        Assert.Null(Play.Text("LifeTimerText"));
        // A TopBar added after start, with only a life text, must still take the new life value
        // when the life-changed event fires.
        var bare = new GameObject("BareTopBar").AddComponent<TopBar>();
        bare.lifeText = bare.gameObject.AddComponent<UnityEngine.UI.Text>();
        bare = Object.Instantiate(bare);
        LocalUser.kOnLocalUserLifeChanged();
        Assert.Equal("5", bare.lifeText.text);
        // ChangeGem(3, true) takes 3 of the 4 gems, leaving 1.
        LocalUser.Instance.ChangeGem(3, true);
        Assert.Equal("1", Play.Text("GemText"));
    }

    [Fact]
    public void ShopOfferButtonCountsTheOfferDownAndFollowsItsEvents()
    {
        // An offer ending 3700 seconds after the archive is written shows as about 01:01:38 once
        // loading time is taken off. The timer is then cut to two seconds, so a three-second run
        // ends it and hides the button.
        Play.Start(() => File.WriteAllText(Play.ArchivePath, "{\"shop_offer_bought\": false, \"shop_offer_timer\": " + Play.Now(3700) + "}"));
        Assert.Matches("^01:01:[34]\\d$", Play.Text("ShopOfferTimerText"));
        LocalUser.Instance.shopOfferInfo.offerTimer.endTimeStamp = TimerManager.GetCurrentTimeStamp() + 2;
        Host.Run(3f);
        Assert.False(Play.Shown("ShopOfferButton"));
        LocalUser.kOnLocalUserShopOfferStart();
        Assert.True(Play.Shown("ShopOfferButton"));
        LocalUser.kOnLocalUserShopOfferBought();
        Assert.False(Play.Shown("ShopOfferButton"));

        // A zero offer timer starts the button hidden. Once the start event shows it, clicking it
        // mutes the lobby music.
        Play.Start(() => File.WriteAllText(Play.ArchivePath, "{\"shop_offer_timer\": 0}"));
        Assert.False(Play.Shown("ShopOfferButton"));
        LocalUser.kOnLocalUserShopOfferStart();
        Host.Execute("ShopOfferButton OnClicked");
        Assert.True(Lobby.Instance.audioSource.mute);
    }

    [Fact]
    public void SettingViewFollowsTheSceneKeepsTheSettingsAndRunsItsButtons()
    {
        Play.Start();
        Play.Take();
        // In the lobby the setting view shows only the share button and the ad triangle, and
        // turning sound and music off sets both volumes to 0.
        Host.Execute("AlertViewManager ShowAlertView SettingView");
        Assert.Contains("ad triangle shown", Play.Take());
        Assert.Equal((true, false, false), (Play.Shown("ShareButton"), Play.Shown("ExitButton"), Play.Shown("RetryButton")));
        Host.Execute("SettingView OnSoundToggleValueChanged false");
        Host.Execute("SettingView OnMusicToggleValueChanged false");
        Assert.Equal((0f, 0f), (AudioListener.volume, Lobby.Instance.audioSource.volume));
        Host.Execute("SettingView OnShareButtonClicked");
        Assert.Contains("[ShareSDK] platforms", Play.Take());
        Host.Execute("SettingView OnHomeButtonClicked");
        Assert.Contains("feedback page shown", Play.Take());
        Host.Execute("SettingView OnCloseButtonClicked");
        Assert.Contains("ad triangle hidden", Play.Take());

        // The volume is raised by hand and the game restarts on the same data folder, so the zeros
        // must come from the saved settings.
        AudioListener.volume = 1;
        Play.Start(newData: false);
        Assert.Equal((0f, 0f), (AudioListener.volume, Lobby.Instance.audioSource.volume));
        // In battle the view shows exit and retry instead of share, and turning music on sets the
        // battle music to 1.
        Host.Execute("load BattleScene");
        Assert.Equal(0f, Battle.Instance.audioSource.volume);
        Host.Execute("AlertViewManager ShowAlertView SettingView");
        var view = (SettingView)AlertViewManager.Instance.GetAlertViewByName("SettingView");
        Assert.Equal((false, false), (view.soundToggle.isOn, view.musicToggle.isOn));
        Assert.Equal((false, true, true), (Play.Shown("ShareButton"), Play.Shown("ExitButton"), Play.Shown("RetryButton")));
        Host.Execute("SettingView OnMusicToggleValueChanged true");
        Assert.Equal(1f, Battle.Instance.audioSource.volume);

        // Retry replaces the settings with the enter-level alert for level 1 and logs that level
        // as failed; exit returns to LobbyScene and opens the review port.
        Host.Execute("SettingView OnRetryButtonClicked");
        Assert.Equal((true, false), (Play.Shown("EnterLevelAlertView"), Play.Shown("SettingView")));
        Assert.Equal(1, ((EnterLevelAlertView)AlertViewManager.Instance.GetAlertViewByName("EnterLevelAlertView")).levelId);
        Assert.Contains("[Umeng] level 1 failed", Play.Take());
        Host.Execute("EnterLevelAlertView OnCloseButtonClicked");
        Host.Execute("AlertViewManager ShowAlertView SettingView");
        Host.Execute("SettingView OnExitButtonClicked");
        Assert.Equal(("LobbyScene", false), (SceneManager.GetActiveScene().name, Play.Shown("SettingView")));
        Assert.Contains("review port opened", Play.Take());
    }

    [Fact]
    public void LockAlertViewShowsTheArchiveStarsAgainstTheLevelsUnlockStars()
    {
        // The archive supplies only the 2 in (2/3).
        Play.Start(() => File.WriteAllText(Play.ArchivePath, "{\"stars\": 2}"));
        Host.Execute("AlertViewManager ShowAlertView LockAlertView");
        Assert.Equal("(2/3)", Play.Text("StarText"));
    }

    [Fact]
    public void RemovingABossTrackRateCellDestroysTheWholeRow()
    {
        Play.Start();
        // The cell is given an IdField child; after the remove handler runs, neither the cell's
        // object nor that child may remain.
        var row = new GameObject("BossTrackRateCell");
        new GameObject("IdField").transform.SetParent(row.transform);
        row.AddComponent<BossTrackRateCell>();
        Object.Instantiate(row);
        Assert.True(Play.Shown("IdField"));
        Host.Execute("BossTrackRateCell OnRemoveButtonClicked");
        Assert.False(Play.Shown("BossTrackRateCell") || Play.Shown("IdField"));
    }
}
