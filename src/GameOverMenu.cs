/*
 * Runs the end-of-round screen for a match that ends when the player reaches two wins or two
 * losses. StateWinOrLose reads the win and loss counts from PlayerManager and chooses the panel to
 * show. On a match win it pays coins, and on a match loss it shows the rewarded-video or social
 * buttons. It also sets flags on TournamentsManager that move the tournament to the next slot or
 * reset the current one. The Click methods then read the same counts to load the next round, or
 * reset them and return to selection. The rewarded-coin display comes afterwards, through
 * ShowRewardCoins.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverMenu : MonoBehaviour
{
    public GameObject goWin;
    public GameObject goLose;
    public GameObject goEnd;

    public Button buttonReward1;
    public Button buttonReward2;
    public Button buttonInstagram;
    public Button buttonFacebook;

    public Text textRewardCoins;
    public Text textRewardCoins2;

    /// <summary>
    /// Both coin labels start hidden, and only a match win or a reward shows them.
    /// </summary>
    private void Awake()
    {
        textRewardCoins.gameObject.SetActive(false);
        textRewardCoins2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Here value is true for a round won, and isClearWin decides the payout. The counts are read
    /// as already including this round.
    /// </summary>
    public void StateWinOrLose(bool value, bool isClearWin)
    {
        if (value == true)
        {
            goWin.SetActive(true);
            goLose.SetActive(false);
            goEnd.SetActive(false);

            // A round won before the second win shows only the win panel, with no coins, ad or
            // tournament step.
            if (PlayerManager.instance.GetCountPlayerWins() >= 2)
            {
                if (ModeManager.instance.GetModePlay() == ModePlay.Tournament)
                {
                    TournamentsManager.instance.SetNeedNextSlot(true);
                }

                // Invoke finds the method by its name as a string, so renaming TryShowFullscreenAd
                // breaks this silently.
                Invoke("TryShowFullscreenAd", 1.0f);

                // A match win pays 50 coins, or 100 when isClearWin is true.
                int count = 50;
                if (isClearWin == true)
                {
                    count = 100;
                }

                Debug.Log("ADDED COINS = " + count);

                PlayerManager.instance.IncCoins(count);

                textRewardCoins2.gameObject.SetActive(true);
                textRewardCoins2.text = "+" + count;
            }
        }
        else
        {
            if (PlayerManager.instance.GetCountPlayerLoses() >= 2)
            {
                goWin.SetActive(false);
                goLose.SetActive(false);
                goEnd.SetActive(true);

                // If no rewarded button should be offered, the social buttons appear instead.
                if (AdmobManager.instance.NeedShowRewardedButton() == false)
                {
                    buttonReward1.gameObject.SetActive(false);
                    buttonReward2.gameObject.SetActive(false);
                    buttonInstagram.gameObject.SetActive(true);
                    buttonFacebook.gameObject.SetActive(true);
                }
                else
                {
                    // The tournament and quick-game modes each get their own rewarded button.
                    if (ModeManager.instance.GetModePlay() == ModePlay.Tournament)
                    {
                        buttonReward1.gameObject.SetActive(true);
                        buttonReward2.gameObject.SetActive(false);
                        buttonInstagram.gameObject.SetActive(false);
                        buttonFacebook.gameObject.SetActive(false);
                    }
                    else
                    {
                        buttonReward1.gameObject.SetActive(false);
                        buttonReward2.gameObject.SetActive(true);
                        buttonInstagram.gameObject.SetActive(false);
                        buttonFacebook.gameObject.SetActive(false);
                    }
                }

                if (ModeManager.instance.GetModePlay() == ModePlay.Tournament)
                {
                    // Losing a tournament match marks the current slot for reset. RestartRound
                    // clears this mark again.
                    TournamentsManager.instance.SetNeedResetSlot(true);
                }

                Invoke("TryShowFullscreenAd", 1.0f);
            }
            else
            {
                goWin.SetActive(false);
                goLose.SetActive(true);
                goEnd.SetActive(false);
            }
        }

        AdmobManager.instance.ShowBanner();
    }

    public void ClickContinue()
    {
        // If neither side has two yet, the match goes on in a random scene and the counts stay as
        // they are.
        if (PlayerManager.instance.GetCountPlayerWins() < 2 &&
            PlayerManager.instance.GetCountPlayerLoses() < 2)
        {
            LoadingScreenManager.LoadScene(TournamentsManager.instance.GetRandomSceneForPlay());
        }
        else
        {
            // The counts are cleared before leaving, so the next match starts from zero.
            PlayerManager.instance.ResetWinsLoses();

            if (ModeManager.instance.GetModePlay() == ModePlay.QuickGame)
            {
                LoadingScreenManager.LoadScene("SelectCharacter");
            }
            else
            {
                LoadingScreenManager.LoadScene("SelectTournament");
            }
        }

        AdmobManager.instance.HideBanner();
    }

    public void ClickVideoReward()
    {
        LoadingScreenManager.LoadScene(TournamentsManager.instance.GetRandomSceneForPlay());
    }

    public void ClickMenu()
    {
        PlayerManager.instance.ResetWinsLoses();

        LoadingScreenManager.LoadScene("MainMenu");

        // The tournament reset runs after LoadScene is called, so it depends on the scene not
        // changing in the same frame.
        TournamentsManager.instance.ResetCurrentTournament();

        AdmobManager.instance.HideBanner();
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void ClickInstagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }

    public void ClickFacebook()
    {
        Application.OpenURL("http://www.facebook.com/examplestudio/");
    }

    /// <summary>
    /// Called after a rewarded retry. It cancels the reset mark set on the final loss, clears the
    /// counts and replays in a random scene.
    /// </summary>
    public void RestartRound()
    {
        TournamentsManager.instance.SetNeedResetSlot(false);

        PlayerManager.instance.ResetWinsLoses();

        LoadingScreenManager.LoadScene(TournamentsManager.instance.GetRandomSceneForPlay());

        AdmobManager.instance.HideBanner();
    }

    /// <summary>
    /// Shows the rewarded coin amount and swaps the rewarded buttons for the social ones, so the
    /// reward can't be claimed twice.
    /// </summary>
    public void ShowRewardCoins(int value)
    {
        textRewardCoins.gameObject.SetActive(true);
        textRewardCoins.text = "+" + value;

        HideRewardedButtons();
    }

    public void HideRewardedButtons()
    {
        buttonReward1.gameObject.SetActive(false);
        buttonReward2.gameObject.SetActive(false);
        buttonInstagram.gameObject.SetActive(true);
        buttonFacebook.gameObject.SetActive(true);
    }

    public void TryShowFullscreenAd()
    {
        AdmobManager.instance.TryShowFullscreenAd();
    }
}
