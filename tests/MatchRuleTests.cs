// The rules around a match: round ends and rewards, the tournament data, the tournament screen and the game over buttons.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks the rules around a match through the managers and the objects shown: round rewards, one
/// enemy replacing another within a tournament slot, the tournament data and its save file, the
/// tournament screen and the game over buttons. Calling PlayerWin or PlayerLose before a Kill makes
/// the killed round the match's second. Calling Start after a change checks that the change was
/// saved.
/// </summary>
public class MatchRuleTests : GameTest
{
    [Theory]
    [InlineData(false, 100)]
    [InlineData(true, 50)]
    public void Second_won_round_pays_100_clean_or_50_hurt(bool hurt, int coins)
    {
        Fight();
        // A win already counted makes this kill the second won round, and a hit on the user
        // beforehand cuts the pay from 100 to 50.
        Player.PlayerWin();
        if (hurt)
        {
            User.SetDamage(StateAnimatorAction.StayHitHang, User.transform.position, 0, 0);
        }
        Kill(Enemy);
        Assert.Equal(coins, Player.data.coins);
        Assert.Equal("+" + coins, Find("RewardCoins2").GetComponent<Text>().text);
        Assert.True(Shown("WinLeft2"));
    }

    [Fact]
    public void Next_tournament_enemy_drops_in_instead_of_ending_the_round()
    {
        // Slot 1 lists Robot and then Monk. The beaten robot is destroyed, and Monk drops in from
        // above with no win counted until Monk falls too.
        TournamentFight(1);
        Assert.Equal("Robot", Enemy.name);
        BasePlayerController robot = Enemy;
        Kill(robot);
        robot.SetDamage(StateAnimatorAction.StayHitHang, robot.transform.position, 0, 0);
        Run("wait 1");
        Assert.False(robot);
        Assert.Equal("Monk", Enemy.name);
        Assert.True(Enemy.transform.position.y > 1f);
        Assert.False(Shown("GameOverMenu"));
        Assert.Equal(0, Player.GetCountPlayerWins());

        Kill(Enemy);
        Assert.Equal(1, Player.GetCountPlayerWins());
    }

    [Theory]
    [InlineData(0, 0, "Ninja")]
    [InlineData(0, 1, "")]
    [InlineData(1, 1, "Monk")]
    [InlineData(1, 2, "")]
    public void GetCurrentEnemy_past_the_slot_list_is_empty(int slot, int index, string enemy)
    {
        // Slot 0 holds one enemy and slot 1 holds two; an index past the list gives an empty name.
        Tournaments.SetCurrentSlotInTournament(slot);
        Assert.Equal(enemy, Tournaments.GetCurrentEnemy(index));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 1)]
    public void GoNextTournament_moves_on_and_holds_at_the_last(int from, int to)
    {
        // Index 0 moves to 1 and index 1 stays at 1. Either way the slot and the need-next flag
        // are cleared, which is checked after a restart.
        Tournaments.SetCurrentTournamentIndex(from);
        Tournaments.SetCurrentSlotInTournament(3);
        Tournaments.SetNeedNextSlot(true);
        Tournaments.GoNextTournament();
        Start();
        Assert.Equal(to, Tournaments.GetCurrentTournamentIndex());
        Assert.Equal(0, Tournaments.GetCurrentSlotInTournament());
        Assert.False(Tournaments.GetNeedNextSlot());
    }

    [Theory]
    [InlineData("{\"currentTournamentIndex\":1,\"currentSlotInTournament\":2}", 1, 2)]
    [InlineData("{\"currentTournamentIndex\":", 0, 0)]
    [InlineData("null", 0, 0)]
    public void Tournament_save_file_loads_or_a_broken_one_is_reset(string text, int index, int slot)
    {
        // Truncated JSON and a null document both reset to 0 and 0, and in every case the file is
        // written back with the loaded slot.
        string file = Path.Combine(Dir, "TournamentsData.gd");
        File.WriteAllText(file, text);
        Start();
        Assert.Equal(index, Tournaments.GetCurrentTournamentIndex());
        Assert.Equal(slot, Tournaments.GetCurrentSlotInTournament());
        Assert.Contains("\"currentSlotInTournament\":" + slot, File.ReadAllText(file));
    }

    [Fact]
    public void Tournament_screen_advances_after_a_win_then_pays_the_reward()
    {
        // With a win pending, the screen hides both buttons while it moves from slot 2 to slot 3
        // and then offers Collect. Collecting and opening pays 200 coins, opens Spikes and moves
        // on to tournament 1.
        Tournaments.SetCurrentSlotInTournament(2);
        Tournaments.SetNeedNextSlot(true);
        Run("call MainMenu ClickContinue");
        Assert.False(Shown("ButtonFight") || Shown("ButtonCollect"));
        Run("wait 1");
        Assert.Equal(3, Tournaments.GetCurrentSlotInTournament());
        Assert.True(Shown("ButtonCollect"));
        Assert.False(Shown("ButtonFight"));

        Run("call SelectTournament ClickCollect", "call SelectTournament ClickOpen");
        Assert.Equal(200, Player.data.coins);
        Assert.True(SkillsManager.instance.GetSkillData("Spikes").isOpen);
        Assert.Equal(1, Tournaments.GetCurrentTournamentIndex());
        Assert.Equal("200", Find("Coins").GetComponent<Text>().text);
        Assert.True(Shown("Skill") && Shown("TapToContinue"));
        Assert.False(Shown("ButtonOpen"));

        Run("call SelectTournament ClickBack");
        Assert.Equal("SelectCharacter", Engine.SceneName);
    }

    [Theory]
    [InlineData(false, true, "ClickContinue", "SelectCharacter", 1)]
    [InlineData(true, true, "ClickContinue", "SelectTournament", 1)]
    [InlineData(true, false, "ClickContinue", "SelectTournament", 1)]
    [InlineData(true, false, "ClickMenu", "MainMenu", 0)]
    [InlineData(false, false, "ClickMenu", "MainMenu", 1)]
    [InlineData(true, false, "RestartRound", "Level2", 1)]
    public void GameOver_buttons_after_a_match_in_each_mode(bool tournament, bool win, string button, string scene, int slot)
    {
        // A tournament win starts at slot 0 and a loss at slot 1; the quick game sets slot 1
        // first, and the rows expect it unchanged.
        if (tournament)
        {
            TournamentFight(win ? 0 : 1);
        }
        else
        {
            Tournaments.SetCurrentSlotInTournament(1);
            Fight();
        }
        if (win)
        {
            Player.PlayerWin();
            Kill(Enemy);
        }
        else
        {
            Player.PlayerLose();
            Kill(User);
        }
        // Only a tournament loss shows the first reward button and flags the slot for reset, while
        // a quick game loss shows the second button.
        Assert.Equal(!win && tournament, Shown("ButtonReward1"));
        Assert.Equal(!win && !tournament, Shown("ButtonReward2"));
        Assert.Equal(!win && tournament, Tournaments.GetNeedResetSlot());

        // Every button clears the match's wins and losses. After a tournament loss, Menu puts the
        // slot back to 0, and only RestartRound clears the reset flag.
        Run("call GameOverMenu " + button, "wait 1.1");
        Assert.Equal(scene, Engine.SceneName);
        Assert.Equal(slot, Tournaments.GetCurrentSlotInTournament());
        Assert.Equal(0, Player.GetCountPlayerWins() + Player.GetCountPlayerLoses());
        Assert.Equal(!win && tournament && button != "RestartRound", Tournaments.GetNeedResetSlot());
    }
}
