using UnityEngine;

/// <summary>
/// Controls the player through user input key control.
/// To make the jump smoother some physics is used to continuously push the player down while allowing user to
/// push jump back up.
/// </summary>
public class Player : MonoBehaviour
{
    [SerializeField] private Vector3 axis;
    [SerializeField] private float gravity = -9f;
    [SerializeField] private float force = 5f;
    private SpriteRenderer sprRenderer;
    [SerializeField] private Sprite[] spr;
    [SerializeField] private int sprIndex = 0;
    [SerializeField] private float animationTime = 0.15f;
    private GameManager gameManager;
    private float tilt = 0f;
    
    // Start is called before the first frame update
    void Start()
    {
        this.gameManager = FindObjectOfType<GameManager>();
        this.sprRenderer = GetComponent<SpriteRenderer>();
        InvokeRepeating("AnimationSprites", this.animationTime, this.animationTime);
    }

    // Update is called once per frame
    void Update()
    {
        this.axis.y += this.gravity * Time.deltaTime;
        transform.position += this.axis * Time.deltaTime;

        // Tilt drops 0.5 degrees per frame, not per second, so the nose-down rate depends on frame
        // rate; it stops near -45.5.
        if (this.tilt >= -45f)
        {
            this.tilt -= 0.5f;
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse0))
        {
            // A flap replaces the whole velocity, cancelling any fall instead of adding to it.
            this.axis = Vector2.up * this.force;
            this.tilt = 0;
        }

        transform.rotation = Quaternion.Euler(0f, 0f, this.tilt);
    }

    /// <summary>
    /// Animates the players sprite index
    /// </summary>
    private void AnimationSprites()
    {
        // Increment first, so the first sprite shown after start is index 1; an empty array throws
        // at the indexing below.
        this.sprIndex++;

        if (this.sprIndex >= this.spr.Length)
        {
            this.sprIndex = 0;
        }
        
        this.sprRenderer.sprite = this.spr[this.sprIndex];
    }

    /// <summary>
    /// Ends the game on hitting an enemy and counts the score on passing a score counter.
    /// </summary>
    /// <param name="coll">The collider that was entered.</param>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Checks are not exclusive, so a collider tagged for both would end the game and score.
        if (coll.CompareTag("Enemy"))
        {
            this.gameManager.GameOver();
        }

        if (coll.CompareTag("ScoreCounter"))
        {
            this.gameManager.SetScore();
        }
    }
}
