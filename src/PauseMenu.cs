/*
 * Handles the buttons on the pause menu: leaving to the main menu, or resuming through the
 * MenuInGame in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    void Start()
    {

    }

    public void ClickMenu()
    {
        LoadingScreenManager.LoadScene("MainMenu");

        // Sets the time scale back to 1, so the loaded scene does not run at the scale the pause
        // left behind.
        Time.timeScale = 1.0f;

        AdmobManager.instance.HideBanner();
    }

    public void ClickContinue()
    {
        // Resume is passed to the first MenuInGame found. If there is none, nothing happens.
        MenuInGame mig = FindObjectOfType <MenuInGame>();
        if (mig)
        {
            mig.HidePause();
        }
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
