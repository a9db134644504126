using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts the users score and prevents game from playing while game is lost.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField] private TMP_Text scoreText;

    /// <summary>
    /// Score for users.
    /// </summary>
    [SerializeField] private int score = 0;

    /// <summary>
    /// Prefab for the GAME_Over GUI
    /// </summary>
    [SerializeField] private GameObject gameOverDisplay;
    
    /// <summary>
    /// Prefab for the INITIALIZE_Game GUI
    /// </summary>
    [SerializeField] private GameObject startGameDisplay;
    private Player player;
    // Start is called before the first frame update
    void Start()
    {
        this.player = FindObjectOfType<Player>();
        this.startGameDisplay.SetActive(true);
        // With timeScale at zero, deltaTime is zero, so movement, physics and Invoke timers all
        // stand still until StartGame sets it back to one.
        Time.timeScale = 0;   //Does not start time until start game is called!
        // Disabling the component stops Player.Update, so no input or gravity applies;
        // InvokeRepeating still runs on disabled components.
        this.player.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Starts the game by allowing time to run and able to access player control. Disables the display prefabs.
    /// </summary>
    public void StartGame()
    {
        //Starts the game again!
        Time.timeScale = 1; 
        this.player.enabled = true;
        this.gameOverDisplay.SetActive(false);
        this.startGameDisplay.SetActive(false);
    }

    /// <summary>
    /// Game Has Ended, prevent time running, disable player, and enable the game over GUI
    /// </summary>
    public void GameOver()
    {   
        Time.timeScale = 0;
        this.player.enabled = false;
        this.gameOverDisplay.SetActive(true);
    }

    /// <summary>
    /// Retart the game by reloading the scene.
    /// </summary>
    public void RestartGame()
    {
        // Reloading the first scene in build settings rebuilds every object, which resets score,
        // pipes and the player, but timeScale is static and stays zero until StartGame runs.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Count the score for the user and display it
    /// </summary>
    public void SetScore()
    {
        // Called once per ScoreCounter trigger entry, so each gap passed adds exactly one.
        this.score += 1;
        this.scoreText.text = this.score.ToString();
    }
}
