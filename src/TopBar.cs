/*
 * Shows the player's life, the life refill countdown and the gem count. Each text field may be
 * left unset, and every refresh checks for that, so the same bar works with only some of the
 * fields. Gem and life change events refresh their text. The per-frame update redraws the timer
 * only when the timer value has changed since the last draw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

using MonoBehaviour = UnityEngine.MonoBehaviour;

public class TopBar : MonoBehaviour, IUpdateSchedulable
{
    public Text lifeText;
    public Text lifeTimerText;

    public Text gemText;

    public GameObject maxHealthTextObj;
    /// <summary>
    /// The timer value last drawn. It starts at 0, so the first running tick with a nonzero time
    /// draws the timer.
    /// </summary>
    private double _preLifeTime;

    #region Unity

    void Awake()
    {
        LocalUser.kOnLocalUserGemChanged += OnGemChanged;
        LocalUser.kOnLocalUserLifeChanged += OnLifeChanged;
    }

    void OnDestroy()
    {
        LocalUser.kOnLocalUserGemChanged -= OnGemChanged;
        LocalUser.kOnLocalUserLifeChanged -= OnLifeChanged;
    }

    void Start()
    {
        if (lifeText != null)
        {
            RefreshLife();
        }

        if (lifeTimerText != null)
        {
            RefreshLifeTimer();
        }

        if (gemText != null)
        {
            RefreshGem();
        }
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

    void OnLifeChanged()
    {
        if (lifeText != null)
        {
            RefreshLife();
        }
    }

    void OnGemChanged()
    {
        if (gemText != null)
        {
            RefreshGem();
        }
    }

    #endregion

    #region Private

    void RefreshGem()
    {
        gemText.text = LocalUser.Instance.gem.ToString();
    }

    /// <summary>
    /// At or above the maximum, the timer is hidden and the max label is shown. Below the maximum
    /// nothing is toggled here. RefreshLifeTimer does the reverse while the timer runs.
    /// </summary>
    void RefreshLife()
    {
        lifeText.text = LocalUser.Instance.life.ToString();
        if(LocalUser.Instance.life >= LobbyMeta.maxLife)
        {
            if (lifeTimerText != null)
            {
                lifeTimerText.gameObject.SetActive(false);
            }
            if (maxHealthTextObj != null)
            {
                maxHealthTextObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Callers must make sure lifeTimerText is set, because it is used here without a check.
    /// Example: 125.9 s truncates to 125, shown as "02:05". Minutes above 99 print more digits.
    /// </summary>
    void RefreshLifeTimer()
    {
        if (LocalUser.Instance.lifeTimer.running)
        {
            if (maxHealthTextObj != null)
            {
                maxHealthTextObj.SetActive(false);
            }
            lifeTimerText.gameObject.SetActive(true);
            double totalSec = LocalUser.Instance.lifeTimer.time;
            int minute = ((int)totalSec) / 60;
            int second = ((int)totalSec) % 60;
            lifeTimerText.text = string.Format("{0:D2}:{1:D2}", minute, second);
        }
    }

    #endregion

    #region Interface

    public void ScheduledUpdate()
    {
        if (lifeTimerText != null)
        {
            // Comparing against _preLifeTime skips the text rebuild on frames where the timer has
            // not moved.
            if (LocalUser.Instance.lifeTimer.running && _preLifeTime != LocalUser.Instance.lifeTimer.time)
            {
                _preLifeTime = LocalUser.Instance.lifeTimer.time;
                RefreshLifeTimer();
            }
        }
    }

    public void OnAddLifeButtonClicked()
    {
        AlertViewManager.Instance.ShowAlertView("BuyHealthView");
    }

    public void OnAddGemButtonClicked()
    {
        Director.Instance.LoadShop();
    }
    #endregion
}
