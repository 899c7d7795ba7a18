/// <summary>
/// Dialog with no behaviour beyond scaling in and out.
/// </summary>
public class ExitGameAlertView : AnimationAlertView
{
}
