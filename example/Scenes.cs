// The host's part of the scenes: what the Unity editor would hold, built in code. Art and sounds
// are blank placeholders that carry only a name.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    public const int Title = 0, Intro = 1, Game = 2, End = 3, Lose = 4;

    public static void Build(int index)
    {
        switch (index)
        {
            case Title: BuildTitle(); break;
            case Intro:
                BuildStory(new[] { "A little fish lives in a little submarine.", "Far below, the Boba waits in the dark.", "The air will not last. Dive!" },
                           new[] { "Un pececito vive en un submarino.", "Muy abajo, el Boba espera en la oscuridad.", "El aire no durará. ¡Bucea!" },
                           new byte[] { 1, 2 }, 0);
                break;
            case Game: BuildGame(); break;
            case End:
                BuildStory(new[] { "The fish got the Boba!", "Thanks for playing." },
                           new[] { "¡El pez consiguió el Boba!", "Gracias por jugar." }, new byte[] { 1 }, 1);
                break;
            case Lose:
                BuildStory(new[] { "The sea was too deep this time.", "Try again!" },
                           new[] { "El mar fue muy profundo esta vez.", "¡Inténtalo otra vez!" }, new byte[] { 1 }, 1);
                break;
        }
    }

    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = null)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static Sprite[] Art(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();

    static AudioSource Sound(GameObject g, string clip)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    static SpriteRenderer Look(GameObject g, Sprite sprite)
    {
        var look = g.AddComponent<SpriteRenderer>();
        look.sprite = sprite;
        return look;
    }

    static CircleCollider2D Circle(GameObject g, float radius, bool trigger)
    {
        var circle = g.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }

    /// <summary>A prefab that plays its sound and goes after eighths/8 s.</summary>
    static GameObject Effect(string name, byte eighths = 4)
    {
        var g = Make(name);
        var fx = g.AddComponent<FX_timeleft>();
        fx.timeleft_in_eigths = eighths;
        fx.audio = Sound(g, name);
        return Engine.Prefab(g);
    }

    static Bubble MakeBubble(string name, float x, float y, string tag, float radius, bool bobbing = false)
    {
        var g = Make(name, x, y, tag: tag);
        var bubble = g.AddComponent<Bubble>();
        bubble.bop_up_n_down = bobbing;
        bubble.VFX_pop_bubble = Engine.Prefab(Make("Pop"));
        Look(g, new Sprite(name));
        if (radius > 0) Circle(g, radius, true);
        return bubble;
    }

    static void BuildTitle()
    {
        EventSystem.current = Make("EventSystem").AddComponent<EventSystem>();
        var menu = Make("Menu");
        var prefs = menu.AddComponent<Prefs_Stuff>();
        prefs.menuFirst = Make("Play", 0, 0, menu.transform);
        prefs.optionsExitTo = Make("Options", 0, -1, menu.transform);
        Make("Exit", 0, -2, menu.transform);

        prefs.optionsMenu = Make("Options panel");
        prefs.optionsFirst = Make("Back", 0, -3, prefs.optionsMenu.transform);
        prefs.config_master_vol = Make("Master volume", 0, 1, prefs.optionsMenu.transform).AddComponent<Slider>();
        prefs.config_music_vol = Make("Music volume", 0, 0, prefs.optionsMenu.transform).AddComponent<Slider>();
        prefs.chng_lang_texts = new[] { "English", "Español" };
        prefs.change_lang_text = Make("Language", 0, -1, prefs.optionsMenu.transform).AddComponent<Text>();
        prefs.change_lang_text.text = "English";
        prefs.change_hm_text = Make("Hard mode", 0, -2, prefs.optionsMenu.transform).AddComponent<Text>();
        prefs.change_hm_text.text = "Hard mode";
        prefs.optionsMenu.SetActive(false);

        prefs.SFX_sound = Sound(menu, "menu_select");
        prefs.music_player = Sound(Make("Music"), "title_theme");
        prefs.music_player.Play();
        prefs.lowest_time_text = Make("Best time", 3, 2).AddComponent<TextMesh>();
        prefs.lowest_timeHM_text = Make("Best hard time", 3, 1).AddComponent<TextMesh>();
    }

    static void BuildStory(string[] english, string[] spanish, byte[] changePanelAt, byte endId)
    {
        var g = Make("Story");
        var story = g.AddComponent<Show_Panels>();
        story.texts_EN = english;
        story.texts_ES = spanish;
        story.change_panel_at = changePanelAt;
        story.panels = Art("panel", changePanelAt.Length + 1);
        story.story_panel = Look(Make("Panel", 0, 1, g.transform), story.panels[0]);
        story.story_text = Make("Text", 0, -3, g.transform).AddComponent<TextMesh>();
        story.hold_bar = Make("Hold bar", 0, -4, g.transform).transform;
        story.hold_bar.localScale = new Vector3(0, 1, 1);
        story.SFX_text_sound = Sound(g, "text_blip");
        story.text_EndID = endId;
    }

    static void BuildGame()
    {
        var cam = Make("Main Camera", 2, 15);
        cam.transform.localPosition += Vector3.forward * -10;
        Make("Wave line", 0, 19.3f).AddComponent<WaveSep>();

        var subObject = Make("Sub", 2, 15);
        var sub = subObject.AddComponent<FishSub>();
        sub.player_cam_trans = cam.transform;
        sub.sub_rb = subObject.AddComponent<Rigidbody2D>();
        sub.sub_rb.gravityScale = 0.25f;
        sub.sub_collider = Circle(subObject, 0.5f, false);
        sub.IMG_sub_sprites = Art("sub", 3);
        sub.sub_sprite = Look(subObject, sub.IMG_sub_sprites[0]);
        sub.sub_engine = Sound(subObject, "engine");
        sub.sub_engine.Play();
        sub.IMG_fish_sprites = Art("fish", 5);
        sub.sub_fish_sprite = Look(Make("Pilot", 0, 0, subObject.transform), sub.IMG_fish_sprites[0]);
        sub.sub_back_trans = Look(Make("Back", 0, 0, subObject.transform), new Sprite("sub_back")).transform;
        sub.sub_tail_trans = Look(Make("Tail", 0, 0, subObject.transform), new Sprite("sub_tail")).transform;
        sub.sub_lightL_trans = Make("Light L", -0.3f, 0, subObject.transform).transform;
        sub.sub_lightR_trans = Make("Light R", 0.3f, 0, subObject.transform).transform;
        sub.sub_shield_trans = Make("Shield", 0, 0, subObject.transform).transform;
        sub.IMG_darkness_sprites = Art("darkness", 3);
        sub.sub_darkness_sprite = Look(Make("Darkness", 0, 0, cam.transform), sub.IMG_darkness_sprites[0]);
        sub.sub_darkness_sprite.color = Color.clear;
        sub.bg_tracks = Enumerable.Range(0, 6).Select(i => Sound(Make("Track " + i, 0, 0, cam.transform), "music_depth" + i)).ToArray();
        sub.bg_ambience = Sound(cam, "ambience");
        sub.UI_breath_bubbles = Enumerable.Range(0, 3).Select(i => Make("Breath " + i, -6 + i, 4, cam.transform).AddComponent<Image>()).ToArray();
        sub.UI_timer = Make("Timer", 5, 4, cam.transform).AddComponent<Text>();

        sub.SFX_sub_thud = Effect("SFX_thud");
        sub.SFX_sub_metal = Effect("SFX_metal");
        sub.SFX_sub_glass = Effect("SFX_glass", 8);
        sub.SFX_o2 = Effect("SFX_o2");
        sub.SFX_bubble_boost = Effect("SFX_boost");
        sub.SFX_drown = Effect("SFX_drown", 16);
        sub.VFX_hit_effect = Engine.Prefab(Make("VFX_hit"));
        sub.VFX_boom = Engine.Prefab(Make("VFX_boom"));
        sub.VFX_sub_parts = Engine.Prefab(Make("VFX_sub_parts"));
        sub.VFX_sub_1part = Engine.Prefab(Make("VFX_sub_part")).AddComponent<ParticleSystem>();
        var fishPart = Make("VFX_fish_part");
        fishPart.AddComponent<Rigidbody2D>().gravityScale = 0.1f;
        sub.VFX_fish_part = Engine.Prefab(fishPart);
        sub.VFX_tiny_bubble = Engine.Prefab(MakeBubble("VFX_tiny_bubble", 0, 0, "Untagged", 0).gameObject);

        Make("Rock", 7, 10, tag: "Earth").AddComponent<CircleCollider2D>().radius = 3;
        Circle(Make("Spikes", -1, 13, tag: "Owie"), 0.5f, true);
        MakeBubble("Bubble", 3.5f, 14, "Bubble", 0.4f, true);

        var vent = Make("Vent", 4, -5).AddComponent<Oxygen_Source>();
        vent.bubble_visual = sub.VFX_tiny_bubble;
        vent.bubble_common = Engine.Prefab(MakeBubble("Air bubble", 0, 0, "Bubble", 0.3f).gameObject);
        var rare = MakeBubble("Big air bubble", 0, 0, "Bubble", 0.5f);
        rare.bubble_value = 10;
        rare.push_away = true;
        vent.bubble_rare = Engine.Prefab(rare.gameObject);
        vent.SFX_bubble = Effect("SFX_vent");

        Swimmer<Fish_Base>("Fish", -3, 0, 4, "Fish");
        var biter = Swimmer<Fish_Atk>("Biter", -4, -15, 6, "Owie");
        biter.sub_trans = subObject.transform;
        var shark = Swimmer<Fish_Shark>("Shark", -8, -75, 12, "Owie");
        shark.sub_trans = subObject.transform;
        shark.fish_speed = 4;
        shark.attack_rate = 1.5f;
        shark.shark_frames = Art("shark", 2);
        shark.shark_eye_frames = Art("shark_eyes", 2);
        shark.shark_sprite = Look(shark.gameObject, shark.shark_frames[0]);
        shark.shark_eyes = Look(Make("Eyes", 0.5f, 0, shark.transform), shark.shark_eye_frames[0]);
        shark.SFX_shark_idle = Effect("SFX_shark_idle");
        shark.SFX_shark_atk = Effect("SFX_shark_atk");

        MakeBubble("Boba", 0, -98.5f, "Boba", 1, true);
    }

    static T Swimmer<T>(string name, float x, float y, byte braveness, string tag) where T : Fish_Base, new()
    {
        var g = Make(name, x, y, tag: tag);
        var fish = g.AddComponent<T>();
        fish.fish_house = Make(name + " home", x, y).transform;
        fish.fish_rb = g.AddComponent<Rigidbody2D>();
        fish.fish_rb.gravityScale = 0;
        fish.braveness_halves = braveness;
        fish.SFX_fish_sound = Effect("SFX_" + name);
        Circle(g, 0.4f, true);
        return fish;
    }
}
