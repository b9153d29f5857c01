// One test for each of the 14 jobs in DESIGN.md, played through the console host's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game through the host's text commands and checks each job by the managers' state, the
/// scene name, which named objects are shown and the captured console log. Each test begins on a
/// fresh start in its own data folder. Calling Start again mid-test restarts the game on that same
/// folder, so those calls are where saved progress is shown to survive. The tests expect cell 1 to
/// be Boxer and cell 2 to be Ninja.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Job01_progress_is_kept_across_restarts_and_a_broken_file_gives_defaults()
    {
        // Hook is opened directly and 150 coins are added so the clicks can equip Hook and pay one
        // random unlock at 100, which leaves the 50 checked after the restart.
        SkillsManager.instance.OpenSkill(SkillType.Hook);
        Player.IncCoins(150);
        Run("call MainMenu ClickQuickGame", "call CharacterCell#2 Click", "call ButtonRandomUnlock Click", "call ButtonSkill1 Click", "call SkillHook Click");
        Tournaments.SetCurrentSlotInTournament(2);
        // Restart on the same folder: every value asserted below, including the slot set just
        // before, must come back from the save files.
        Start();
        Assert.Equal("Ninja", Player.data.selectedCharacter1);
        Assert.Equal(50, Player.data.coins);
        Assert.Equal(1, CharactersManager.instance.GetCountLockedCharacters());
        Assert.True(SkillsManager.instance.GetSkillData("Hook").isOpen);
        Assert.Equal("Hook", SkillsManager.instance.skill1);
        Assert.Equal(2, Tournaments.GetCurrentSlotInTournament());

        // Two files get truncated JSON and the skills file goes missing, yet the start must go on
        // with defaults: Boxer, 0 coins, both characters locked again and Hook closed.
        File.WriteAllText(Path.Combine(Dir, "PlayerData.gd"), "{\"coins\":");
        File.WriteAllText(Path.Combine(Dir, "CharactersData.gd"), "[1,");
        File.Delete(Path.Combine(Dir, "SkillsData.gd"));
        Start();
        Assert.Equal("Boxer", Player.data.selectedCharacter1);
        Assert.Equal(0, Player.data.coins);
        Assert.Equal(2, CharactersManager.instance.GetCountLockedCharacters());
        Assert.False(SkillsManager.instance.GetSkillData("Hook").isOpen);
    }

    [Fact]
    public void Job02_main_menu_starts_a_new_tournament_or_offers_to_continue_one()
    {
        Run("call MainMenu ClickTournament");
        Assert.Equal("SelectCharacter", Engine.SceneName);
        Assert.Equal(ModePlay.Tournament, ModeManager.instance.GetModePlay());

        // A slot above 0 means a tournament is under way, so after the restart Tournament stays on
        // the menu and plays showButtons, and Continue resumes that slot.
        Tournaments.SetCurrentSlotInTournament(1);
        Start();
        Run("call MainMenu ClickTournament");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal("showButtons", Find("MainMenu").GetComponent<Animator>().lastClip);
        Run("call MainMenu ClickContinue");
        Assert.Equal("SelectTournament", Engine.SceneName);
        Assert.Equal(1, Tournaments.GetCurrentSlotInTournament());
    }

    [Fact]
    public void Job03_quick_game_picks_player_then_enemy_and_locked_cells_ignore_taps()
    {
        Tournaments.favoriteSceneForPlay = "Level1";
        Run("call MainMenu ClickQuickGame");
        string screen = Run("show");
        // Four cells, with the robot icon dimmed as locked; the newline proves the ninja icon has
        // no dim suffix.
        Assert.Equal(4, Engine.SceneObjects().Count(g => g.name == "CharacterCell"));
        Assert.Contains("image Icon robot dim", screen);
        Assert.Contains("image Icon ninja\n", screen);

        // The tap on cell 3 is dropped, the next tap picks the player and the one after picks the
        // enemy, and the 1.1 second wait lets the level load.
        Run("call CharacterCell#3 Click", "call CharacterCell#2 Click", "call CharacterCell#1 Click", "wait 1.1");
        Assert.Equal("Ninja", Player.data.selectedCharacter1);
        Assert.Equal("Boxer", Player.data.selectedCharacter2);
        Assert.Equal("Level1", Engine.SceneName);
        Assert.Equal("Ninja", User.name);
        Assert.Equal("Boxer", Enemy.name);
    }

    [Fact]
    public void Job04_random_unlock_opens_one_character_for_its_price()
    {
        // With 150 coins and a price of 100, the first unlock leaves 50 and one of the two locked
        // icons dimmed. The second tap can't be paid, so coins and the locked count stay the same.
        Player.IncCoins(150);
        Run("call MainMenu ClickQuickGame", "call ButtonRandomUnlock Click");
        Assert.Equal(50, Player.data.coins);
        Assert.Single(Run("show").Split('\n'), l => l.EndsWith(" dim") && l.StartsWith("image Icon"));

        Run("call ButtonRandomUnlock Click");
        Assert.Equal(50, Player.data.coins);
        Assert.Equal(1, CharactersManager.instance.GetCountLockedCharacters());
        Assert.Contains("text Text: UNLOCK RANDOM 50/100", Run("show"));
    }

    [Fact]
    public void Job05_skill_slots_take_unlocked_skills_and_ignore_locked_ones()
    {
        // Only Spikes is open and slot 2 is still locked, so the Skill2 tap opens no panel, and
        // picking the locked Hook leaves the panel open with slot 1 empty.
        SkillsManager.instance.OpenSkill(SkillType.Spikes);
        Run("call MainMenu ClickQuickGame", "call ButtonSkill2 Click");
        Assert.False(Shown("PanelSkills"));
        Run("call ButtonSkill1 Click", "call SkillHook Click");
        Assert.True(Shown("PanelSkills"));
        Assert.Equal(string.Empty, SkillsManager.instance.skill1);
        Run("call SkillSpikes Click");
        Assert.False(Shown("PanelSkills"));
        Assert.Equal("Spikes", SkillsManager.instance.skill1);

        // The restart makes the menu pick up the newly opened second slot.
        SkillsManager.instance.OpenSkillSlot2();
        Start();
        Run("call MainMenu ClickQuickGame", "call ButtonSkill2 Click", "call SkillSpikes Click");
        Assert.Equal("Spikes", SkillsManager.instance.skill2);
    }

    [Fact]
    public void Job06_tournament_screen_shows_the_slots_and_fights_the_slot_enemy()
    {
        // The screen for a new tournament shows the gift and Fight, and it hides Collect while no
        // reward is due; Play then fights the slot 0 enemy, Ninja.
        Run("call MainMenu ClickNewTournament", "call CharacterCell#1 Click", "wait 1.1");
        Assert.Equal("SelectTournament", Engine.SceneName);
        Assert.Equal("TOURNAMENT 1", Find("TournamentName").GetComponent<Text>().text);
        Assert.Equal(4, Engine.SceneObjects().Count(g => g.name == "TournamentCell"));
        string screen = Run("show");
        Assert.Contains("image Icon1 ninja", screen);
        Assert.Contains("image Icon2 robot", screen);
        Assert.True(Shown("GiftCell") && Shown("ButtonFight"));
        Assert.False(Shown("ButtonCollect"));

        Tournaments.favoriteSceneForPlay = "Level2";
        Run("call SelectTournament ClickPlay", "wait 0.1");
        Assert.Equal("Level2", Engine.SceneName);
        Assert.Equal("Ninja", Enemy.name);
    }

    [Theory]
    [InlineData("Level2", false, "key D|wait 0.3", "right")]
    [InlineData("Level2", false, "touch 250 150|wait 0.3", "right")]
    [InlineData("Level1", false, "touch 100 100|drag 300 100|wait 0.3", "right")]
    [InlineData("Level2", false, "key Space|key D|wait 0.3", "paused")]
    [InlineData("Level2", true, "key UpArrow|wait 0.2", "enemy up")]
    [InlineData("Level2", false, "key O|keyup O", "StayHitLeg1")]
    [InlineData("Level2", false, "key Alpha1|keyup Alpha1", "skillSpikes")]
    [InlineData("Level2", false, "call ButtonHang OnPointerDown|call ButtonHang OnPointerUp", "StayHitHang1")]
    public void Job07_keys_sticks_and_control_buttons_drive_the_fighters(string level, bool bot, string commands, string expect)
    {
        // Each case runs its commands in order once the fight has settled. "right" needs a move of
        // over half a unit. "paused" means Space froze time, so the held D moved nothing. Any
        // other value is the user's last animator clip.
        Fight(level, bot: bot);
        float x = User.transform.position.x;
        Run(commands.Split('|'));
        switch (expect)
        {
            case "right": Assert.True(User.transform.position.x > x + .5f); break;
            case "paused": Assert.Equal(0f, Time.timeScale); Assert.Equal(x, User.transform.position.x); break;
            case "enemy up": Assert.True(Enemy.transform.position.y > .5f); break;
            default: Assert.Equal(expect, Clip(User)); break;
        }
    }

    [Fact]
    public void Job08_a_landed_punch_costs_the_enemy_health_and_fills_rage()
    {
        Fight();
        // The user first walks into reach; the punch takes the enemy from 1 to 0.95 health and
        // fills rage to 0.1, compared to three decimals.
        WalkIn();
        Run("key I", "keyup I", "wait 0.3");
        Assert.Equal(.95f, Health(false), 3);
        Assert.Equal(.1f, Rage, 3);
        Assert.Equal("takeDamageStay", Clip(Enemy));
    }

    [Fact]
    public void Job09_zero_health_ends_the_round_and_counts_the_win()
    {
        Fight();
        // The first won round counts one win and shows one marker, with no second marker and no
        // coins.
        Kill(Enemy);
        Assert.Equal(0f, Health(false));
        Assert.Equal(1, Player.GetCountPlayerWins());
        Assert.True(Shown("Win") && Shown("WinLeft1"));
        Assert.False(Shown("WinLeft2") || Shown("RewardCoins2"));
        Assert.Equal(0, Player.data.coins);
    }

    [Fact]
    public void Job10_a_lost_match_offers_the_video_social_links_and_restart()
    {
        Fight();
        // Continue after the first loss starts another round, and losing that one ends the match
        // with End and the second reward button but without the social buttons.
        Kill(User);
        Assert.True(Shown("Lose"));
        Assert.Contains("fighter ", Run("call GameOverMenu ClickContinue", "show"));
        Kill(User);
        Assert.True(Shown("End") && Shown("ButtonReward2"));
        Assert.False(Shown("ButtonReward1") || Shown("ButtonInstagram"));

        Run("call GameOverMenu ClickInstagram", "call GameOverMenu ClickFacebook");
        Assert.Contains("Open URL: https://www.instagram.com/", Log.ToString());
        Assert.Contains("Open URL: http://www.facebook.com/", Log.ToString());
        // RestartRound clears the loss count and refills the user's health.
        Run("call GameOverMenu RestartRound", "wait 0.1");
        Assert.Equal(0, Player.GetCountPlayerLoses());
        Assert.Equal(1f, Health(true));
    }

    [Fact]
    public void Job11_pause_stops_the_fight_until_continue_and_menu_leaves_it()
    {
        Fight();
        // D stays held through the pause, so after Continue the user walks past the frozen x; Menu
        // must also put the time scale back to 1.
        Run("key D", "call MenuInGame ShowPause");
        float x = User.transform.position.x;
        Run("wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(x, User.transform.position.x);
        Assert.True(Shown("PauseMenu"));

        Run("call PauseMenu ClickContinue", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(User.transform.position.x > x);
        Assert.False(Shown("PauseMenu"));

        Run("call MenuInGame ShowPause", "call PauseMenu ClickMenu");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job12_ads_show_at_match_end_and_the_video_pays_coins()
    {
        // Two lost rounds end the match, and a second later both ad kinds are logged; the video
        // then pays 100 and swaps its button for Instagram.
        Fight();
        Kill(User);
        Run("call GameOverMenu ClickContinue", "wait 0.1");
        Kill(User);
        Run("wait 1");
        Assert.Contains("Ad: banner banner-test shown", Log.ToString());
        Assert.Contains("Ad: interstitial interstitial-test shown", Log.ToString());

        Run("call ButtonReward2 Click");
        Assert.Equal(100, Player.data.coins);
        Assert.Equal("+100", Find("RewardCoins").GetComponent<Text>().text);
        Assert.True(Shown("RewardCoins") && Shown("ButtonInstagram"));
        Assert.False(Shown("ButtonReward2"));
    }

    [Fact]
    public void Job13_sound_and_music_toggles_are_kept_and_the_music_follows()
    {
        // The toggles are saved, so they stay off after the restart, and turning music back on
        // restarts playback while sound stays off.
        Assert.Contains("sound on, music on (playing)", Run("show"));
        Run("call MainMenu ClickMusic", "call MainMenu ClickSound");
        Assert.Contains("sound off, music off (stopped)", Run("show"));
        Assert.True(Shown("MusicOff") && Shown("SoundOff"));
        Assert.False(Shown("MusicOn") || Shown("SoundOn"));

        Start();
        Assert.Contains("sound off, music off (stopped)", Run("show"));
        Run("call MainMenu ClickMusic");
        Assert.Contains("sound off, music on (playing)", Run("show"));
    }

    [Fact]
    public void Job14_level_start_spawns_the_game_and_keeps_only_the_game_camera()
    {
        // The fighters spawn at x = -3 and 3 on full health, with only the game camera active.
        Fight();
        Assert.False(Find("Main Camera").activeSelf);
        Assert.True(Find("GameCamera").activeInHierarchy);
        Assert.Single(Object.FindObjectsOfType<GamePlayManager>());
        Assert.Equal(-3f, User.transform.position.x);
        Assert.Equal(3f, Enemy.transform.position.x);
        Assert.Equal(1f, Health(true));
    }
}
