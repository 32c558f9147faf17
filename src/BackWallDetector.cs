/// <summary>
/// Trigger behind the player.
/// </summary>
public class BackWallDetector : SolidDetector
{
    protected override void SetTouching(bool yesno)
    {
        player.SetBackWallBump(yesno);
    }
}
