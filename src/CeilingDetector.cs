/// <summary>
/// Trigger above the player's head.
/// </summary>
public class CeilingDetector : SolidDetector
{
    protected override void SetTouching(bool yesno)
    {
        player.SetCeilingBump(yesno);
    }
}
