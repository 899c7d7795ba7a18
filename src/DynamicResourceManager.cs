using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// Updates the resources from the update server and hands out prefabs. The server is the folder
/// that the UPDATE_SERVER setting names (by default the one built beside the program).
/// </summary>
public static class DynamicResourceManager
{
    public delegate void UpdateResourceCallback(string error);

    static public string serverPath = Environment.GetEnvironmentVariable("UPDATE_SERVER") ?? Path.Combine(AppContext.BaseDirectory, "UpdateServer");

    private const int kShippedResourceVersion = 1;

    static public bool isEditorMode
    {
        get { return Application.isEditor; }
    }

    /// <summary>
    /// Reads the server's manifest: an app older than min_app_version gets
    /// "need_new_package_error"; a newer resource_version has its files copied under
    /// persistentDataPath and is stored.
    /// </summary>
    static public IEnumerator UpdateResource(UpdateResourceCallback callback)
    {
        string manifestPath = Path.Combine(serverPath, "manifest.json");
        yield return null;

        if (!File.Exists(manifestPath))
        {
            callback("update server unreachable: " + manifestPath);
            yield break;
        }

        JsonData manifest = JsonMapper.ToObject(File.ReadAllText(manifestPath));
        if (new Version(Application.version) < new Version((string)manifest["min_app_version"]))
        {
            callback("need_new_package_error");
            yield break;
        }

        int version = (int)manifest["resource_version"];
        if (version > GetResourceVersion())
        {
            foreach (JsonData file in manifest["files"])
            {
                string target = Path.Combine(Application.persistentDataPath, (string)file);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(Path.Combine(serverPath, (string)file), target, true);
            }
            PlayerPrefs.SetInt("resource_version", version);
        }
    }

    static public int GetResourceVersion()
    {
        return PlayerPrefs.GetInt("resource_version", kShippedResourceVersion);
    }

    /// <summary>The updated copy under persistentDataPath if there is one, else the shipped file.</summary>
    static public string GetResourcePath(string relativePath)
    {
        string updated = Path.Combine(Application.persistentDataPath, relativePath);
        return File.Exists(updated) ? updated : Path.Combine(Application.streamingAssetsPath, relativePath);
    }

    static public GameObject GetPrefab(string name)
    {
        if (isEditorMode)
            return Resources.Load<GameObject>(name);

        return AssetBundleManager.LoadAsset<GameObject>(name);
    }
}

/// <summary>
/// Loads the asset bundles once and keeps them.
/// </summary>
public static class AssetBundleManager
{
    static private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();

    static public IEnumerator LoadBundle(string path)
    {
        if (!_bundles.ContainsKey(path))
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(DynamicResourceManager.GetResourcePath(path));
            if (bundle != null)
                _bundles[path] = bundle;
        }
        yield return null;
    }

    static public T LoadAsset<T>(string name) where T : Object
    {
        foreach (AssetBundle bundle in _bundles.Values)
        {
            T asset = bundle.LoadAsset<T>(name);
            if (asset != null)
                return asset;
        }
        return null;
    }
}
