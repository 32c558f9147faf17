using UnityEngine;

/// <summary>
/// Holds the player's x and y force (units per second) and turns them into movement each physics
/// step: gravity pulls the y force down and touched surfaces stop what pushes into them.
/// </summary>
public class GravityObject
{
    // With these, a jump at jspeed 16 rises about three units.
    private float defaultGravity = 40;
    private float yMaxForce = 20;

    public float gravity;

    private float xForce;
    private float yForce;

    public GravityObject()
    {
        gravity = defaultGravity;
    }

    public void NaturalForceChange()
    {
        // Falling speeds up by gravity each second, but never past the top falling speed.
        yForce = Mathf.Max(yForce - gravity * Time.deltaTime, -yMaxForce);
    }

    public void EvaluateBumps(bool backWallBump, bool frontWallBump, bool ceilingBump, bool onGround, float lookDirection)
    {
        // Only the force pushing into a surface is stopped, so the player can still move away from it.
        if (onGround == true && yForce < 0)
        {
            yForce = 0;
        }
        if (ceilingBump == true && yForce > 0)
        {
            yForce = 0;
        }
        if (frontWallBump == true && xForce * lookDirection > 0)
        {
            xForce = 0;
        }
        if (backWallBump == true && xForce * lookDirection < 0)
        {
            xForce = 0;
        }
    }

    public Vector2 CalculateVelocity(Vector2 position)
    {
        return position + new Vector2(xForce, yForce) * Time.deltaTime;
    }

    public float GetXForce()
    {
        return xForce;
    }

    public void SetXForce(float force)
    {
        xForce = force;
    }

    public float GetYForce()
    {
        return yForce;
    }

    public void SetYForce(float force)
    {
        yForce = force;
    }

    public float GetDeFaultGravity()
    {
        return defaultGravity;
    }

    public float GetYMaxForce()
    {
        return yMaxForce;
    }
}
