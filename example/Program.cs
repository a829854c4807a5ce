// The host's part: launches the game, plays it at 60 frames a second from an input script on
// standard input and prints one line of what the screen shows after each command.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Game
{
    public const float FrameTime = 1 / 60f;
    static readonly string[] sceneNames = { "title", "intro", "game", "end", "lose" };
    public static TextWriter Output = Console.Out;

    public static void Launch()
    {
        Engine.BuildScene = Scenes.Build;
        Engine.Launch();
        Frame();
        Show();
    }

    /// <summary>Plays seconds of game time with what is held now.</summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Engine.QuitRequested; i++) Frame();
    }

    /// <summary>One frame; a newly loaded scene gets its first frame at once and is shown.</summary>
    static void Frame()
    {
        if (!Engine.Step(FrameTime)) return;
        Engine.Step(FrameTime);
        Show();
    }

    /// <summary>Holds keys (left, right, up, down, submit, cancel) until the next Hold.</summary>
    public static void Hold(params string[] keys)
    {
        Input.Release();
        float Axis(string minus, string plus) => (keys.Contains(plus) ? 1 : 0) - (keys.Contains(minus) ? 1 : 0);
        Input.Hold("Horizontal", Axis("left", "right"));
        Input.Hold("Vertical", Axis("down", "up"));
        Input.Hold("Submit", keys.Contains("submit") ? 1 : 0);
        Input.Hold("Cancel", keys.Contains("cancel") ? 1 : 0);
        foreach (string key in keys.Except(new[] { "left", "right", "up", "down", "submit", "cancel" }))
            Output.WriteLine($"unknown key: {key}");
    }

    /// <summary>Holds keys for seconds, then lets them go for a frame.</summary>
    public static void HoldFor(float seconds, params string[] keys)
    {
        Hold(keys);
        Run(seconds);
        Hold();
        Run(FrameTime);
    }

    /// <summary>A menu button: calls Prefs_Stuff's public method of that name.</summary>
    public static void Click(string method)
    {
        var menu = UnityEngine.Object.FindObjectOfType<Prefs_Stuff>();
        MethodInfo m = typeof(Prefs_Stuff).GetMethod(method, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance, Type.EmptyTypes);
        if (menu == null || m == null) { Output.WriteLine($"no button {method} here"); return; }
        m.Invoke(m.IsStatic ? null : menu, null);
        Frame();
    }

    /// <summary>Moves the master or music slider and sets the volume it drives.</summary>
    public static void Slide(string slider, float value)
    {
        var menu = UnityEngine.Object.FindObjectOfType<Prefs_Stuff>();
        if (menu == null || (slider != "master" && slider != "music")) { Output.WriteLine($"no slider {slider} here"); return; }
        if (slider == "master") menu.config_master_vol.value = AudioListener.volume = value;
        else menu.config_music_vol.value = FishSub.Music_Volume = value;
        Frame();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float Seconds() => float.Parse(words[1], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait" when words.Length == 2: Hold(); Run(Seconds()); break;
            case "hold" when words.Length >= 2: HoldFor(Seconds(), words.Skip(2).ToArray()); break;
            case "click" when words.Length == 2: Click(words[1]); break;
            case "slide" when words.Length == 3: Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            default: Output.WriteLine($"unknown command: {line}"); return;
        }
        Show();
    }

    /// <summary>One line of what the screen shows.</summary>
    public static string Screen()
    {
        string scene = sceneNames[Engine.SceneIndex];
        if (Engine.QuitRequested) return "quit";
        switch (Engine.SceneIndex)
        {
            case Scenes.Title:
                var menu = UnityEngine.Object.FindObjectOfType<Prefs_Stuff>();
                return $"{scene} | selected {EventSystem.current?.currentSelectedGameObject?.name}"
                     + $" | options {(menu.optionsMenu.activeSelf ? "open" : "closed")} | language {menu.chng_lang_texts[Prefs_Stuff.prefs_language]}"
                     + $" | hard mode {(menu.change_hm_text.color.Equals(Color.red) ? "red" : "white")}"
                     + $" | volume {AudioListener.volume:F2} music {FishSub.Music_Volume:F2}"
                     + $" | best {menu.lowest_time_text.text} hard {menu.lowest_timeHM_text.text}";
            case Scenes.Game:
                FishSub sub = FishSub.main_sub == null ? null : FishSub.main_sub.GetComponent<FishSub>();
                if (sub == null) return scene;
                Vector3 p = sub.transform.position;
                return $"{scene} | time {sub.UI_timer.text} | sub ({p.x:F1}, {p.y:F1}) | breath {sub.breath:F2}"
                     + $" | resistance {sub.resistance} | depth {sub.get_depth_ID}" + (sub.gameObject.activeSelf ? "" : " | sub lost");
            default:
                var story = UnityEngine.Object.FindObjectOfType<Show_Panels>();
                return $"{scene} | panel {story.panels_current_frame} | {story.story_text.text}";
        }
    }

    static void Show() => Output.WriteLine(Screen());

    public static void Main()
    {
        Launch();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Command(line);
    }
}
