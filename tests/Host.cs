/*
 * Gives every test class a shared harness. The constructor points PlayerPrefs at a temporary file,
 * clears it and captures console and error output, and Dispose restores the real writers. Tests
 * boot the program and drive it with typed commands through Run, which fails on any answer
 * mentioning no active object.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Boots the start with a preferences file of its own and drives it through typed commands.
public abstract class Host : IDisposable
{
    protected readonly StringWriter console = new StringWriter(), errors = new StringWriter();
    private readonly TextWriter realConsole = Console.Out, realErrors = Console.Error;

    protected Host()
    {
        // Each test instance starts with an empty preferences file, so no saved values carry over
        // between tests.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "ragdoll-tests", "PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
        Console.SetOut(console);
        Console.SetError(errors);
    }

    public void Dispose()
    {
        Console.SetOut(realConsole);
        Console.SetError(realErrors);
    }

    protected void Boot() => Program.Boot();

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            string output = Program.Command(command);
            Assert.False(output.Contains("no active object"), command + ": " + output);
        }
    }

    /// <summary>
    /// First throws when no listed object has the name, so a missing object fails at lookup.
    /// </summary>
    protected static GameObject Find(string name) => Engine.Objects().First(g => g.name == name);

    protected static T Find<T>(string name) => Find(name).GetComponent<T>();

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected void EnterRound()
    {
        Boot();
        Run("click Play", "wait 1.5");
    }

    // Enters a round and runs it until the countdown has ended.
    protected void StartRound()
    {
        EnterRound();
        // The loop has no step limit: it advances in 0.02 s steps until the state reaches InGame.
        while (GameController.instance.currentState != GameController.GameState.InGame)
        {
            Run("wait 0.02");
        }
    }
}
