/*
 * Covers the loading scene: the cover texts it logs in order, the tap that works only at the final
 * prompt, the resource update and the entry into the lobby under the remote switches. The update
 * server is a temporary folder holding manifest.json and the files it lists, set through
 * DynamicResourceManager.serverPath before each start.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingShowsTheCoverTextsInOrderAndTakesTapsOnlyAtThePrompt()
    {
        // With only 0.1 seconds of loading the prompt is not reached, so the tap returns false;
        // two more seconds let loading finish.
        Play.Start(enterLobby: false, loadSeconds: 0.1f);
        Assert.False(Host.Execute("Loading OnAnyWhereClicked"));
        Host.Run(2f);

        string log = Play.Take();
        // Every step must appear in the log, and their first positions must be ascending, which
        // proves their order.
        var steps = new[] { "Checking for updates", "Reading the configs", "Loading the scenes", "Touch to start" }
            .Select(text => log.IndexOf("DoingWhatText: \"" + text + "\"")).ToArray();
        Assert.DoesNotContain(-1, steps);
        Assert.Equal(steps.OrderBy(i => i), steps);
        Assert.Contains("LoadingText: \".\"", log);
        Assert.Contains("LoadingText: \"..\"", log);
        // The loading dots are logged while loading, but their object is gone once the prompt
        // shows.
        Assert.False(Play.Shown("LoadingText"));
        Assert.Equal("v1.0.1.1", Play.Text("VersionText"));
    }

    [Fact]
    public void ResourceUpdateCopiesNewerFilesStopsForANewAppAndGoesOnWithoutAServer()
    {
        string server = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(server, "Texts"));
        File.WriteAllText(Path.Combine(server, "Texts/Cover.json"),
            File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Texts/Cover.json")).Replace("Touch to start", "Tap to play"));
        File.WriteAllText(Path.Combine(server, "manifest.json"), "{\"min_app_version\": \"1.0\", \"resource_version\": 2, \"files\": [\"Texts/Cover.json\"]}");
        Play.Start(() => DynamicResourceManager.serverPath = server, enterLobby: false);
        Assert.Equal("v1.0.1.2", Play.Text("VersionText"));
        // The Cover table is read before the update, so the updated text shows from the next start.
        Play.Start(() => DynamicResourceManager.serverPath = server, enterLobby: false, newData: false);
        Assert.Equal("Tap to play", Play.Text("DoingWhatText"));

        // Raising min_app_version to 1.1 stops loading with the update message and
        // need_new_package_error, and the prompt then refuses taps.
        File.WriteAllText(Path.Combine(server, "manifest.json"), "{\"min_app_version\": \"1.1\", \"resource_version\": 3, \"files\": []}");
        Play.Start(() => DynamicResourceManager.serverPath = server, enterLobby: false);
        Assert.Equal("A new version is out. Please update the game.", Play.Text("DoingWhatText"));
        Assert.Contains("Error: need_new_package_error", Play.Take());
        Assert.False(Host.Execute("Loading OnAnyWhereClicked"));

        // A server folder that does not exist is logged as unreachable, and loading still ends at
        // the usual prompt.
        Play.Start(() => DynamicResourceManager.serverPath = Path.Combine(server, "missing"), enterLobby: false);
        Assert.Contains("update server unreachable", Play.Take());
        Assert.Equal("Touch to start", Play.Text("DoingWhatText"));
    }

    [Fact]
    public void TappingThePromptEntersTheLobbyAndShowsTheBigPictureOnlyWhenSwitchedOn()
    {
        // With music switched off before start, the lobby music plays at volume 0.
        Play.Start(() => Settings.isMusicOn = false, enterLobby: false);
        Host.Execute("Loading OnAnyWherePointerDown");
        Host.Execute("Loading OnAnyWhereClicked");
        string log = Play.Take();
        Assert.Contains("DoingWhatText: \"Entering the game\"", log);
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Lobby.Instance.audioSource.volume);
        Assert.Contains("[ZYTools] ad circle shown", log);
        Assert.Contains("[ZYTools] big picture shown", log);

        // Remote switches are on only for "1".
        string switchedOff = Path.Combine(Directory.CreateTempSubdirectory().FullName, "params.json");
        // Only the string "1" turns a switch on, so "0" and "true" both leave the big picture and
        // the gem offer off.
        File.WriteAllText(switchedOff, "{\"launch_big_pic\": \"0\", \"gem_offer_enable\": \"true\"}");
        Play.Start(() => ZYTools.paramsPath = switchedOff);
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("big picture", Play.Take());
        Assert.False(BusinessManager.IsLaunchBigPicEnable() || BusinessManager.IsGemProductOfferEnable());
    }
}
