/*
 * Handles input on the end screen. Return or the play button reloads Game1Play, and Backspace,
 * Escape or the menu button loads Game0Title, each replacing the loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game2Controller : MonoBehaviour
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
        // This is not an else branch, so pressing both keys in one frame requests both loads.
        if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Escape))
        {
            GoToMenu();
        }
    }

    public void OnPlayButtonClick()
    {
        GoToGame();
    }

    public void OnMenuButtonClick()
    {
        GoToMenu();
    }

    private void GoToGame()
    {
        SceneManager.LoadScene("Game1Play");
    }
    private void GoToMenu()
    {
        SceneManager.LoadScene("Game0Title");
    }
}
