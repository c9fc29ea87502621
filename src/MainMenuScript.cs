/*
 * Menu buttons. PlayGame resets every GlobalInfo field to its starting value, since static state
 * survives scene loads, and then loads "2_GameScene1"; QuitGame quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    public void PlayGame()
    {
        GlobalInfo.isAgro = false;
        GlobalInfo.canMove = true;
        GlobalInfo.playerKnowsTruth = false;
        GlobalInfo.atFinalScene = false;
        GlobalInfo.isBadEnding = true;
        GlobalInfo.health = 100;
        SceneManager.LoadScene("2_GameScene1");
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
