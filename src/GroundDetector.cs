/// <summary>
/// Trigger under the player's feet.
/// </summary>
public class GroundDetector : SolidDetector
{
    protected override void SetTouching(bool yesno)
    {
        player.SetOnGround(yesno);
    }
}
