using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the dialogs as inactive children and shows them one over another.
/// kOnAlertViewListLaunch is raised when the first one opens, kOnAlertViewListFinished when the
/// last one has closed.
/// </summary>
public class AlertViewManager : Singleton<AlertViewManager>
{
    public delegate void OnAlertViewListLaunch();
    public delegate void OnAlertViewListFinished();
    public delegate void HideAlertViewCallback();

    public static OnAlertViewListLaunch kOnAlertViewListLaunch;
    public static OnAlertViewListFinished kOnAlertViewListFinished;

    private readonly List<AnimationAlertView> _shownViews = new List<AnimationAlertView>();

    #region Interface

    public AnimationAlertView GetAlertViewByName(string name)
    {
        return transform.Find(name).GetComponent<AnimationAlertView>();
    }

    public void ShowAlertView(string name)
    {
        ShowAlertView(GetAlertViewByName(name));
    }

    public void ShowAlertView(AnimationAlertView view)
    {
        if (_shownViews.Contains(view))
            return;

        _shownViews.Add(view);
        if (_shownViews.Count == 1 && kOnAlertViewListLaunch != null)
            kOnAlertViewListLaunch();

        view.Show();
    }

    /// <summary>The callback runs once the view has hidden.</summary>
    public void HideAlertView(AnimationAlertView view, HideAlertViewCallback callback)
    {
        view.Hide(() =>
        {
            _shownViews.Remove(view);
            if (_shownViews.Count == 0 && kOnAlertViewListFinished != null)
                kOnAlertViewListFinished();

            if (callback != null)
                callback();
        });
    }

    /// <summary>The dialog on top, or null when none is open.</summary>
    public AnimationAlertView GetCurrentAlertView()
    {
        return _shownViews.Count > 0 ? _shownViews[_shownViews.Count - 1] : null;
    }

    #endregion
}
