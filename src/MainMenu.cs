/*
 * Drives the main menu: choosing a mode, starting or continuing a tournament, the sound and music
 * toggles, and debug buttons for ads and for resetting progress. Every mode choice is written to
 * ModeManager before the scene loads. The screens that follow read it from there. The panels for
 * the tournament buttons and the settings are shown and hidden by Animator triggers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private Animator animator;

    /// <summary>
    /// Holds the state of the settings panel that was last requested, so each click sends the
    /// opposite trigger to the last one.
    /// </summary>
    private bool isShowSettings = false;

    public GameObject goSoundOn;
    public GameObject goSoundOff;

    public GameObject goMusicOn;
    public GameObject goMusicOff;

    void Start()
    {
        animator = GetComponent<Animator>();

        RefreshSettingsButtons();
    }

    /// <summary>
    /// Continuing goes straight to tournament selection and keeps the current tournament.
    /// </summary>
    public void ClickContinue()
    {
        ModeManager.instance.SetModePlay(ModePlay.Tournament);

        GoSceneSelectTournament();
    }

    public void ClickTournament()
    {
        // If a tournament can be continued, the continue and new buttons are shown. Otherwise a
        // new tournament starts at once.
        if (TournamentsManager.instance.IsNeedContinueTournament() == true)
        {
            animator.SetTrigger("showButtons");
        }
        else
        {
            ClickNewTournament();
        }
    }

    public void ClickQuickGame()
    {
        ModeManager.instance.SetModePlay(ModePlay.QuickGame);

        GoSceneSelectCharacter();
    }


    public void ClickNewTournament()
    {
        ModeManager.instance.SetModePlay(ModePlay.Tournament);

        // The tournament in progress is cleared before character selection, so the new tournament
        // starts fresh.
        TournamentsManager.instance.ResetCurrentTournament();

        GoSceneSelectCharacter();
    }

    void GoSceneSelectCharacter()
    {
        LoadingScreenManager.LoadScene("SelectCharacter");
    }

    void GoSceneSelectTournament()
    {
        LoadingScreenManager.LoadScene("SelectTournament");
    }

    public void ClickSettings()
    {
        isShowSettings = !isShowSettings;

        if (isShowSettings == true)
        {
            animator.SetTrigger("showSettings");
        }
        else
        {
            animator.SetTrigger("hideSettings");
        }
    }

    public void ClickSound()
    {
        // Each toggle is followed by a refresh, so the on and off icons show the new state in
        // SoundManager.
        SoundManager.instance.ChangeSoundState();
        RefreshSettingsButtons();
    }

    public void ClickMusic()
    {
        SoundManager.instance.ChangeMusicState();
        RefreshSettingsButtons();
    }

    /// <summary>
    /// Each pair shows exactly one of its two objects, picked by the current SoundManager flag.
    /// </summary>
    void RefreshSettingsButtons()
    {
        goSoundOn.SetActive(SoundManager.instance.isSound);
        goSoundOff.SetActive(!SoundManager.instance.isSound);

        goMusicOn.SetActive(SoundManager.instance.isMusic);
        goMusicOff.SetActive(!SoundManager.instance.isMusic);
    }

    /// <summary>
    /// Clears progress for both tournaments and skills.
    /// </summary>
    public void ClickResetTournaments()
    {
        TournamentsManager.instance.Reset();

        SkillsManager.instance.Reset();
    }

    public void ClickDebugBannerShow()
    {
        AdmobManager.instance.ShowBanner();
    }

    public void ClickDebugBannerHide()
    {
        AdmobManager.instance.HideBanner();
    }

    public void ClickDebugInterstitial()
    {
        AdmobManager.instance.ShowInterstitial();
    }

    public void ClickDebugReward()
    {
        AdmobManager.instance.ShowVideoRewarded();
    }
}
