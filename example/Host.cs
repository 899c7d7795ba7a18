// The host's part, which Unity plays on a device: it registers the scenes and prefabs that the
// Unity editor made, loads LoadingScene and runs frames, reading typed lines (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Length of one frame in seconds; Run divides by it, so "wait 1" runs 10 frames and the 0.5 s
    /// after each command runs 5.
    /// </summary>
    public const float kFrameTime = 0.1f;

    /// <summary>
    /// Last printed state, keyed by GameObject name; objects sharing a name overwrite each other,
    /// so only one of them is reported.
    /// </summary>
    static Dictionary<string, string> _screen = new Dictionary<string, string>();

    public static void Main()
    {
        // Scenes and prefabs are registered before the first load, and a first frame runs before
        // any input line is read.
        Register();
        SceneManager.LoadScene("LoadingScene");
        Run(kFrameTime);
        string line;
        // Reads until end of input; Execute's result is ignored here.
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Runs one input line; false when a tap does not reach its object.</summary>
    public static bool Execute(string line)
    {
        // Empty words are dropped, so repeated spaces add no arguments; blank lines and lines
        // starting with # return at once, with no echo and no frames.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        Console.WriteLine("> " + line);
        // Stays true unless Tap.Send runs and returns false; a thrown exception (bad number,
        // unknown key, missing word) leaves it true.
        bool reached = true;
        try
        {
            // wait returns straight after its own frames, skipping the 0.5 s that other commands
            // get; "wait 1.5" runs 15 frames.
            if (words[0] == "wait")
            {
                Run(float.Parse(words[1]));
                return true;
            }
            // The key name is parsed as a KeyCode, so an unknown name throws and is printed as an
            // error; a tap line needs at least two words, since words[1] is read.
            if (words[0] == "key")
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
            else if (words[0] == "load")
                SceneManager.LoadScene(words[1], words.ElementAtOrDefault(2) == "additive" ? LoadSceneMode.Additive : LoadSceneMode.Single);
            else if (words[0] == "unload")
                SceneManager.UnloadSceneAsync(words[1]);
            else
                reached = Tap.Send(words[0], words[1], words.ElementAtOrDefault(2));
        }
        catch (Exception e)
        {
            // Prints the wrapped inner exception's message when there is one, otherwise the
            // exception's own.
            Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
        }
        // Every command but wait, failed ones included, is followed by 5 frames so its effects are
        // printed before the next line.
        Run(0.5f);
        return reached;
    }

    /// <summary>Registers the editor-made scenes and the prefabs of the "prefabs" bundle.</summary>
    public static void Register()
    {
        SceneManager.RegisterScene("LoadingScene", BuildLoadingScene);
        SceneManager.RegisterScene("LobbyScene", BuildLobbyScene);
        SceneManager.RegisterScene("BattleScene", () =>
        {
            // AudioSource is added before Battle, whose Awake fetches it with GetComponent.
            var battle = Make("Battle");
            battle.AddComponent<AudioSource>();
            battle.AddComponent<Battle>().levelId = 1;
        });
        SceneManager.RegisterScene("ShopScene", () => { });
        // The manager's objects are built now in the active scene, and the returned root is
        // registered as the prefab.
        AssetBundle.Register("prefabs", "AlertViewManager", BuildAlertViewManager());
        // Four blank 64x64 textures named as the share images fill the carrier registered as a
        // prefab.
        var carrier = Make("ShareImageCarrier").AddComponent<ResourceCarrier>();
        carrier.textures = new[] { "ShareImageCN", "ShareImageCN_ad", "ShareImageEN", "ShareImageEN_ad" }
            .Select(name => (Texture)new Texture2D(64, 64) { name = name }).ToList();
        AssetBundle.Register("prefabs", "ShareImageCarrier", carrier.gameObject);
    }

    /// <summary>Runs frames for the given time, printing what changes on screen.</summary>
    public static void Run(float seconds)
    {
        // Frame count is seconds / kFrameTime rounded: 0.5 gives 5, 0.04 gives 0, so a run shorter
        // than half a frame advances nothing.
        for (int i = 0; i < Math.Round(seconds / kFrameTime); i++)
        {
            PlayerLoop.RunFrame(kFrameTime);
            // Changes are printed after each frame, so a state that appears and goes within one
            // frame is never shown.
            PrintChanges();
        }
    }

    /// <summary>
    /// Builds a fresh snapshot, prints entries new or changed against _screen, prints "hidden" for
    /// names gone from it, then replaces _screen.
    /// </summary>
    static void PrintChanges()
    {
        // The AudioListener entry is always present, so it prints only when volume or pause
        // changes.
        var now = new Dictionary<string, string> { { "AudioListener", "volume " + AudioListener.volume + (AudioListener.pause ? ", paused" : "") } };
        // Inactive objects are not found, so a dialog made inactive reads as hidden.
        foreach (var go in Object.FindObjectsOfType<GameObject>())
        {
            var text = go.GetComponent<Text>();
            var toggle = go.GetComponent<Toggle>();
            var audio = go.GetComponent<AudioSource>();
            // Text wins over Toggle, Toggle over AudioSource, else "shown"; LifeText prints its
            // quoted text, SoundToggle on or off.
            now[go.name] = text != null ? "\"" + text.text + "\"" : toggle != null ? (toggle.isOn ? "on" : "off")
                : audio != null ? "music volume " + audio.volume + (audio.mute ? ", muted" : "") : "shown";
        }
        foreach (var pair in now.Where(p => !_screen.TryGetValue(p.Key, out var old) || old != p.Value))
            Console.WriteLine("  [" + Time.time.ToString("0.0") + "s] " + pair.Key + ": " + pair.Value);
        foreach (var name in _screen.Keys.Except(now.Keys))
            Console.WriteLine("  [" + Time.time.ToString("0.0") + "s] " + name + ": hidden");
        _screen = now;
    }

    /// <summary>
    /// The object is parented before SetActive, so one made inactive under a parent starts hidden.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static void BuildLoadingScene()
    {
        var director = Make("Director");
        director.AddComponent<Director>();
        director.AddComponent<ZYAdAggregate>();
        director.AddComponent<ZYTools>();
        director.AddComponent<ShareSDK>();
        director.AddComponent<AndroidIABService>();
        director.AddComponent<BusinessManager>();

        var loadingObject = Make("Loading");
        loadingObject.AddComponent<NonDrawingGraphic>().raycastTarget = false;
        var loading = loadingObject.AddComponent<Loading>();
        loading.loadingText = Add<Text>("LoadingText", loadingObject);
        loading.doingWhatText = Add<Text>("DoingWhatText", loadingObject);
        // The localizer starts disabled, so nothing is looked up on creation; enabling it sets
        // DoingWhatText from the Cover table, which must be loaded by then.
        var localizer = loading.doingWhatText.gameObject.AddComponent<TextLocalizer>();
        localizer.key = "cover_update_res";
        localizer.table = "Cover";
        localizer.enabled = false;
        loading.versionText = Add<Text>("VersionText", loadingObject);
    }

    static void BuildLobbyScene()
    {
        var lobby = Make("Lobby");
        lobby.AddComponent<AudioSource>();
        // LevelMap is built inactive under Lobby and handed to Lobby directly.
        lobby.AddComponent<Lobby>().levelMap = Make("LevelMap", lobby, false).AddComponent<LevelMap>();

        var topBar = Make("TopBar").AddComponent<TopBar>();
        topBar.lifeText = Add<Text>("LifeText", topBar.gameObject);
        topBar.lifeTimerText = Add<Text>("LifeTimerText", topBar.gameObject);
        topBar.gemText = Add<Text>("GemText", topBar.gameObject);
        topBar.maxHealthTextObj = Add<Text>("MaxHealthText", topBar.gameObject).gameObject;
        // MaxHealthText starts out reading MAX.
        topBar.maxHealthTextObj.GetComponent<Text>().text = "MAX";

        var offerButton = Make("ShopOfferButton").AddComponent<ShopOfferButton>();
        offerButton.timerText = Add<Text>("ShopOfferTimerText", offerButton.gameObject);
    }

    /// <summary>
    /// Each dialog is an inactive child whose name is what GetAlertViewByName finds with
    /// transform.Find.
    /// </summary>
    static GameObject BuildAlertViewManager()
    {
        var manager = Make("AlertViewManager");
        manager.AddComponent<AlertViewManager>();

        var setting = Make("SettingView", manager, false).AddComponent<SettingView>();
        setting.soundToggle = Add<Toggle>("SoundToggle", setting.gameObject);
        setting.musicToggle = Add<Toggle>("MusicToggle", setting.gameObject);
        setting.shareButton = Add<Button>("ShareButton", setting.gameObject);
        setting.homeButton = Add<Button>("HomeButton", setting.gameObject);
        setting.exitButton = Add<Button>("ExitButton", setting.gameObject);
        setting.retryButton = Add<Button>("RetryButton", setting.gameObject);

        var lockView = Make("LockAlertView", manager, false).AddComponent<LockAlertView>();
        lockView.lockLevelId = 2;
        lockView.starText = Add<Text>("StarText", lockView.gameObject);

        Make("ExitGameAlertView", manager, false).AddComponent<ExitGameAlertView>();
        Make("EnterLevelAlertView", manager, false).AddComponent<EnterLevelAlertView>();
        // BuyHealthView uses the base dialog with no subclass.
        Make("BuyHealthView", manager, false).AddComponent<AnimationAlertView>();
        return manager;
    }
}
