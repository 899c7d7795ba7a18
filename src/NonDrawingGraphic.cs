using UnityEngine.UI;

/// <summary>
/// Draws nothing; only catches taps.
/// </summary>
public class NonDrawingGraphic : Graphic
{
}
