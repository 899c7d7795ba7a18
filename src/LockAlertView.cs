/*
 * Each time the view is shown, it displays the player's stars against the stars that lockLevelId
 * needs, for example "(12/30)". lockLevelId must be set before enabling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

using Object = UnityEngine.Object;

using MonoBehaviour = UnityEngine.MonoBehaviour;
using Button = UnityEngine.UI.Button;

public class LockAlertView : AnimationAlertView
{
    public Text starText;

    public int lockLevelId;

    void OnEnable()
    {
        int needStar = (int)LevelInfoMeta.levelInfos[lockLevelId].unlockStars;
        starText.text = "(" + LocalUser.Instance.stars + "/" + needStar + ")";
    }
}
