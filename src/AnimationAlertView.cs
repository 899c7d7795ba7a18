using UnityEngine;

/// <summary>
/// A dialog that scales in when shown and out when hidden.
/// </summary>
public class AnimationAlertView : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.spring));
    }

    public void Hide(AlertViewManager.HideAlertViewCallback callback)
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,
            "oncomplete", new iTween.iTweenCallbackType((object param) =>
        {
            gameObject.SetActive(false);
            callback();
        })));
    }

    /// <summary>The dialog's close button.</summary>
    public void OnCloseButtonClicked()
    {
        AlertViewManager.Instance.HideAlertView(this, null);
    }
}
