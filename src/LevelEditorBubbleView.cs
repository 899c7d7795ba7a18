/*
 * Empty component; it adds no fields or behaviour to its object.
 */
using UnityEngine;

public class LevelEditorBubbleView : MonoBehaviour
{
}
