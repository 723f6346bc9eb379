/*
 * Menu button handlers: one loads the MainGame scene and the other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonScript : MonoBehaviour
{
    public void StartGame()
    {
        SceneManager.LoadScene("MainGame");
    }
    public void ExitGame()
    {
        Application.Quit();
    }
}
