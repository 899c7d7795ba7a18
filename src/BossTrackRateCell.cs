/*
 * Holds one editable row's id field, bubble view and rate input, and destroys its own GameObject
 * when removal is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossTrackRateCell : MonoBehaviour
{
    public InputField idField;
    public LevelEditorBubbleView bubbleView;
    public InputField randomRateInputField;

    public void OnRemoveButtonClicked()
    {
        Destroy(gameObject);
    }
}
