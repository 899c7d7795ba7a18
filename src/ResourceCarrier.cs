using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A prefab's textures, registered by name when it is instantiated.
/// </summary>
public class ResourceCarrier : MonoBehaviour
{
    public List<Texture> textures;

    static private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

    void Awake()
    {
        foreach (Texture texture in textures)
            _textures[texture.name] = texture;
    }

    static public Texture GetTextureByName(string name)
    {
        Texture texture;
        return _textures.TryGetValue(name, out texture) ? texture : null;
    }
}
