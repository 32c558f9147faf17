/*
 * Holding L switches all five lights between forced vertex and forced pixel rendering. The current
 * mode of light1 decides the new mode for every light.
 */
using UnityEngine;

public class LightModifier : MonoBehaviour
{
    public Light light1;
    public Light light2;
    public Light light3;
    public Light light4;
    public Light light5;

    /// <summary>
    /// Starts above the 0.5 second threshold so the first press acts at once. Each switch resets
    /// it, so a held key flips the lights at most every half second.
    /// </summary>
    private float lightChangeTimer = 1;

    // Start is called before the first frame update
    void Start()
    {

        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("l"))
        {
            ChangeLights();
        }

        // Counts every frame whether or not the key is held, so after a gap longer than half a
        // second the next press switches immediately.
        lightChangeTimer += Time.deltaTime;
    }

    private void ChangeLights()
    {
        if (lightChangeTimer > 0.5)
        {
            if (light1.renderMode != LightRenderMode.ForceVertex)
            {
                light1.renderMode = LightRenderMode.ForceVertex;
                light2.renderMode = LightRenderMode.ForceVertex;
                light3.renderMode = LightRenderMode.ForceVertex;
                light4.renderMode = LightRenderMode.ForceVertex;
                light5.renderMode = LightRenderMode.ForceVertex;
                lightChangeTimer = 0;
            }
            else if (light1.renderMode == LightRenderMode.ForceVertex)
            {
                light1.renderMode = LightRenderMode.ForcePixel;
                light2.renderMode = LightRenderMode.ForcePixel;
                light3.renderMode = LightRenderMode.ForcePixel;
                light4.renderMode = LightRenderMode.ForcePixel;
                light5.renderMode = LightRenderMode.ForcePixel;
                lightChangeTimer = 0;
            }
        }
        
    }
}
