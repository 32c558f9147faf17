using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine;

/// <summary>
/// Plays fade timelines on this object's PlayableDirector; Start always fades in when a scene
/// begins.
/// </summary>
public class MainCameraController : MonoBehaviour
{
    private PlayableDirector playableDirector;
    public TimelineAsset FadeFromBlack;
    public TimelineAsset FadeToBlack;

    // Start is called before the first frame update
    void Start()
    {
        playableDirector = GetComponent<PlayableDirector>();
        FadeIn();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FadeIn()
    {
        // Swapping the asset and calling Play restarts from the start, cutting off any fade
        // already running.
        playableDirector.playableAsset = FadeFromBlack;
        playableDirector.Play();
    }

    public void FadeOut()
    {
        playableDirector.playableAsset = FadeToBlack;
        playableDirector.Play();
    }

}
