using UnityEngine;

/// <summary>
/// A trigger on the player that tells it when it touches something solid. A level is made of
/// several boxes, so they are counted: the touch begins with the first box and ends with the last.
/// </summary>
public abstract class SolidDetector : MonoBehaviour
{
    public CharacterController player;
    private int solidsTouched;

    protected abstract void SetTouching(bool yesno);

    private void OnTriggerEnter2D(Collider2D solid)
    {
        if (solid.isTrigger == false)
        {
            solidsTouched++;
            if (solidsTouched == 1)
            {
                SetTouching(true);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D solid)
    {
        if (solid.isTrigger == false)
        {
            solidsTouched--;
            if (solidsTouched == 0)
            {
                SetTouching(false);
            }
        }
    }
}
