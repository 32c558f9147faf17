/*
 * Keeps one music source alive across scene loads and crossfades to a new clip. NewMusic records
 * the target, then each physics step fades the current clip out from its previous volume, swaps in
 * the new clip, and fades it in to the requested volume over the same duration.
 */
using UnityEngine;

public class MusicPlayerController : MonoBehaviour
{
    private float volume = 1;
    private float previousVolume = 1;


    private float musicChangeTimer;
    private float maxMusicChangeTime;
    private bool changingMusic;

    private AudioSource audioSource;
    private AudioClip newClip;
    // Start is called before the first frame update
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        audioSource = GetComponent<AudioSource>(); // Gets the current audiosource of the scene at the same time.
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        Timer();
    }

    public void NewMusic(AudioClip newMusic, float timeToChange, float newVolume)
    {
        newClip = newMusic;
        maxMusicChangeTime = timeToChange;
        changingMusic = true;
        previousVolume = volume;
        volume = newVolume;
    }

    private void Timer()
    {
        if (changingMusic == true)
        {
            musicChangeTimer += Time.deltaTime;
            if (audioSource.clip != newClip)
            {
                // Fades from previousVolume down to zero. For example, with timeToChange 2 and
                // previousVolume 1, at 0.5 seconds this gives |(0.25 - 1) * 1| = 0.75.
                audioSource.volume = Mathf.Abs((musicChangeTimer / maxMusicChangeTime - 1) * previousVolume);
            }
            else
            {
                // If newClip is already assigned, the fade-out is skipped and only this fade-in
                // runs, from zero up to volume.
                audioSource.volume = Mathf.Abs(musicChangeTimer / maxMusicChangeTime * volume);
            }

            if (musicChangeTimer >= maxMusicChangeTime && audioSource.clip != newClip)
            {
                audioSource.clip = newClip;
                // Resetting the timer starts the fade-in phase, which uses the same duration.
                musicChangeTimer = 0;

                if (audioSource.isPlaying == false)
                {
                    audioSource.Play();
                }
            }
            else if (musicChangeTimer >= maxMusicChangeTime && audioSource.clip == newClip)
            {
                musicChangeTimer = 0;
                changingMusic = false;
            }
        }
    }
}
