using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, in a fresh save folder, and plays typed commands; a test fails when an exception
/// is logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// The real console is kept so Dispose can give it back.
    /// </summary>
    private readonly TextWriter _console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();
    /// <summary>
    /// Each test gets its own save folder, so tests never read another test's save.
    /// </summary>
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "cb-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        // The console is redirected before the start, so the log catches every line the game
        // writes.
        Console.SetOut(Log);
        StreetScene.CheatMode = true; // the debug keys pass turns and fill the wallets
        UnityHost.Reset();
        // The same seed on every start makes each restart replay the same random choices.
        UnityHost.Seed(1);
        Program.Start(Data);
    }

    protected static StreetManagerView Street => StreetManagerView.Instance;

    protected static PlayerStatsFile Stats => Street.GetPlayerStats();

    /// <summary>Quits as the player does and starts the game again on the same save folder.</summary>
    protected void Restart()
    {
        // The game quits before the reset, so it can save as it does when the player quits.
        UnityHost.Quit();
        UnityHost.Reset();
        UnityHost.Seed(1);
        Program.Start(Data);
    }

    /// <summary>A saved game whose tutorial is over, loaded as the game loads it.</summary>
    protected void SkipTutorial()
    {
        // The stats are saved and the game restarted, so the test goes through the real load path.
        Stats.TutorialCompleted = true;
        Street.SaveData("test");
        Restart();
    }

    protected void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Play(line);
        }
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        // The folder is deleted before the check, so a test with a logged exception still leaves
        // no folder behind.
        Directory.Delete(Data, true);
        Assert.DoesNotContain("Exception:", Log.ToString());
    }
}
