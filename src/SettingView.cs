/*
 * Runs the settings popup. Each time it opens, it copies the stored sound and music flags into the
 * toggles. It shows the exit and retry buttons in the battle scene, or the share button in the
 * lobby, and leaves the buttons unchanged in any other scene. The ad triangle is shown while the
 * popup is enabled. The sound toggle sets the global listener volume, while the music toggle sets
 * the music source of whichever scene is active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

using Umeng;

using Object = UnityEngine.Object;

using MonoBehaviour = UnityEngine.MonoBehaviour;

public class SettingView : AnimationAlertView
{
    public Toggle soundToggle;
    public Toggle musicToggle;

    public Button shareButton;
    public Button homeButton;

    public Button exitButton;
    public Button retryButton;

    #region Unity

    void OnEnable()
    {
        // Setting Toggle.isOn fires the value-changed handlers below when the value differs. They
        // only write the same flag back and reapply the volume.
        soundToggle.isOn = Settings.isSoundOn;
        musicToggle.isOn = Settings.isMusicOn;

        if (SceneManager.GetActiveScene().name == "BattleScene")
        {
            shareButton.gameObject.SetActive(false);
            exitButton.gameObject.SetActive(true);
            retryButton.gameObject.SetActive(true);
        }
        else if(SceneManager.GetActiveScene().name == "LobbyScene")
        {
            shareButton.gameObject.SetActive(true);
            exitButton.gameObject.SetActive(false);
            retryButton.gameObject.SetActive(false);
        }

		BusinessManager.ShowAdTriangle();
    }

	void OnDisable()
	{
		BusinessManager.HideAdTriangle();
	}

    #endregion

    #region Action

    public void OnShareButtonClicked()
    {
        BusinessManager.ShareGame(null);
    }

    public void OnHomeButtonClicked()
    {
        BusinessManager.ShowFeedback();
    }

    public void OnSoundToggleValueChanged(bool value)
    {
        Settings.isSoundOn = value;

        AudioListener.volume = value ? 1 : 0;
    }

    public void OnMusicToggleValueChanged(bool value)
    {
        Settings.isMusicOn = value;

        // Outside the battle and lobby scenes, only the stored flag changes.
        if (SceneManager.GetActiveScene().name == "BattleScene")
        {
            Battle.Instance.audioSource.volume = value ? 1 : 0;
        }
        else if (SceneManager.GetActiveScene().name == "LobbyScene")
        {
            Lobby.Instance.audioSource.volume = value ? 1 : 0;
        }
    }

    public void OnExitButtonClicked()
    {
        // The lobby loads only after the hide animation completes. ReviewPort runs at once and
        // does not wait for it.
        AlertViewManager.Instance.HideAlertView(this, () =>
        {
            Director.Instance.LoadLobby(null);
        });

        BusinessManager.ReviewPort();
    }

    public void OnRetryButtonClicked()
    {
        // Reuses the shared EnterLevelAlertView, pointing it at the current battle level. It is
        // shown before this popup hides, which leaves no gap with no view open. The abandoned
        // level is reported as failed through GA.
        var enterLevelView = AlertViewManager.Instance.GetAlertViewByName("EnterLevelAlertView") as EnterLevelAlertView;
        enterLevelView.levelId = Battle.Instance.levelId;

        AlertViewManager.Instance.ShowAlertView(enterLevelView);
        AlertViewManager.Instance.HideAlertView(this, null);

        GA.FailLevel(Battle.Instance.levelId.ToString());
    }

    #endregion
}
