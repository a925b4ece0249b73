/*
 * Runs one round between two players: it records which object is each side, counts deaths and
 * checks every frame for a win by comparing the players' MatchBehaviour. A win or a loss sets
 * hasFinished and loads an end scene additively, after which Update does nothing. SetPlayer must
 * be called for both sides before the first Update, because CheckIfWon reads both players.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game1Controller : MonoBehaviour
{
    private bool hasLost = false;
    private bool hasFinished = false;
    private bool leftPlayerDead = false;
    private bool rightPlayerDead = false;

    private float lostAt = 0;

    public GameObject leftPlayer;
    public GameObject rightPlayer;
    public AudioClip[] startSounds;
    public AudioClip winSound;

    private AudioSource audioSource;

    public void SetPlayer(GameObject player, string leftOrRight)
    {
        // Any string other than "left" assigns the right player.
        if (leftOrRight == "left")
        {
            leftPlayer = player;
        }
        else
        {
            rightPlayer = player;
        }
    }

    public void KillPlayer(GameObject player)
    {
        if (hasLost)
        {
            return;
        }

        if (player == leftPlayer)
        {
            leftPlayerDead = true;
        }
        else if (player == rightPlayer)
        {
            rightPlayerDead = true;
        }
        // The round is lost only once both players have died; a single death changes nothing else.
        if (leftPlayerDead && rightPlayerDead)
        {
            hasLost = true;
            lostAt = Time.time;
        }
    }

    public void CheckIfWon()
    {
        MatchBehaviour left = leftPlayer.GetComponent<MatchBehaviour>();
        MatchBehaviour right = rightPlayer.GetComponent<MatchBehaviour>();
        if (left.Matches(right))
        {
            left.ExecuteWinSequence();
            right.HideAndGoAway();
            GoToWin();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(startSounds[Random.Range(0, startSounds.Length)], 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (hasFinished)
        {
            return;
        }

        // Checking for a win first means that a win in the same frame sets hasFinished, which
        // blocks the game-over branch below.
        CheckIfWon();

        // Game over waits 0.75 s after the loss: a loss at 10.0 s fires on the first frame after
        // 10.75 s.
        if (hasLost && !hasFinished && lostAt < Time.time - 0.75f)
        {
            GoToGameOver();
        }

        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
        {
            GoToMenu();
        }
    }

    private void GoToGameOver()
    {
        hasFinished = true;
        SceneManager.LoadScene("Game2End", LoadSceneMode.Additive);
    }

    private void GoToWin()
    {
        audioSource.PlayOneShot(winSound, 1);
        hasFinished = true;
        SceneManager.LoadScene("Game3Win", LoadSceneMode.Additive);
    }

    private void GoToMenu()
    {
        SceneManager.LoadScene("Game0Title");
    }
}
