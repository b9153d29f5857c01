// Shared setup: each test starts the game as the console host does, on a data folder of its own.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Dir = Directory.CreateTempSubdirectory("game-test").FullName;
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Dir);
        Console.SetOut(Log);
        Start();
    }

    public void Dispose()
    {
        Engine.Reset();
        Console.SetOut(console);
        Directory.Delete(Dir, true);
    }

    /// <summary>A fresh start of the game on this test's data folder: MainMenu loaded and started.</summary>
    protected static void Start()
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Host.Start();
    }

    /// <summary>Host commands; a command the host cannot carry out fails the test.</summary>
    protected static string Run(params string[] lines)
    {
        StringBuilder all = new StringBuilder();
        foreach (string line in lines)
        {
            string output = Host.Run(line);
            Assert.False(new[] { "error", "no ", "unknown", "usage" }.Any(output.StartsWith), line + " -> " + output);
            all.AppendLine(output);
        }
        return all.ToString();
    }

    protected static BasePlayerController User => GamePlayManager.instance.userPlayer;
    protected static BasePlayerController Enemy => GamePlayManager.instance.enemyPlayer;
    protected static PlayerManager Player => PlayerManager.instance;
    protected static TournamentsManager Tournaments => TournamentsManager.instance;

    protected static float Health(bool user) => (user ? GamePlayManager.instance.playerUILeft : GamePlayManager.instance.playerUIRight).imageHealth.fillAmount;
    protected static float Rage => GamePlayManager.instance.playerUILeft.imageAngry.fillAmount;
    protected static string Clip(BasePlayerController fighter) => fighter.GetComponent<Animator>().lastClip;
    protected static GameObject Find(string name) => Engine.SceneObjects().First(g => g.name == name);
    protected static bool Shown(string name) => Engine.SceneObjects().Any(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// A quick game in the given level, cell p against cell e, played until both fighters have control.
    /// The bot stands still unless asked for.
    /// </summary>
    protected static void Fight(string level = "Level2", int p = 1, int e = 2, bool bot = false)
    {
        Tournaments.favoriteSceneForPlay = level;
        Run("call MainMenu ClickQuickGame", "call CharacterCell#" + p + " Click", "call CharacterCell#" + e + " Click", "wait 1.2");
        Enemy.enabled = bot;
        Run("wait 1");
    }

    /// <summary>New tournament with the first character, from the tournament screen into the fight of the given slot.</summary>
    protected static void TournamentFight(int slot = 0)
    {
        Tournaments.favoriteSceneForPlay = "Level2";
        Run("call MainMenu ClickNewTournament", "call CharacterCell#1 Click", "wait 1.2");
        Tournaments.SetCurrentSlotInTournament(slot);
        Run("call SelectTournament ClickPlay", "wait 0.2");
    }

    /// <summary>What a round's last blows do: unblockable spikes until the fighter's health is gone.</summary>
    protected static void Kill(BasePlayerController fighter)
    {
        for (int i = 0; i < 5; i++)
        {
            fighter.SetDamage(StateAnimatorAction.SkillSpikes, fighter.transform.position, 0, 0);
        }
        Run("wait 0.1");
    }

    /// <summary>The user walks right up to the enemy.</summary>
    protected static void WalkIn() => Run("key D", "wait 1", "keyup D");
}
