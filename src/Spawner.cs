using UnityEngine;

/// <summary>
/// Spawns in a new pipe game object randomly per interval seconds.
/// </summary>
public class Spawner : MonoBehaviour
{
    [SerializeField] private GameObject pipePrefab;

    /// <summary>
    /// The amount of time in seconds before next pipe is spawned.
    /// </summary>
    [SerializeField] private float spawnTime = 2f;

    /// <summary>
    /// The randomized minumum Y axis in which the pipe can spawn at.
    /// </summary>
    [SerializeField] private float minY = -2f;
    
    /// <summary>
    /// The randomized maximum Y axis in which the pipe can spawn at.
    /// </summary>
    [SerializeField] private float maxY = 2f;
    // Start is called before the first frame update
    void Start()
    {
        // The first pipe appears after one full interval, not at start; because Invoke uses scaled
        // time, spawning waits while timeScale is zero. Changing spawnTime after Start has no
        // effect.
        InvokeRepeating("Spawn", this.spawnTime, this.spawnTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Spawn in a pipe in an interval of seconds in between the minY and max Y axis
    /// </summary>
    private void Spawn()
    {
        // Pipes spawn at the spawner's position and are not parented to it.
        GameObject pipe = Instantiate(this.pipePrefab, transform.position, Quaternion.identity);
        
        pipe.transform.position += new Vector3(
            0f,
            Random.Range(this.minY, this.maxY),
            0f
        );
    }
}
