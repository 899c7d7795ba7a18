/*
 * Holds the basic player record and converts it to and from LitJson data under the keys "level",
 * "stars" and "nick_name". Decode keeps the current value for any missing key, so partial data
 * read into a new User keeps the constructor defaults. In a debug build, Decode replaces the level
 * with 80 whatever the data holds.
 */
using System;
using System.Collections;
using LitJson;

using UnityEngine;

using Object = UnityEngine.Object;

public class User
{
    public int level;
    public int stars;
    public string nickName;

    public User()
    {
        level = 0;
        stars = 0;
        nickName = "游客";
    }

    protected virtual void Encode(JsonData jsonData)
    {
        jsonData["level"] = level;
        jsonData["stars"] = stars;
        jsonData["nick_name"] = nickName;
    }

    protected virtual void Decode(JsonData jsonData)
    {
        level = ((IDictionary)jsonData).Contains("level") ? (int)jsonData["level"] : level;

        if (Debug.isDebugBuild)
        {
            level = 80;
        }

        stars = ((IDictionary)jsonData).Contains("stars") ? (int)jsonData["stars"] : stars;
        nickName = ((IDictionary)jsonData).Contains("nick_name") ? (string)jsonData["nick_name"] : nickName;
    }
}
