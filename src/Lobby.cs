/*
 * Runs the lobby scene: its music, the ad circle, the Escape-to-exit prompt and a rating or ad
 * request after battles. Scene and alert-list events are subscribed in Awake and removed in
 * OnDestroy. When another scene loads additively over the lobby, the music is muted, the ad circle
 * is hidden and per-frame updates stop. When that scene unloads, all three are undone. OnEnable
 * and OnDisable also register and unregister the per-frame update.
 */
using Umeng;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Object = UnityEngine.Object;

using MonoBehaviour = UnityEngine.MonoBehaviour;

public class Lobby : Singleton<Lobby>, IUpdateSchedulable
{
	public LevelMap levelMap;
    public AudioSource audioSource;

    #region Unity

    protected override void Awake()
    {
        // Only logs when the lobby is opened without the loading scene. Setup still continues, and
        // later calls through Director.Instance would then fail.
        if (Director.Instance == null)
        {
            Debug.LogError("Must Launch From Loading Scene");
        }

        base.Awake();

        audioSource = GetComponent<AudioSource>();

        // SettingView's sound toggle mutes through AudioListener.volume. Ignoring the listener
        // volume keeps the music controlled only by the music setting, through this source's own
        // volume.
        audioSource.ignoreListenerVolume = true;
        audioSource.volume = Settings.isMusicOn ? 1 : 0;

        SceneManager.sceneLoaded += OnAdditiveSceneLoaded;
        SceneManager.sceneUnloaded += OnAdditiveSceneUnloaded;
        AlertViewManager.kOnAlertViewListLaunch += OnAlertViewListLaunch;
        AlertViewManager.kOnAlertViewListFinished += OnAlertViewListFinished;

		BusinessManager.ShowAdCircle();
    }

    void OnEnable()
    {
        UpdateManager.ScheduleUpdate(this);
    }

    void OnDisable()
    {
        UpdateManager.UnscheduleUpdate(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        SceneManager.sceneLoaded -= OnAdditiveSceneLoaded;
        SceneManager.sceneUnloaded -= OnAdditiveSceneUnloaded;
        AlertViewManager.kOnAlertViewListLaunch -= OnAlertViewListLaunch;
        AlertViewManager.kOnAlertViewListFinished -= OnAlertViewListFinished;

        BusinessManager.HideAdCircle();
    }

    void OnAdditiveSceneUnloaded(Scene scene)
    {
        // Any scene whose name is not LobbyScene counts as an overlay, including the lobby's own
        // load being skipped. This check is the only filter.
        if (scene.name != "LobbyScene")
        {
            audioSource.mute = false;

            BusinessManager.ShowAdCircle();
            UpdateManager.ScheduleUpdate(this);
        }
    }

    void OnAdditiveSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "LobbyScene")
        {
            audioSource.mute = true;

            BusinessManager.HideAdCircle();
            UpdateManager.UnscheduleUpdate(this);
        }
    }

    void OnAlertViewListLaunch()
    {
        BusinessManager.HideAdCircle();
    }

    void OnAlertViewListFinished()
    {
        BusinessManager.ShowAdCircle();
    }

	public void SwitchToLevelMap()
	{
		levelMap.gameObject.SetActive(true);
	}
    #endregion

    #region Private

    void Start()
    {
        // Example: with an interval of 3, battle counts 3, 6, 9 and so on trigger a request, and
        // count 0 never does. A rating prompt is shown if rating is allowed and today's count is
        // below the daily cap. Otherwise an interstitial ad plays instead.
        if (Director.Instance.battleCount > 0 && Director.Instance.battleCount % LobbyMeta.rateRequestBattleInterval == 0)
        {
            if (BusinessManager.IsCanRate() == true && Settings.rateRequestToday < LobbyMeta.rateRequestCountEveryday)
            {
                BusinessManager.RateWithTip();
                Settings.rateRequestToday++;
            }
            else
            {
                BusinessManager.PlayInterstitialAd();
            }
        }
    }

    public void ScheduledUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the exit prompt only when no alert is showing, so repeated presses do
            // not stack prompts.
            if (AlertViewManager.Instance.GetCurrentAlertView() == null)
            {
                AlertViewManager.Instance.ShowAlertView("ExitGameAlertView");
            }
        }
    }

    #endregion
}
