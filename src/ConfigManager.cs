/*
 * Reads a named JSON config table, preferring the updated copy that DynamicResourceManager points
 * to. Lobby values go into LobbyMeta's static fields and LevelInfo entries into
 * LevelInfoMeta.levelInfos; any other name is read but not parsed. The coroutine does all its work
 * on its first step, then yields once.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// Reads Config/&lt;name&gt;.json (the updated copy first). Lobby and LevelInfo fill their metas;
/// the other tables have no reader here.
/// </summary>
public static class ConfigManager
{
    static public IEnumerator LoadConfigFile(string name)
    {
        string json = File.ReadAllText(DynamicResourceManager.GetResourcePath("Config/" + name + ".json"));
        if (name == "Lobby")
        {
            // Numbers are read as double and cast, so 2.9 becomes 2; a missing key throws
            // KeyNotFoundException.
            var values = JsonMapper.ToObject<Dictionary<string, double>>(json);
            LobbyMeta.maxLife = (int)values["maxLife"];
            LobbyMeta.lifeRecoverSeconds = (int)values["lifeRecoverSeconds"];
            LobbyMeta.rateRequestBattleInterval = (int)values["rateRequestBattleInterval"];
            LobbyMeta.rateRequestCountEveryday = (int)values["rateRequestCountEveryday"];
            LobbyMeta.rateRewardGem = values["rateRewardGem"];
        }
        else if (name == "LevelInfo")
        {
            // A new dictionary replaces the old one, so a reload drops levels no longer listed; a
            // JSON key "3" becomes int 3.
            LevelInfoMeta.levelInfos = new Dictionary<int, LevelInfoMeta>();
            foreach (var pair in JsonMapper.ToObject<Dictionary<string, LevelInfoMeta>>(json))
                LevelInfoMeta.levelInfos[int.Parse(pair.Key)] = pair.Value;
        }
        yield return null;
    }
}

public static class LobbyMeta
{
    static public int maxLife;
    /// <summary>Seconds the life timer takes to add one life.</summary>
    static public int lifeRecoverSeconds;
    static public int rateRequestBattleInterval;
    static public int rateRequestCountEveryday;
    static public double rateRewardGem;
}

public class LevelInfoMeta
{
    static public Dictionary<int, LevelInfoMeta> levelInfos;

    public double unlockStars;
}
