// Launches the game for a test as the example does, with a preferences file of the tests' own.
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "fish-sub-test-prefs.txt");

    static Play() => Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);

    /// <summary>A launch: from a first start, or with what earlier runs saved.</summary>
    public static void Launch(bool firstStart = true)
    {
        if (firstStart) File.Delete(prefsFile);
        Game.Output = TextWriter.Null;
        Game.Launch();
    }

    /// <summary>Launches and goes straight into the game scene.</summary>
    public static FishSub Dive(bool hardMode = false, bool firstStart = true)
    {
        Launch(firstStart);
        if (hardMode) Prefs_Stuff.Toggle_HardMode();
        Prefs_Stuff.Scn_ToGame();
        Game.Run(Game.FrameTime);
        return FishSub.main_sub.GetComponent<FishSub>();
    }

    /// <summary>Holds the keys for one frame and lets go for one.</summary>
    public static void Press(params string[] keys) => Game.HoldFor(Game.FrameTime, keys);

    /// <summary>Plays frame by frame until done() holds, at most seconds; returns done().</summary>
    public static bool Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Game.FrameTime) Game.Run(Game.FrameTime);
        return done();
    }

    /// <summary>Puts the sub at a place, at rest.</summary>
    public static void Place(FishSub sub, Vector3 position)
    {
        sub.transform.position = position;
        sub.sub_rb.velocity = Vector2.zero;
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    public static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);
}
