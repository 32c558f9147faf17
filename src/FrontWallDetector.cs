/// <summary>
/// Trigger in front of the player.
/// </summary>
public class FrontWallDetector : SolidDetector
{
    protected override void SetTouching(bool yesno)
    {
        player.SetFrontWallBump(yesno);
    }
}
