using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example host does and reads what is on screen.</summary>
static class Play
{
    public static StringWriter log = new StringWriter();

    static Play() => Host.Register();

    /// <summary>A new start, on a new data folder unless newData is false; prepare may change the settings.</summary>
    public static void Start(Action prepare = null, bool enterLobby = true, float loadSeconds = 2f, bool newData = true)
    {
        foreach (var old in new MonoBehaviour[] { Director.Instance, AlertViewManager.Instance }.Where(o => o != null))
            Object.DestroyImmediate(old.gameObject);
        // As after a restart, the last run's player saves nothing into the new data folder.
        UpdateManager.UnscheduleUpdate(LocalUser.Instance);
        if (newData)
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.systemLanguage = SystemLanguage.English;
        DynamicResourceManager.serverPath = Path.Combine(AppContext.BaseDirectory, "UpdateServer");
        ZYTools.paramsPath = Path.Combine(AppContext.BaseDirectory, "remote_params.json");
        BusinessManager.kOnVideoAdAvailable = null;
        BusinessManager.kOnVideoAdFinished = null;
        prepare?.Invoke();
        Console.SetOut(log = new StringWriter());
        SceneManager.LoadScene("LoadingScene");
        Host.Run(loadSeconds);
        if (enterLobby)
            Host.Execute("Loading OnAnyWhereClicked");
    }

    /// <summary>The log since the last call.</summary>
    public static string Take()
    {
        string text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    public static bool Shown(string name) => Object.FindObjectsOfType<GameObject>().Any(g => g.name == name);

    /// <summary>The text on screen, or null when it is hidden.</summary>
    public static string Text(string name) => Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == name)?.text;

    public static string ArchivePath => Path.Combine(Application.persistentDataPath, "archive.json");

    public static long Now(int seconds) => DateTimeOffset.UtcNow.ToUnixTimeSeconds() + seconds;
}
