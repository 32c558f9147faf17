/*
 * When an object tagged Player collides with this object, asks the main camera to fade out and
 * sets a flag; FixedUpdate then advances a timer and, after one second, loads the scene whose
 * build index follows the active one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private float nextLevelTimer;
    private float maxNextLevelTime = 1; // give 1 second to show the end image and then play the level

    private bool initiateNextLevel;

    // fade out screen
    public MainCameraController mainCamera;
    /// <summary>
    /// Ensures FadeOut is requested only once, even if the player collides again during the delay.
    /// </summary>
    private bool fadeOutInitiated;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void FixedUpdate()
    {
        Timer();
    }

    private void OnCollisionEnter2D(Collision2D collisionObject)
    {
        if (collisionObject.gameObject.tag == "Player")
        {
            if (fadeOutInitiated == false)
            {
                mainCamera.FadeOut();
                fadeOutInitiated = true;
            }
            initiateNextLevel = true;
        }
    }

    private void Timer()
    {
        if (initiateNextLevel == true)
        {
            nextLevelTimer += Time.deltaTime;
            if (nextLevelTimer >= maxNextLevelTime)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
    }
}
