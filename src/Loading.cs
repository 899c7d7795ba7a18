/*
 * Runs the startup cover screen. Load is a coroutine that goes through a fixed order of steps:
 * cover texts, a resource update, six config files, default texts, four asset bundles (outside
 * editor mode only), then the time offset and the saved archive. The animated dots keep running
 * until the last step finishes. Taps are ignored until Load turns on the raycast target at its
 * end. After that a coroutine pulses the "touch to start" text every two seconds. The first click
 * stops that pulse, starts the dots again and loads the lobby. The two coroutine fields hold the
 * handles for whichever animation is running, so that the next step can stop it.
 */
using Umeng;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Object = UnityEngine.Object;

using MonoBehaviour = UnityEngine.MonoBehaviour;

public class Loading : Singleton<Loading>
{
    public delegate void LoadErrorCallback(string error);

    public Text loadingText;
    public Text doingWhatText;

    public Text versionText;

    private Coroutine _loadingTextCoroutine;
    private Coroutine _startTextCoroutine;

    #region Coroutine

    /// <summary>
    /// Reports only the "need_new_package_error" result through callback, and stops at that point
    /// with the dots halted and the screen never made tappable. Any other update error is logged
    /// and loading carries on. The callback may be null.
    /// </summary>
    public IEnumerator Load(LoadErrorCallback callback)
    {
        _loadingTextCoroutine = StartCoroutine(LoadingTextAction());

		yield return TextManager.LoadTexts("Cover");

        // The localizer is switched on only after the Cover texts have loaded.
        doingWhatText.GetComponent<TextLocalizer>().enabled = true;

        doingWhatText.text = TextManager.GetLocalizedText("cover_update_res", "Cover");
        // The coroutine cannot return a value, so the update result is captured through this
        // closure variable. It stays null if the callback is never called or is passed null, and
        // null counts as success.
        string error = null;

        yield return DynamicResourceManager.UpdateResource((updateError) =>
        {
            error = updateError;
        });

        if (string.IsNullOrEmpty(error) == false)
        {     
            if (error == "need_new_package_error")
            {
                doingWhatText.text = TextManager.GetLocalizedText("cover_new_package", "Cover");

                if (callback != null)
                    callback(error);

                StopCoroutine(_loadingTextCoroutine);

                yield break;
            }
            else
            {
                Debug.Log(error);
            }
        }

        doingWhatText.text = TextManager.GetLocalizedText("cover_read_config", "Cover");
        yield return ConfigManager.LoadConfigFile("Battle");
        yield return ConfigManager.LoadConfigFile("LevelInfo");
        yield return ConfigManager.LoadConfigFile("Lobby");
        yield return ConfigManager.LoadConfigFile("Product");
        yield return ConfigManager.LoadConfigFile("Item");
        yield return ConfigManager.LoadConfigFile("Tutorial");

		yield return TextManager.LoadTexts("Default");

		if (DynamicResourceManager.isEditorMode == false)
		{
			doingWhatText.text = TextManager.GetLocalizedText("cover_load_scene", "Cover");
			yield return AssetBundleManager.LoadBundle("Prefabs/sound");
			yield return AssetBundleManager.LoadBundle("Prefabs/atlas");
			yield return AssetBundleManager.LoadBundle("Prefabs/prefabs");
			yield return AssetBundleManager.LoadBundle("Prefabs/scenes");
		}

		doingWhatText.text = TextManager.GetLocalizedText("cover_read_archive", "Cover");
        Director.Instance.InitTimeDiff();

        LocalUser.Instance.LoadArchive();

        // The dots must stop before the prompt is shown, because the dots coroutine would
        // otherwise keep writing to loadingText. That text is then hidden as well.
        StopCoroutine(_loadingTextCoroutine);

        doingWhatText.text = TextManager.GetLocalizedText("cover_touch_start", "Cover");
        // This is the only place that makes the screen receive the taps handled below, so clicking
        // is impossible while Load is still running.
        GetComponent<NonDrawingGraphic>().raycastTarget = true;
        _startTextCoroutine = StartCoroutine(StartTextAction());

        loadingText.gameObject.SetActive(false);

        RefreshVersionText();
    }

    /// <summary>
    /// Loops forever and must be stopped with StopCoroutine. Every 0.5 s, i % 4 picks the text: i =
    /// 0 gives "", i = 5 gives ".", i = 7 gives "...", and then the cycle repeats.
    /// </summary>
    IEnumerator LoadingTextAction()
    {
        for (int i = 0; ; ++i)
        {
            switch (i % 4)
            {
                case 0:
                    loadingText.text = string.Empty;
                    break;
                case 1:
                    loadingText.text = ".";
                    break;
                case 2:
                    loadingText.text = "..";
                    break;
                case 3:
                    loadingText.text = "...";
                    break;
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    void RefreshVersionText()
    {
        versionText.text = "v" + Application.version + "." + ServiceManager.GetBuildNumber() + "." + DynamicResourceManager.GetResourceVersion();
    }

    /// <summary>
    /// Every 2 s it starts a chain of three tweens, each started from the previous one's completion
    /// callback: squash to (1.2, 0.8) over 0.1 s, stretch to (0.8, 1.6) over 0.1 s, then spring
    /// back to scale one over 0.5 s. The chain takes 0.7 s, which leaves 1.3 s at rest before the
    /// next pulse.
    /// </summary>
    IEnumerator StartTextAction()
    {
        for (;;)
        {
            iTween.ScaleTo(doingWhatText.gameObject,
                iTween.Hash("scale", new Vector3(1.2f, 0.8f, 1f), "time", 0.1f, "easetype", iTween.EaseType.easeInQuad,
                    "oncomplete", new iTween.iTweenCallbackType(
            delegate (object param)
            {
                iTween.ScaleTo(doingWhatText.gameObject,
                    iTween.Hash("scale", new Vector3(0.8f, 1.6f, 1f), "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad,
                        "oncomplete", new iTween.iTweenCallbackType(
                delegate (object param1)
                {
                    iTween.ScaleTo(doingWhatText.gameObject,
                        iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.spring));
                })));
            })));

            yield return new WaitForSeconds(2f);
        }
    }

    #endregion

    #region Action

    /// <summary>
    /// The press grows the prompt to 1.1. Cancel and click both tween it back to scale one.
    /// </summary>
    public void OnAnyWherePointerDown()
    {
        iTween.ScaleTo(doingWhatText.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 0.2f));
    }

    public void OnAnyWhereCancel()
    {
        iTween.ScaleTo(doingWhatText.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.1));
    }

    public void OnAnyWhereClicked()
    {
        // One tap enters the lobby; later taps no longer reach the Loading object.
        GetComponent<NonDrawingGraphic>().raycastTarget = false;
        iTween.ScaleTo(doingWhatText.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.1, "oncomplete", new iTween.iTweenCallbackType((object a) => {
            // The scale is set directly, and all tweens and the pulse coroutine are stopped, so
            // that no leftover squash tween distorts the "entering game" text.
            doingWhatText.transform.localScale = Vector3.one;
            loadingText.gameObject.SetActive(true);

            doingWhatText.text = TextManager.GetLocalizedText("cover_enter_game", "Cover");
            iTween.Stop(doingWhatText.gameObject);
            if (_startTextCoroutine != null)
                StopCoroutine(_startTextCoroutine);
            _loadingTextCoroutine = StartCoroutine(LoadingTextAction());

            // Alert views are set up before the lobby loads. Lobby reacts to alert-list events,
            // and its Escape handler opens an alert.
            Director.Instance.InitAlertViewManager();
            Director.Instance.LoadLobby(() => {
				if(BusinessManager.IsLaunchBigPicEnable() == true)
				{
					BusinessManager.ShowBigPic();
				}
			});
        })));
    }

    #endregion
}
