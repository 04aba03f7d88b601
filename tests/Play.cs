using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's scenes and commands, reading what a player sees.
public abstract class Play : IDisposable
{
    readonly StringWriter seen = new StringWriter();

    protected Play()
    {
        // These are static, so they outlive a test; each test resets them to a fresh launch, which
        // is also why tests must not run in parallel.
        GameManager.m_currentRoom = 0;
        GameManager.m_caracteristics = null;
        GameManager.m_gameStarted = false;
        GameManager.m_currentRoomManager = null;
        Engine.Out = seen;
        // At 0.02 s a frame, "wait 1" runs 50 frames.
        Engine.FrameTime = 0.02f;
        Game.Start();
        Do("axis Horizontal 0", "axis Vertical 0");
    }

    public void Dispose()
    {
        // Output is restored before the check, so a failing assert still leaves Engine writing to
        // the console.
        Engine.Out = Console.Out;
        Assert.DoesNotContain("exception", Log);
    }

    protected string Log => seen.ToString();
    /// <summary>
    /// Counts whole lines only; \r? lets CRLF endings match.
    /// </summary>
    protected int Seen(string line) => Regex.Matches(Log, "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;
    protected void Do(params string[] commands) { foreach (var c in commands) Game.Command(c); }

    protected static Dave Dave => UnityEngine.Object.FindObjectOfType<Dave>();
    protected static Ennemy[] Enemies => UnityEngine.Object.FindObjectsOfType<Ennemy>().Where(e => e.Activated).ToArray();
    protected static float LifeBar => Game.LifeBar.transform.localScale.x;

    // From the main menu into the fight with that power and build.
    protected void Begin(int power, int build) => Do("click MainMenu.startGame", "wait 0.1",
        $"click CaracteristicsChoices.ChoosePower {power}", $"click CaracteristicsChoices.chooseConfig {build}",
        "click CaracteristicsChoices.validCaracs");

    // Walks into room 0 and waits for its first minion to come at Dave.
    protected void EnterRoom0() => Do("axis Vertical 1", "wait 1", "axis Vertical 0", "wait 1.5");

    // Presses Fire1 every half second: a hit taken in the same frame cancels an attack.
    protected void Attack(int times)
    {
        for (int i = 0; i < times; i++) Do("press Fire1", "wait 0.5");
    }
}
