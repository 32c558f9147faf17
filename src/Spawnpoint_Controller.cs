using UnityEngine;

public class Spawnpoint_Controller : MonoBehaviour
{
    public ParticleSystem checkpointParticles;
    private AudioSource checkpointReachedChime;

    // to determine whether a new checkpoint has been found
    private Vector3 oldPosition;


    // Start is called before the first frame update
    void Start()
    {
        oldPosition = new Vector3(0, 0, 0);
        checkpointReachedChime = GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnPlayer(CharacterController player)
    {
        // One unit up so the player appears above the spawnpoint rather than inside it.
        player.SetPositionGameObject(transform.position + Vector3.up);
    }

    public void moveSpawnpoint(Vector2 newSpawnPoint)
    {
        transform.position = newSpawnPoint;
        // Effects play only when the spawnpoint actually moves, so re-touching the same checkpoint
        // stays silent.
        if (oldPosition != transform.position)
        {
            checkpointParticles.Play();
            checkpointReachedChime.Play();
        }
        oldPosition = transform.position;
    }
}
