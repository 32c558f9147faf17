/*
 * Hides the sprite at Start by setting its material alpha to zero, waits timeToStartFadeIn
 * seconds, then raises alpha by fadeSpeed per second until it reaches 1.
 */
using UnityEngine;

public class SpriteFadeIn : MonoBehaviour
{
    public float fadeSpeed = 1f;
    public float timeToStartFadeIn = 1f;
    private float timer;

    // Use this for initialization
    void Start()
    {
        // make invisible at first!
        Color color = GetComponent<SpriteRenderer>().material.color;
        color.a = 0;
        GetComponent<SpriteRenderer>().material.color = color;
    }

    // Update is called once per frame
    void Update()
    {
        if (timer < timeToStartFadeIn)
        {
            timer += Time.deltaTime;
            return;
        }


        Color colorFade = GetComponent<Renderer>().material.color;
        if (colorFade.a < 1)
        {
            // The clamp keeps the last step from overshooting; with fadeSpeed 1, the fade takes
            // about one second.
            colorFade.a = Mathf.Clamp(colorFade.a + fadeSpeed * Time.deltaTime, 0f, 1f);
            GetComponent<SpriteRenderer>().material.color = colorFade;
        }
    }
}
