/// <summary>
/// Dialog that also carries the id of the level it refers to.
/// </summary>
public class EnterLevelAlertView : AnimationAlertView
{
    public int levelId;
}
