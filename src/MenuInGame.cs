/*
 * Switches the in-game HUD between the play, pause and game-over panels by activating objects and
 * firing "show" and "hide" animator triggers. Game over reports the result to PlayerManager before
 * passing the win flags to the panel. Pausing freezes scaled time and shows a banner, and resuming
 * undoes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuInGame : MonoBehaviour
{
    public Animator playMenu, gameOverMenu, pauseMenu;

    void Start()
    {
        playMenu.gameObject.SetActive(true);
        gameOverMenu.gameObject.SetActive(false);
        pauseMenu.gameObject.SetActive(false);
    }


    public void ShowGameOver(bool youWin, bool isClearWin)
    {
        if (youWin)
        {
            PlayerManager.instance.PlayerWin();
        }
        else
        {
            PlayerManager.instance.PlayerLose();
        }

        // The panel is activated first so that its trigger and StateWinOrLose act on a visible
        // object.
        gameOverMenu.gameObject.SetActive(true);
        playMenu.SetTrigger("hide");
        pauseMenu.SetTrigger("hide");
        gameOverMenu.SetTrigger("show");
        gameOverMenu.GetComponent<GameOverMenu>().StateWinOrLose(youWin, isClearWin);
    }

    public void ShowPause()
    {
        pauseMenu.gameObject.SetActive(true);
        playMenu.SetTrigger("hide");
        pauseMenu.SetTrigger("show");
        gameOverMenu.SetTrigger("hide"); 

        // Zero halts scaled time, and HidePause restores it to one.
        Time.timeScale = 0;
         

        AdmobManager.instance.ShowBanner();
    }

    public void HidePause()
    {
        playMenu.gameObject.SetActive(true);
        playMenu.SetTrigger("show");
        pauseMenu.SetTrigger("hide");
        gameOverMenu.SetTrigger("hide");
        Time.timeScale = 1;

        AdmobManager.instance.HideBanner();
    }
}
