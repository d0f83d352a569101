/*
 * Base for the test classes: the constructor resets Engine, points persistentDataPath at a new
 * temporary folder, seeds Random with 7, registers the scenes and sends Console output into a
 * buffer, and Dispose undoes the folder and the console. Parallel runs are off because Engine,
 * Console and Application are shared static state. Save reads the component on the
 * GameManager-tagged object, and Count searches the captured lines for platform effects such as
 * ads or purchases.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the engine stand-in afresh, with the example's scenes, a fresh save folder and the
// printed lines captured.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "castle-test-" + Guid.NewGuid());
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static SaveData Save => GameObject.FindGameObjectWithTag("GameManager").GetComponent<SaveData>();
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    // Runs frames, the host's physics and animation events with them.
    protected static void Play(float seconds, float frameLength = 0.02f) => Battle.Run(seconds, frameLength);

    protected static void RunUntil(Func<bool> done, float limit = 60)
    {
        // The condition is checked before each 0.02-second step, so a condition that already holds
        // costs no time.
        for (float t = 0; !done(); t += 0.02f)
        {
            Assert.True(t < limit, "timed out");
            Play(0.02f);
        }
    }

    /// <summary>
    /// Counts captured lines that contain the text, not total occurrences.
    /// </summary>
    protected int Count(string text) => output.ToString().Split('\n').Count(line => line.Contains(text));
}
