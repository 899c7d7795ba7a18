using System;
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The shop offer: its countdown (null when there is no offer) and whether it was bought.
/// </summary>
public class ShopOfferInfo
{
    public bool hasBought;
    public Timer offerTimer;
}

/// <summary>
/// The player on this device: the archive under persistentDataPath, gems, lives refilled by the
/// life timer, and the shop offer.
/// </summary>
public class LocalUser : User, IUpdateSchedulable
{
    public delegate void OnLocalUserChanged();

    public static OnLocalUserChanged kOnLocalUserGemChanged;
    public static OnLocalUserChanged kOnLocalUserLifeChanged;
    public static OnLocalUserChanged kOnLocalUserShopOfferOver;
    // Raised by the shop.
    public static OnLocalUserChanged kOnLocalUserShopOfferStart;
    public static OnLocalUserChanged kOnLocalUserShopOfferBought;

    static public readonly LocalUser Instance = new LocalUser();

    public int gem;
    public int life;
    public Timer lifeTimer = new Timer();
    public ShopOfferInfo shopOfferInfo = new ShopOfferInfo();

    static private string ArchivePath
    {
        get { return Path.Combine(Application.persistentDataPath, "archive.json"); }
    }

    #region Archive

    /// <summary>With no archive the player starts with full lives.</summary>
    public void LoadArchive()
    {
        if (File.Exists(ArchivePath))
            Decode(JsonMapper.ToObject(File.ReadAllText(ArchivePath)));
        else
            life = LobbyMeta.maxLife;

        UpdateManager.ScheduleUpdate(this);
    }

    public void Save()
    {
        var jsonData = new JsonData();
        Encode(jsonData);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(ArchivePath, jsonData.ToJson());
    }

    #endregion

    #region Interface

    /// <summary>A cost subtracts the count.</summary>
    public void ChangeGem(int count, bool isCost)
    {
        gem += isCost ? -count : count;
        Save();

        if (kOnLocalUserGemChanged != null)
            kOnLocalUserGemChanged();
    }

    /// <summary>
    /// Below maxLife the life timer runs, and each time it ends one life is added. An offer whose
    /// timer ends is over.
    /// </summary>
    public void ScheduledUpdate()
    {
        if (life >= LobbyMeta.maxLife)
        {
            lifeTimer.endTimeStamp = 0;
        }
        else if (lifeTimer.endTimeStamp == 0)
        {
            lifeTimer.endTimeStamp = TimerManager.GetCurrentTimeStamp() + LobbyMeta.lifeRecoverSeconds;
            Save();
        }
        else if (!lifeTimer.running)
        {
            life++;
            lifeTimer.endTimeStamp = life < LobbyMeta.maxLife ? lifeTimer.endTimeStamp + LobbyMeta.lifeRecoverSeconds : 0;
            Save();

            if (kOnLocalUserLifeChanged != null)
                kOnLocalUserLifeChanged();
        }

        if (shopOfferInfo.offerTimer != null && !shopOfferInfo.offerTimer.running)
        {
            shopOfferInfo.offerTimer = null;
            Save();

            if (kOnLocalUserShopOfferOver != null)
                kOnLocalUserShopOfferOver();
        }
    }

    #endregion

    #region User

    protected override void Encode(JsonData jsonData)
    {
        base.Encode(jsonData);
        jsonData["gem"] = gem;
        jsonData["life"] = life;
        jsonData["life_timer"] = lifeTimer.endTimeStamp;
        jsonData["shop_offer_bought"] = shopOfferInfo.hasBought;
        jsonData["shop_offer_timer"] = shopOfferInfo.offerTimer != null ? shopOfferInfo.offerTimer.endTimeStamp : 0;
    }

    /// <summary>Timers are saved as the time stamps they end at; 0 is none.</summary>
    protected override void Decode(JsonData jsonData)
    {
        base.Decode(jsonData);
        var keys = (IDictionary)jsonData;
        gem = keys.Contains("gem") ? (int)jsonData["gem"] : gem;
        life = keys.Contains("life") ? (int)jsonData["life"] : life;
        lifeTimer.endTimeStamp = keys.Contains("life_timer") ? (long)jsonData["life_timer"] : lifeTimer.endTimeStamp;
        shopOfferInfo.hasBought = keys.Contains("shop_offer_bought") ? (bool)jsonData["shop_offer_bought"] : shopOfferInfo.hasBought;
        if (keys.Contains("shop_offer_timer"))
            shopOfferInfo.offerTimer = (long)jsonData["shop_offer_timer"] > 0 ? new Timer { endTimeStamp = (long)jsonData["shop_offer_timer"] } : null;
    }

    #endregion
}
