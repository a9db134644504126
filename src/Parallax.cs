using UnityEngine;

/// <summary>
/// Creates a seamless background image that simulates the 2D background moving.
/// </summary>
public class Parallax : MonoBehaviour
{
    private MeshRenderer meshRenderer;
    
    /// <summary>
    /// Overall speed in which the background image should move as game is played.
    /// </summary>
    [SerializeField] private float velocityTexture;
    
    // Start is called before the first frame update
    void Start()
    {
        // The component must sit on an object with a MeshRenderer or Update throws.
        this.meshRenderer = GetComponent<MeshRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Move the background image horizontal
        this.meshRenderer.material.mainTextureOffset += new Vector2(this.velocityTexture * Time.deltaTime, 0); 
    }
}
