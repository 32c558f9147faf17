/*
 * Pauses and resumes the game with the escape key, and quits on return while paused. Pausing
 * freezes scaled time, shows the object tagged Pause and mutes the listener. A 0.4 second gap
 * between accepted presses keeps one held key from toggling twice.
 */
using UnityEngine;

public class EndGame : MonoBehaviour
{
    private float maxTimeToNewHit = 0.4f;

    private bool showPauseScreen;
    private bool newInputAccepted;
    private float timeToNewHit;

    private GameObject pauseScreen;
    // Start is called before the first frame update
    void Start()
    {
        pauseScreen = GameObject.FindGameObjectWithTag("Pause");
        pauseScreen.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing newInputAccepted here also keeps the resume branch below from running in this
        // same frame.
        if (newInputAccepted == true && showPauseScreen == false && Input.GetKey("escape"))
        {
            Time.timeScale = 0f;
            print(Time.timeScale);

            pauseScreen.SetActive(true);
            AudioListener.volume = 0;
            timeToNewHit = 0;
            showPauseScreen = true;
            newInputAccepted = false;
        }
        if (newInputAccepted == true && showPauseScreen == true)
        {
            if (Input.GetKey("escape"))
            {
                showPauseScreen = false;
                newInputAccepted = false;

                pauseScreen.SetActive(false);
                AudioListener.volume = 1;
                timeToNewHit = 0;
                Time.timeScale = 1;
            }

            if (Input.GetKey("return"))
            {
                Application.Quit();
            }
        }


        // Counts unscaled time because timeScale is zero while paused. newInputAccepted starts
        // false, so escape is also ignored for the first 0.4 seconds after start.
        if (newInputAccepted == false)
        {
            if (timeToNewHit > maxTimeToNewHit)
            {
                newInputAccepted = true;
            }
            timeToNewHit += Time.unscaledDeltaTime;
        }
    }
}
