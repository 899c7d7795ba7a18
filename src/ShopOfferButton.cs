/*
 * Shows the limited shop offer button with its countdown. In Start it stays visible only if the
 * offer feature is on, the offer has not been bought, and the offer timer exists and is running.
 * After that, LocalUser's over, bought and start events hide or show it. These events are
 * subscribed in Awake rather than OnEnable, because the handlers deactivate the object, and the
 * start event must still arrive to turn it back on. Per-frame updates run only while it is
 * enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

using MonoBehaviour = UnityEngine.MonoBehaviour;

public class ShopOfferButton : MonoBehaviour, IUpdateSchedulable
{
    public Text timerText;

    #region Unity

    public void ScheduledUpdate()
    {
        if (LocalUser.Instance.shopOfferInfo.offerTimer != null)
        {
            if (LocalUser.Instance.shopOfferInfo.offerTimer.running)
            {
                // Example: 3725.6 s truncates to 3725, giving 1 h, 125 % 60... that is 3725 % 3600
                // = 125 → 2 min, and 5 s, shown as "01:02:05". Hours above 99 print more than two
                // digits.
                double totalSec = LocalUser.Instance.shopOfferInfo.offerTimer.time;

                int hour = ((int)totalSec) / (60 * 60);
                int minute = ((int)totalSec % (60 * 60)) / 60;
                int second = ((int)totalSec) % 60;

                timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
            }
        }
    }

    void Awake()
    {
        LocalUser.kOnLocalUserShopOfferOver += OnLocalUserShopOfferOver;
        LocalUser.kOnLocalUserShopOfferStart += OnLocalUserShopOfferStart;
        LocalUser.kOnLocalUserShopOfferBought += OnLocalUserShopOfferBought;
    }

    void Start()
    {
        gameObject.SetActive(BusinessManager.IsGemProductOfferEnable() && !LocalUser.Instance.shopOfferInfo.hasBought && 
            LocalUser.Instance.shopOfferInfo.offerTimer != null && LocalUser.Instance.shopOfferInfo.offerTimer.running);
    }

    void OnDestroy()
    {
        LocalUser.kOnLocalUserShopOfferOver -= OnLocalUserShopOfferOver;
        LocalUser.kOnLocalUserShopOfferStart -= OnLocalUserShopOfferStart;
        LocalUser.kOnLocalUserShopOfferBought -= OnLocalUserShopOfferBought;
    }

    void OnEnable()
    {
        UpdateManager.ScheduleUpdate(this);
    }

    void OnDisable()
    {
        UpdateManager.UnscheduleUpdate(this);
    }
    #endregion

    #region Event Listener

    void OnLocalUserShopOfferOver()
    {
        gameObject.SetActive(false);
    }

    void OnLocalUserShopOfferBought()
    {
        gameObject.SetActive(false);
    }

    void OnLocalUserShopOfferStart()
    {
        gameObject.SetActive(true);
    }

    #endregion

    #region Action

    public void OnClicked()
    {
        Director.Instance.LoadShop();
    }

    #endregion
}
