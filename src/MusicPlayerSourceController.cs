using UnityEngine;

public class MusicPlayerSourceController : MonoBehaviour
{
    public float timeToNewMusic = 1;
    public float volume = 1;
    public AudioClip musicClip;

    public bool CollisionTrigger;
    private bool musicChangeInitiated;

    // Start is called before the first frame update
    void Start()
    {
        // If it isn't a trigger that begins the music, ONLY then we will begin it.
        if (CollisionTrigger == false)
        {
            // Needs one object tagged Music that has a MusicPlayerController.
            GameObject.FindGameObjectWithTag("Music").GetComponent<MusicPlayerController>().NewMusic(musicClip, timeToNewMusic, volume);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D player)
    {
        // Fires only on the first entry; any collider entering counts, not just the player.
        if (musicChangeInitiated == false)
        {
            GameObject.FindGameObjectWithTag("Music").GetComponent<MusicPlayerController>().NewMusic(musicClip, timeToNewMusic, volume);
            musicChangeInitiated = true;
        }
    }
}
