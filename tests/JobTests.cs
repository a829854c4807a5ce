// One test for each job of shared/JOBS.md, through the scenes that the example builds.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Each test reaches its scenes through Play.Launch or Play.Dive and then advances time with
/// Game.Run, so assertions read the state a stated number of seconds after the last input;
/// PlayerPrefs and the static settings on FishSub and Prefs_Stuff carry over from one launch to the
/// next, which the relaunch checks depend on.
/// </summary>
public class JobTests
{
    [Fact]
    public void Job01_TitleLoadsFirstStartSettingsAndShowsBestTimes()
    {
        Play.Launch();
        var menu = Play.Find<Prefs_Stuff>();
        Assert.Equal("Play", EventSystem.current.currentSelectedGameObject.name);
        // A first start gives full master and music volume, language 0, hard mode off and no intro
        // skipping, and with no stored record the best time reads all zeros.
        Assert.Equal((1f, 1f, 0, false, false), (AudioListener.volume, FishSub.Music_Volume, (int)Prefs_Stuff.prefs_language,
            FishSub.Hard_Mode, Show_Panels.Prefs_CanSkip_Diaglogue));
        Assert.Equal("00:00:00", menu.lowest_time_text.text);

        // Stored seconds show as minutes, seconds and hundredths with the hundredths cut, not
        // rounded: 75.456 is 1 minute 15.456 seconds, shown as 01:15:45, and 3.5 shows as
        // 00:03:50.
        PlayerPrefs.SetFloat("Lowest_Time", 75.456f);
        PlayerPrefs.SetFloat("Lowest_TimeHM", 3.5f);
        PlayerPrefs.Save();
        Play.Launch(firstStart: false);
        menu = Play.Find<Prefs_Stuff>();
        Assert.Equal(("01:15:45", "00:03:50"), (menu.lowest_time_text.text, menu.lowest_timeHM_text.text));
        // A change to the static music volume reaches the title's music player within one frame.
        FishSub.Music_Volume = 0.25f;
        Game.Run(Game.FrameTime);
        Assert.Equal(0.25f, menu.music_player.volume);
    }

    [Fact]
    public void Job02_OptionsChangeTheSettingsAndTheNextLaunchRestoresThem()
    {
        Play.Launch();
        var menu = Play.Find<Prefs_Stuff>();
        Game.Click("OpenOptions");
        Assert.True(menu.optionsMenu.activeSelf);
        Assert.Equal("English", menu.change_lang_text.text);
        // Each press flips the label between English and Español.
        Game.Click("Toggle_Language");
        Assert.Equal("Español", menu.change_lang_text.text);
        Game.Click("Toggle_Language");
        Assert.Equal("English", menu.change_lang_text.text);
        // A third press of each toggle leaves language on Español and hard mode on, so the
        // relaunch below expects language 1 and a red label.
        Game.Click("Toggle_Language");
        Game.Click("Toggle_HardMode");
        Assert.Equal(Color.red, menu.change_hm_text.color);
        Game.Click("Toggle_HardMode");
        Assert.Equal(Color.white, menu.change_hm_text.color);
        Game.Click("Toggle_HardMode");
        Game.Slide("master", 0.4f);
        Game.Slide("music", 0.6f);
        Game.Click("CloseOptions");
        Assert.False(menu.optionsMenu.activeSelf);
        // Closing the panel puts selection on the object named Options.
        Assert.Equal("Options", EventSystem.current.currentSelectedGameObject.name);

        // Relaunching without a first start restores language, hard mode, its red label and both
        // slider values, checked to four decimal places.
        Play.Launch(firstStart: false);
        menu = Play.Find<Prefs_Stuff>();
        Assert.Equal((1, true), (Prefs_Stuff.prefs_language, FishSub.Hard_Mode));
        Assert.Equal(Color.red, menu.change_hm_text.color);
        Assert.Equal(0.4f, menu.config_master_vol.value, 4);
        Assert.Equal(0.6f, FishSub.Music_Volume, 4);
    }

    [Fact]
    public void Job03_MenuJumpsAndTheIntroSkippingToggle()
    {
        Play.Launch();
        // Each click flips the stored Can_SkipIntro string between y and n.
        Game.Click("Toggle_CanSkipText");
        Assert.Equal("y", PlayerPrefs.GetString("Can_SkipIntro"));
        Game.Click("Toggle_CanSkipText");
        Assert.Equal("n", PlayerPrefs.GetString("Can_SkipIntro"));
        Game.Click("Scn_ToIntro");
        Assert.Equal(Scenes.Intro, Engine.SceneIndex);
        Play.Launch();
        // The Exit button is observed through Engine.QuitRequested.
        Game.Click("Scn_Exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job04_IntroTypesFadesBetweenPanelsAndEndsInTheGame()
    {
        Play.Launch();
        Game.Click("Scn_ToIntro");
        var story = Play.Find<Show_Panels>();
        // After 0.3 seconds only the five characters A lit are typed; after a submit and three
        // more seconds the whole first English line is shown.
        Game.Run(0.3f);
        Assert.Equal("A lit", story.story_text.text);
        Play.Press("submit");
        Game.Run(3);
        Assert.Equal(story.texts_EN[0], story.story_text.text);

        // With the line complete, submit sets panels_progress to 1 at once; the panel is black 0.8
        // seconds later and shows the next sprite at full white 2.1 seconds after the press.
        Play.Press("submit");
        Assert.Equal(1, story.panels_progress);
        Game.Run(0.8f);
        Assert.Equal(Color.black, story.story_panel.color);
        Game.Run(1.3f);
        Assert.Equal((story.panels[1], Color.white), (story.story_panel.sprite, story.story_panel.color));
        // A press right after the fade shows the second line in full on the same frame, and the
        // next press moves on to the third panel.
        Play.Press("submit");
        Assert.Equal(story.texts_EN[1], story.story_text.text);
        Play.Press("submit");
        Game.Run(2.1f);
        Assert.Equal(story.panels[2], story.story_panel.sprite);
        // After the last press the Intro scene is still loaded at 1.4 seconds and the Game scene
        // by 1.5 seconds.
        Play.Press("submit");
        Game.Run(1.4f);
        Assert.Equal(Scenes.Intro, Engine.SceneIndex);
        Game.Run(0.1f);
        Assert.Equal(Scenes.Game, Engine.SceneIndex);
    }

    [Fact]
    public void Job05_SubSteersBoostsAndTheCameraFollows()
    {
        var sub = Play.Dive();
        Game.Hold("right");
        Game.Run(1);
        // One second of holding right gives speed 0.5, with the back and tail parts shifted left
        // by 0.08 and 0.208.
        Assert.Equal(0.5f, sub.sub_rb.velocity.x, 2);
        Assert.Equal(-0.08f, sub.sub_back_trans.localPosition.x, 0.001f);
        Assert.Equal(-0.208f, sub.sub_tail_trans.localPosition.x, 0.001f);
        // After six seconds of holding, the camera sits at x 5, at the sub's height and at z -10,
        // and the engine pitch has reached 1.65.
        Game.Run(5);
        Vector3 cam = sub.player_cam_trans.position;
        Assert.Equal((5f, sub.transform.position.y, -10f), (cam.x, cam.y, cam.z));
        Assert.Equal(1.65f, sub.sub_engine.pitch, 3);

        float breath = sub.breath;
        // A boost stops horizontal motion, sets upward speed near 0.6, costs 0.4 breath, spawns
        // three tiny bubbles and one boost sound, and refreshes the timer text.
        Play.Press("submit");
        Assert.Equal(0, sub.sub_rb.velocity.x);
        Assert.Equal(0.6f, sub.sub_rb.velocity.y, 0.01f);
        Assert.Equal(breath - 0.4f, sub.breath, 2);
        Assert.Equal((3, 1), (Play.Count("VFX_tiny_bubble(Clone)"), Play.Count("SFX_boost(Clone)")));
        Assert.Equal(FishSub.GetPlayTime(), sub.UI_timer.text);
        // A second press straight after the first spawns no new boost sound, so the count stays at
        // one.
        Play.Press("submit");
        Assert.Equal(1, Play.Count("SFX_boost(Clone)"));
    }

    [Fact]
    public void Job06_BreathRunsOutAndTheSubDrowns()
    {
        var sub = Play.Dive();
        // Breath is 2.6 after ten seconds; the first bubble has alpha 0.784 and the third 0.784
        // times 1.6 over 2, about 0.627.
        Game.Run(10);
        Assert.Equal(2.6f, sub.breath, 2);
        Assert.Equal(0.784f, sub.UI_breath_bubbles[0].color.a, 3);
        Assert.Equal(0.784f * 1.6f / 2, sub.UI_breath_bubbles[2].color.a, 2);
        // At 88 seconds in all the sub is gone with one drown sound; five seconds later the Lose
        // scene is loaded and intro skipping has been turned on.
        Game.Run(78);
        Assert.False(sub.gameObject.activeSelf);
        Assert.Equal(1, Play.Count("SFX_drown(Clone)"));
        Game.Run(5);
        Assert.Equal(Scenes.Lose, Engine.SceneIndex);
        Assert.Equal("y", PlayerPrefs.GetString("Can_SkipIntro"));

        // Hard mode leaves 2.5 breath after the same ten seconds, 0.1 less than normal.
        sub = Play.Dive(hardMode: true);
        Game.Run(10);
        Assert.Equal(2.5f, sub.breath, 0.01f);
    }

    [Fact]
    public void Job07_DarknessAndMusicFollowTheDepth()
    {
        var sub = Play.Dive();
        Game.Run(0.5f);
        // Half a second in, track 1 plays and the darkness overlay is clear; within ten seconds
        // the sub reaches depth ID 1, where track 2 plays and scared is above 0.9.
        Assert.True(sub.bg_tracks[1].isPlaying);
        Assert.Equal(Color.clear, sub.sub_darkness_sprite.color);
        Assert.True(Play.Until(() => sub.bg_tracks[2].isPlaying, 10));
        Assert.Equal(1, sub.get_depth_ID);
        Assert.True(sub.scared > 0.9f);
        // Another 1.5 seconds darkens the overlay to red 0.38 and completes the cross-fade from
        // track 1 to track 2.
        Game.Run(1.5f);
        Assert.Equal(0.38f, sub.sub_darkness_sprite.color.r, 0.01f);
        Assert.Equal(1, sub.bg_tracks[2].volume, 0.01f);
        Assert.Equal(0, sub.bg_tracks[1].volume, 0.01f);
    }

    [Fact]
    public void Job08_HazardHurtsKnocksBackAndFinallyExplodes()
    {
        var sub = Play.Dive();
        Game.Hold("left");
        // Swimming left meets a hazard within five seconds; one hit takes resistance from 100 to
        // 88 and pushes the sub right at speed 0.75.
        Assert.True(Play.Until(() => sub.resistance < 100, 5));
        Assert.Equal(88, sub.resistance);
        Assert.Equal(0.75f, sub.sub_rb.velocity.magnitude, 0.01f);
        Assert.True(sub.sub_rb.velocity.x > 0 && sub.scared > 1.9f);
        // The metal sound is parented to the player camera.
        Assert.Equal(sub.player_cam_trans, GameObject.Find("SFX_metal(Clone)").transform.parent);
        Assert.Equal(1, Play.Count("VFX_hit(Clone)"));
        float speed = sub.sub_rb.velocity.x;
        // Holding right for half a second then adds 0.0625 to that rightward speed.
        Game.Hold("right");
        Game.Run(0.5f);
        Assert.Equal(speed + 0.0625f, sub.sub_rb.velocity.x, 2);

        // With resistance at 5 and 0.6 seconds passed, moving onto Spikes drops it to 0 and the
        // sub explodes on that frame; the Lose scene follows within five seconds.
        sub.resistance = 5;
        Game.Run(0.6f);
        Play.Place(sub, GameObject.Find("Spikes").transform.position);
        Game.Run(Game.FrameTime);
        Assert.False(sub.gameObject.activeSelf);
        Assert.Equal((0, 1), (sub.resistance, Play.Count("VFX_boom(Clone)")));
        Game.Run(5);
        Assert.Equal(Scenes.Lose, Engine.SceneIndex);
    }

    [Fact]
    public void Job09_BubbleGivesBreathAndTheRockThuds()
    {
        var sub = Play.Dive();
        // From breath 1, heading right reaches the Bubble within four seconds, which raises breath
        // to about 2, sets fish sprite 4 and plays one oxygen sound and one pop.
        sub.breath = 1;
        Game.Hold("right");
        Assert.True(Play.Until(() => GameObject.Find("Bubble") == null, 4));
        Assert.Equal(2, sub.breath, 0.1f);
        Assert.Equal(sub.IMG_fish_sprites[4], sub.sub_fish_sprite.sprite);
        Assert.Equal((1, 1), (Play.Count("SFX_o2(Clone)"), Play.Count("Pop(Clone)")));
        // Within six more seconds one thud plays, placed between the sub's x and 7.
        Assert.True(Play.Until(() => Play.Count("SFX_thud(Clone)") == 1, 6));
        Assert.InRange(GameObject.Find("SFX_thud(Clone)").transform.position.x, sub.transform.position.x, 7);
    }

    [Fact]
    public void Job10_BobaWinsRecordsTheTimeAndTheTitleShowsIt()
    {
        // Left for two seconds, right for two, then no input; the win is detected by the sub's
        // collider turning off within 15 seconds.
        var sub = Play.Dive();
        Game.Hold("left");
        Game.Run(2);
        Game.Hold("right");
        Game.Run(2);
        Game.Hold();
        Assert.True(Play.Until(() => !sub.sub_collider.enabled, 15));
        // Lowest_Time holds the level time of that frame, and every background track is silenced.
        float time = Time.timeSinceLevelLoad;
        Assert.Equal(time, PlayerPrefs.GetFloat("Lowest_Time"));
        Assert.All(sub.bg_tracks, track => Assert.Equal(0, track.volume));
        // The sub sinks at first, rises 1.5 seconds later, and the End scene is loaded 5.1 seconds
        // after the win.
        Assert.True(sub.sub_rb.velocity.y < 0);
        Game.Run(1.5f);
        Assert.True(sub.sub_rb.velocity.y > 0);
        Game.Run(3.6f);
        Assert.Equal(Scenes.End, Engine.SceneIndex);

        // A relaunch shows that stored time on the title.
        Play.Launch(firstStart: false);
        Assert.Equal(FishSub.GetPlayTime(time), Play.Find<Prefs_Stuff>().lowest_time_text.text);
    }

    [Fact]
    public void Job11_BubblesFloatAndPopWhileBobbingOnesStay()
    {
        Play.Dive();
        // A tiny bubble from the boost rises 0.3 units in one second and is gone 10.1 seconds
        // after the boost, leaving three pops that last under a second.
        Game.Run(3);
        Play.Press("submit");
        Transform bubble = GameObject.Find("VFX_tiny_bubble(Clone)").transform;
        float y = bubble.position.y;
        Game.Run(1);
        Assert.Equal(y + 0.3f, bubble.position.y, 2);
        Game.Run(9.1f);
        Assert.True(bubble == null);
        Assert.Equal(3, Play.Count("Pop(Clone)"));
        Game.Run(1);
        Assert.Equal(0, Play.Count("Pop(Clone)"));
        // The Bubble pickup is still present, and Boba sits at x 0 and y near -98.5 more than 14
        // seconds in.
        Assert.NotNull(GameObject.Find("Bubble"));
        Assert.Equal(0, GameObject.Find("Boba").transform.position.x);
        Assert.Equal(-98.5f, GameObject.Find("Boba").transform.position.y, 1);
    }

    [Fact]
    public void Job12_ShortEffectsShiftTheirPitchAndGo()
    {
        var sub = Play.Dive();
        Game.Run(3);
        Play.Press("submit");
        // One frame after the boost the spawned sound has a pitch within 0.95 to 1.05 and not
        // exactly 1, while the prefab's source stays at 1, so only the copy is changed.
        Game.Run(Game.FrameTime);
        var effect = GameObject.Find("SFX_boost(Clone)").GetComponent<FX_timeleft>();
        Assert.Same(effect.GetComponent<AudioSource>(), effect.audio);
        Assert.InRange(effect.audio.pitch, 0.95f, 1.05f);
        Assert.NotEqual(1f, effect.audio.pitch);
        Assert.Equal(1f, sub.SFX_bubble_boost.GetComponent<AudioSource>().pitch);
        // The copy is still there 0.45 seconds later and gone by 0.5.
        Game.Run(0.45f);
        Assert.NotNull(GameObject.Find("SFX_boost(Clone)"));
        Game.Run(0.05f);
        Assert.Null(GameObject.Find("SFX_boost(Clone)"));
    }

    [Fact]
    public void Job13_FishSwimsNearHomeFacingItsHeading()
    {
        Play.Dive();
        var fish = GameObject.Find("Fish").GetComponent<Fish_Base>();
        float farthest = 0;
        // Over 300 frames the fish's farthest distance from fish_house must lie between 2 and 2.5
        // units.
        for (int i = 0; i < 300; i++)
        {
            Game.Run(Game.FrameTime);
            farthest = Math.Max(farthest, Vector3.Distance(fish.transform.position, fish.fish_house.position));
        }
        Assert.InRange(farthest, 2, 2.5f);
        // The expected heading is rebuilt from the angles as (cos z, -sin z), with x negated
        // unless y is over 90; for z 30 and y 180 that is (0.866, -0.5).
        Vector3 angles = fish.transform.eulerAngles;
        double z = angles.z * Math.PI / 180;
        var facing = new Vector2((angles.y > 90 ? 1 : -1) * (float)Math.Cos(z), -(float)Math.Sin(z));
        // This Vector2 equality goes through the stub's == operator, which has a tolerance of
        // 1e-5.
        Assert.Equal(fish.fish_rb.velocity.normalized, facing);
        Assert.InRange(fish.transform.localScale.x, 0.9f, 1.1f);
    }

    [Fact]
    public void Job14_AttackFishChasesTheSubNearItsHomeAndLunges()
    {
        var sub = Play.Dive();
        var biter = GameObject.Find("Biter").GetComponent<Fish_Atk>();
        // One unit right of the biter's home and holding up, the sub is chased within 1.1 seconds;
        // a frame later the target is the sub's position and one bite sound plays.
        Play.Place(sub, biter.fish_house.position + Vector3.right);
        Game.Hold("up");
        Assert.True(Play.Until(() => biter.chasing_smh, 1.1f));
        Game.Run(Game.FrameTime);
        Assert.Equal(sub.transform.position, biter.Get_Target_Home());
        Assert.Equal(1, Play.Count("SFX_Biter(Clone)"));
        // That sound is gone within 1.2 seconds and a new one is playing 2.9 seconds after that.
        Game.Run(1.2f);
        Assert.Equal(0, Play.Count("SFX_Biter(Clone)"));
        Game.Run(2.9f);
        Assert.Equal(1, Play.Count("SFX_Biter(Clone)"));

        // Moving the sub to (10, 15) ends the chase within 1.1 seconds and the target returns to
        // fish_house.
        Play.Place(sub, new Vector3(10, 15, 0));
        Assert.True(Play.Until(() => !biter.chasing_smh, 1.1f));
        Assert.Equal(biter.fish_house.position, biter.Get_Target_Home());
    }

    [Fact]
    public void Job15_SharkChargesEverySixthLungeAndDrivesTheFinalChase()
    {
        var sub = Play.Dive();
        var shark = Play.Find<Fish_Shark>();
        // Six units right of the shark's home, a chase begins within 1.1 seconds and 0.55 seconds
        // later FINAL_CHASE is set, with depth ID 1 and track 3 playing.
        Play.Place(sub, shark.fish_house.position + Vector3.right * 6);
        Game.Hold("up");
        Assert.True(Play.Until(() => shark.chasing_smh, 1.1f));
        float chaseStart = Time.timeSinceLevelLoad;
        Game.Run(0.55f);
        Assert.True(FishSub.FINAL_CHASE);
        Assert.Equal((1, true), (sub.get_depth_ID, sub.bg_tracks[3].isPlaying));

        // The attack frame first shows 7.5 to 7.7 seconds after the chase began, with the attack
        // eyes, one attack sound and times_attacked truncating to 0.
        Assert.True(Play.Until(() => shark.shark_sprite.sprite == shark.shark_frames[1], 8.5f));
        Assert.InRange(Time.timeSinceLevelLoad - chaseStart, 7.5f, 7.7f);
        Assert.Equal(shark.shark_eye_frames[1], shark.shark_eyes.sprite);
        Assert.Equal((1, 0), (Play.Count("SFX_shark_atk(Clone)"), (int)shark.times_attacked));
        // One second later both idle frames are back with one idle sound.
        Game.Run(1);
        Assert.Equal((shark.shark_frames[0], shark.shark_eye_frames[0]), (shark.shark_sprite.sprite, shark.shark_eyes.sprite));
        Assert.Equal(1, Play.Count("SFX_shark_idle(Clone)"));

        // Moving away clears FINAL_CHASE within 1.3 seconds.
        Play.Place(sub, new Vector3(10, 15, 0));
        Game.Run(1.3f);
        Assert.False(FishSub.FINAL_CHASE);
    }

    [Fact]
    public void Job16_VentReleasesBubblesNearTheSubAndEveryFourthIsRare()
    {
        // bubble_rate is static, so the test saves it and restores it in finally to keep other
        // tests on the original rate.
        float rate = Oxygen_Source.bubble_rate;
        try
        {
            Oxygen_Source.bubble_rate = 1;
            var sub = Play.Dive();
            var vent = Play.Find<Oxygen_Source>();
            // With the sub far off, a second passes with no bubbles; four units right of the vent
            // the first air bubble appears within 0.6 seconds with one vent sound.
            Game.Run(1);
            Assert.Equal(0, Play.Count("Air bubble(Clone)"));
            Play.Place(sub, vent.transform.position + Vector3.right * 4);
            Game.Hold("up");
            Assert.True(Play.Until(() => Play.Count("Air bubble(Clone)") == 1, 0.6f));
            Assert.Equal(1, Play.Count("SFX_vent(Clone)"));
            Assert.Equal(new Vector3(1.33f, 1.1f, 1), vent.transform.localScale);
            Assert.NotEqual(0, vent.transform.eulerAngles.y);
            // Three regular bubbles follow within 2.3 seconds, and the fourth, seen 1.2 seconds
            // later, is a big one.
            Game.Run(2.3f);
            Assert.Equal((3, 0), (Play.Count("Air bubble(Clone)"), Play.Count("Big air bubble(Clone)")));
            Game.Run(1.2f);
            Assert.Equal((3, 1), (Play.Count("Air bubble(Clone)"), Play.Count("Big air bubble(Clone)")));
            Assert.True(Play.Count("VFX_tiny_bubble(Clone)") > 0);
        }
        finally { Oxygen_Source.bubble_rate = rate; }
    }

    [Fact]
    public void Job17_WaveLineScrollsAndWraps()
    {
        Play.Dive();
        var wave = Play.Find<WaveSep>();
        Game.Run(1);
        // After one second the line's x equals counter minus 0.5 and keeps falling, while counter
        // tracks level time minus width_wrap.
        Assert.Equal(wave.counter - 0.5f, wave.transform.position.x, 4);
        float before = wave.transform.position.x;
        Game.Run(0.2f);
        Assert.True(wave.transform.position.x < before);
        Assert.Equal(Time.timeSinceLevelLoad - wave.width_wrap, wave.counter, 0.001f);
    }
}
