/*
 * Loads the "Level1" scene on the first key press; gameStarted stops any later press from loading
 * it again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{
    private bool gameStarted = false;

    private void Update()
    {
        if (!gameStarted && Input.anyKeyDown)
        {
            StartGame();
        }
    }

    private void StartGame()
    {
        Debug.Log("Game started!");
        gameStarted = true;

        SceneManager.LoadScene("Level1");
    }
}
