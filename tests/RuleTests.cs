// The rules that the jobs rest on, grouped, where a fault would hide.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the real game through Play and checks, one test at a time, the rules of depth, breath,
/// damage, bubbles, best times and the story screens. Each test starts with Dive or Launch, sets
/// fields or places the sub directly, runs frames, then reads state back from the sub, PlayerPrefs
/// or the scene index.
/// </summary>
public class RuleTests
{
    [Fact]
    public void DepthLevelsStartJustAboveTheirLineAndTheSurfaceRefillsBreath()
    {
        var sub = Play.Dive();
        // Each pair of heights straddles a boundary by 0.01: 19.31/19.29 switches the ID from -1
        // to 0, and -28.69/-28.71 switches it from 0 to 1.
        foreach (var (y, depth) in new[] { (19.31f, -1), (19.29f, 0), (-28.69f, 0), (-28.71f, 1) })
        {
            sub.transform.position = new Vector3(2, y, 0);
            Assert.Equal(depth, sub.get_depth_ID);
        }
        Play.Place(sub, new Vector3(2, 21, 0));
        sub.breath = 1;
        // The sub sits above the surface for 0.55 seconds, so breath is expected to climb from 1
        // by roughly a half.
        Game.Run(0.55f);
        Assert.InRange(sub.breath, 1.35f, 1.65f);
        Assert.InRange(sub.sub_boost_counter, 0.2f, 0.5f);
        // Expected gravity scale is 0.25 + 0.5/9.75, about 0.3013, within 0.001.
        Assert.Equal(0.25f + 0.5f / 9.75f, sub.sub_rb.gravityScale, 0.001f);
    }

    [Fact]
    public void DamageGoesToTheShieldFirstAndTheHullAndLightsShowIt()
    {
        var sub = Play.Dive();
        sub.shield_resist = 10;
        sub.Sub_TakeDamage(12, false);
        // A shield of 10 takes 10 of the 12 damage, and the remaining 2 leave the hull at 98.
        Assert.Equal((0, 98), ((int)sub.shield_resist, (int)sub.resistance));
        sub.resistance = 78;
        sub.Sub_TakeDamage(12, true);
        // A hit from 78 to 66 is expected to switch to the first damaged sprite and turn on the
        // right light.
        Assert.Equal((66, sub.IMG_sub_sprites[0]), (sub.resistance, sub.sub_sprite.sprite));
        Assert.True(sub.sub_lightR_trans.gameObject.activeSelf);
        sub.Sub_TakeDamage(12, true);
        Assert.Equal(sub.IMG_sub_sprites[1], sub.sub_sprite.sprite);
        Assert.Equal((true, false), (sub.sub_lightL_trans.gameObject.activeSelf, sub.sub_lightR_trans.gameObject.activeSelf));
        sub.resistance = 45;
        sub.Sub_TakeDamage(12, false);
        Assert.Equal((33, sub.IMG_sub_sprites[1]), (sub.resistance, sub.sub_sprite.sprite));
        Assert.True(sub.sub_lightL_trans.gameObject.activeSelf);
        sub.Sub_TakeDamage(12, false);
        Assert.Equal(sub.IMG_sub_sprites[2], sub.sub_sprite.sprite);
        Assert.False(sub.sub_lightL_trans.gameObject.activeSelf);
        Assert.Equal(2, Play.Count("SFX_glass(Clone)"));

        sub = Play.Dive(hardMode: true);
        sub.Sub_TakeDamage(12, false);
        // In hard mode the same 12-point hit leaves the hull at 80.
        Assert.Equal(80, sub.resistance);
    }

    [Fact]
    public void BreathIsCappedByAMaxThatShrinksWithDamage()
    {
        var sub = Play.Dive();
        sub.Fish_BreatheBubble(5);
        Assert.Equal(3, sub.breath, 0.001f);
        sub.resistance = 50;
        sub.breath = 1;
        sub.Fish_BreatheBubble(5);
        // At resistance 50 the cap on breath is 1.5, half of the 3 reached at full hull.
        Assert.Equal(1.5f, sub.breath, 0.001f);
    }

    [Fact]
    public void FishAreBumpedAndPushingBubblesPushTheSub()
    {
        var sub = Play.Dive();
        Transform fish = GameObject.Find("Fish").transform;
        Play.Place(sub, fish.position + Vector3.right * 0.5f);
        Game.Run(Game.FrameTime);
        Assert.Equal(fish, GameObject.Find("SFX_Fish(Clone)").transform.parent);

        Play.Place(sub, new Vector3(2, 10, 0));
        sub.breath = 0.5f;
        float scared = sub.scared;
        // The rare bubble spawns 0.9 to the right of the sub, and one frame later breath goes from
        // 0.5 to 2.5 and the sub moves left at 0.5.
        Object.Instantiate(Play.Find<Oxygen_Source>().bubble_rare, new Vector3(2.9f, 10, 0), new Quaternion(0, 0, 0, 0));
        Game.Run(Game.FrameTime);
        Assert.Equal(2.5f, sub.breath, 0.01f);
        Assert.Equal(-0.5f, sub.sub_rb.velocity.x, 0.001f);
        Assert.Equal(scared + 0.5f, sub.scared, 0.05f);
    }

    [Fact]
    public void BestTimeIsKeptOnlyWhenLowerAndForItsOwnMode()
    {
        var sub = Play.Dive(hardMode: true);
        PlayerPrefs.SetFloat("Lowest_TimeHM", 100);
        WinNow(sub);
        // The 100 stored beforehand is replaced by the lower time, while the normal-mode key keeps
        // its default of 0.
        Assert.Equal(Time.timeSinceLevelLoad, PlayerPrefs.GetFloat("Lowest_TimeHM"));
        Assert.Equal(0, PlayerPrefs.GetFloat("Lowest_Time"));

        sub = Play.Dive();
        PlayerPrefs.SetFloat("Lowest_Time", 0.5f);
        WinNow(sub);
        // A time of 0.5 is lower than any real run, so it stays.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Lowest_Time"));
    }

    /// <summary>
    /// Placing the sub at y = -96 should finish the level, which shows within 2 seconds as its
    /// collider turning off.
    /// </summary>
    static void WinNow(FishSub sub)
    {
        Play.Place(sub, new Vector3(0, -96, 0));
        Assert.True(Play.Until(() => !sub.sub_collider.enabled, 2));
    }

    [Fact]
    public void StoriesSpeakSpanishCancelOnlyFromTheIntroAndSkipOnceAllowed()
    {
        Play.Launch();
        Game.Click("Toggle_Language");
        Game.Click("Scn_ToIntro");
        Game.Run(3);
        var story = Play.Find<Show_Panels>();
        Assert.Equal(story.texts_ES[0], story.story_text.text);
        Game.HoldFor(2, "submit");
        // Without the skip option, holding submit for 2 seconds neither fills the bar nor leaves
        // the intro.
        Assert.Equal((Scenes.Intro, 0f), (Engine.SceneIndex, story.hold_bar.localScale.x));
        Play.Press("cancel");
        Assert.Equal(Scenes.Title, Engine.SceneIndex);

        Game.Click("Toggle_CanSkipText");
        // Launching without a first start keeps the skip option set by the click above.
        Play.Launch(firstStart: false);
        Game.Click("Scn_ToIntro");
        Game.Hold("submit");
        Game.Run(1);
        Assert.Equal(6, Play.Find<Show_Panels>().hold_bar.localScale.x, 0.2f);
        Game.Run(1.6f);
        Assert.Equal(Scenes.Game, Engine.SceneIndex);

        Prefs_Stuff.Scn_ToEndScreen();
        Play.Press("cancel");
        // On the end screen neither a press nor a one-second hold of cancel leaves the scene.
        Game.HoldFor(1, "cancel");
        Assert.Equal(Scenes.End, Engine.SceneIndex);
    }
}
