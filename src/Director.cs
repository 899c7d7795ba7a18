using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives in the loading scene and survives scene loads: starts the loading, drives UpdateManager
/// and switches scenes.
/// </summary>
public class Director : Singleton<Director>
{
    public delegate void LoadLobbyCallback();

    /// <summary>Battles played this run; Battle counts itself in when it starts.</summary>
    public int battleCount;

    #region Unity

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        // The saved sound setting takes effect at start, as the toggle's does.
        AudioListener.volume = Settings.isSoundOn ? 1 : 0;
    }

    void Start()
    {
        StartCoroutine(Loading.Instance.Load((error) =>
        {
            Debug.LogError(error);
        }));
    }

    void Update()
    {
        UpdateManager.Update();
    }

    #endregion

    #region Interface

    /// <summary>From here on TimerManager's time stamps are the real time, kept by the engine's clock.</summary>
    public void InitTimeDiff()
    {
        TimerManager.timeDiff = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - Time.timeAsDouble;
    }

    public void InitAlertViewManager()
    {
        DontDestroyOnLoad(Instantiate(DynamicResourceManager.GetPrefab("AlertViewManager")));
    }

    public void LoadLobby(LoadLobbyCallback callback)
    {
        StartCoroutine(LoadLobbyAction(callback));
    }

    IEnumerator LoadLobbyAction(LoadLobbyCallback callback)
    {
        SceneManager.LoadScene("LobbyScene");
        // The scene is in place from the next frame on.
        yield return null;

        if (callback != null)
            callback();
    }

    public void LoadShop()
    {
        SceneManager.LoadScene("ShopScene", LoadSceneMode.Additive);
    }

    #endregion
}
