using UnityEngine;

/// <summary>
/// Destroys the pipe when the pipe moves outside the camera view left side.
/// </summary>
public class Pipe : MonoBehaviour
{
    /// <summary>
    /// Speed in which the pipe moves to the left side.
    /// </summary>
    public float speed = -2f;

    [SerializeField] private float cameraLeftSide;

    // Start is called before the first frame update
    void Start()
    {
        // Screen point (0,0) is the bottom-left corner, so x is the camera's left edge; the extra
        // 4 units let a pipe fully leave view before removal. Overwrites any inspector value.
        this.cameraLeftSide = Camera.main.ScreenToWorldPoint(Vector3.zero).x - 4f;
    }

    // Update is called once per frame
    void Update()
    {
        // Move the pipe to the left side overall speed
        transform.position += new Vector3(
            this.speed * Time.deltaTime,
            0f,
            0f
        );
        
        // If pipe position is outside the world camera view left side destroy the pipe game object
        if (transform.position.x <= this.cameraLeftSide)
        {
            // Pipes that never reach this x, such as when speed is zero or positive, are never
            // destroyed.
            Destroy(gameObject);
        }
    }
}
