using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title scene. Enter or the play button starts a game.
/// </summary>
public class Game0Controller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            GoToGame();
        }
    }

    public void OnPlayButtonClick()
    {
        GoToGame();
    }

    private void GoToGame()
    {
        // This scene name must match a scene in the build settings.
        SceneManager.LoadScene("Game1Play");
    }
}
