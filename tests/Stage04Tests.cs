/*
 * Plays Stage04 through scripted input, starting each test just past the intro text. Box walks to
 * the park, runs the old man's talk and zooms the box's lock, so tests that need the dials start
 * there. Walk switches between the park and the ditch. Shown and Sprite read object state straight
 * from the loaded scene for checks the status string does not cover. The tests cover the full run
 * to the clear, the move hint and park texts, a wrong code with the turning key tag, and the ditch
 * that lights only while the flashlight is on.
 */
using UnityEngine;
using Xunit;

// Stage04: the pond's box (lock 3120), its light and switch, the ditch, the rod and the ring.
public class Stage04Tests
{
    /// <summary>
    /// Three taps on Dial_0, one on Dial_1, two on Dial_2 and none on Dial_3 give 3, 1, 2, 0, the
    /// lock's 3120. The final 2 second wait lets the opening text appear.
    /// </summary>
    private static readonly string[] Code = { "tap St04_Dial_0", "tap St04_Dial_0", "tap St04_Dial_0", "tap St04_Dial_1", "tap St04_Dial_2", "tap St04_Dial_2", "wait 2" };

    public Stage04Tests()
    {
        Scene.Begin("Stage04", "wait 6", "press btn_tap", "wait 1");
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object hidden by an inactive parent counts as not shown.
    /// </summary>
    private static bool Shown(string name) => SceneLoader.Named(name).activeInHierarchy;
    private static string Sprite(string name) => SceneLoader.Named(name).GetComponent<SpriteRenderer>().sprite.name;
    /// <summary>
    /// Any value other than "park" takes the route to the ditch; the two routes use different
    /// buttons and so are not simply the same path backwards.
    /// </summary>
    private static string Walk(string to) => to == "park" ? Scene.Play("tap Sc02_Road", "wait 3", "press btn_right", "wait 3") : Scene.Play("press btn_center", "wait 3", "press btn_left", "wait 3");

    // From the intro's end to the park; the old man's box zoomed, its lock in view.
    private static void Box()
    {
        // Box expects the intro's text to still be up when it is called; this back press closes
        // it.
        Scene.Play("press btn_back");
        Walk("park");
        // Item_0 is pressed twice so the box is zoomed, not just selected, before its input area
        // is tapped.
        Scene.Play("press btn_tap", "wait 1", "press btn_back", "tap Sc04_ZZY", "wait 1", "press btn_tap", "wait 1", "press btn_tap", "wait 1", "press btn_tap", "wait 1",
            "press btn_back", "press btn_back", "press btn_back", "press Item_0", "press Item_0", "tap St04_Input");
    }

    [Fact]
    public void Stage04_plays_from_its_start_to_the_clear()
    {
        Box();
        Assert.Contains("up item_box_01 | Ane: \"Common 2\" (done)", Scene.Play(Code));
        Assert.Contains("up item_light_01 | Ane: \"Item 0\" (done)", Scene.Play("press btn_back", "tap St04_Box_Close", "tap St04_Light", "wait 1"));
        // Taps the switch so the flashlight is on before the ditch; the ditch test shows that
        // without this the ditch stays dark.
        Scene.Play("press btn_back", "tap St04_Switch_Off", "press btn_back");
        Walk("ditch");
        // Item_1 is the light here; using it on the ditch gives "Stage 14" and leaves only the box
        // listed.
        Assert.Contains("\"Stage 14\" (done) | action back | items [item_box_01]", Scene.Play("tap Sc02_Ditch", "press Item_1", "tap Sc02_Up_Ditch", "wait 1"));
        Assert.Contains("up St04_DitchInSide | Ane: \"Stage 6\"", Scene.Play("press btn_back", "tap St04_DitchInSide", "tap St04_Up_DitchInside", "wait 1"));
        Scene.Play("press btn_back", "press btn_back");
        Walk("park");
        Assert.Contains("up item_rod_01 | Imouto: \"Stage'' 1\" (done) | action back | items [item_box_01 item_rod_01]", Scene.Play("tap Sc04_ZZY", "wait 1", "press btn_tap", "wait 1"));
        Assert.Contains("Ane: \"Stage 8\"", Scene.Play("press btn_back", "press btn_back", "tap Sc04_ZZY", "wait 1"));
        Scene.Play("press btn_back");
        Walk("ditch");
        Assert.Contains("up item_ring_01 | Ane: \"Item 2\" (done)", Scene.Play("tap Sc02_Ditch", "tap St04_DitchInSide", "press Item_1", "tap St04_Up_DitchInside", "wait 3"));
        Assert.Contains("up TextUp | Ane: \"Stage 10\"", Scene.Play("press btn_back", "wait 1"));
        Assert.Contains("screen 4 \"Park\" | up TextUp | Ane: \"Stage''' 0\" (done) | action back | items [item_box_01 item_ring_01]", Scene.Play("press btn_back", "wait 3"));
        // The rod appears in the park once the ring has been taken from the ditch.
        Assert.True(Shown("Sc04_Rod"));

        Assert.Contains("up St04_Earring | Ane: \"Clear 0\" (done)", Scene.Play("press btn_back", "press Item_1", "press Item_1", "tap St04_Earring", "wait 4"));
        Assert.Contains("CLEAR", Scene.Play("press btn_back", "wait 3"));
        Scene.Cleared(4);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_move_hint_and_the_park_texts_follow_the_visits()
    {
        // The move hint is hidden while the intro text is up and shows once it is closed.
        Assert.False(Shown("St04_Tuto_Move"));
        Scene.Play("press btn_back");
        Assert.True(Shown("St04_Tuto_Move"));
        Scene.Play("tap Sc02_Road", "wait 3", "press btn_left", "wait 3");
        // A visit to the screen on the left hides the hint, and coming back to the road shows it
        // again.
        Assert.False(Shown("St04_Tuto_Move"));
        Scene.Play("tap Sc02_Road", "wait 3");
        Assert.True(Shown("St04_Tuto_Move"));
        Assert.Contains("screen 4 \"Park\" | up TextUp | Ane: \"Intro' 0\"", Scene.Play("press btn_right", "wait 3"));
        Assert.False(Shown("St04_Tuto_Move"));
        // On the second arrival at the park no text is shown.
        Assert.Contains("screen 4 \"Park\" | up - ", Scene.Play("press btn_tap", "wait 1", "press btn_back", "press btn_center", "wait 3", "press btn_right", "wait 3"));

        Assert.Contains("Ane: \"Stage 0\"", Scene.Play("tap Sc04_BBAs", "wait 1"));
        Assert.Contains("up St04_Card_01", Scene.Play("press btn_back", "tap Sc04_ZZY", "wait 1", "press btn_tap", "wait 1"));
        Assert.Contains("up St04_Card_02", Scene.Play("press btn_tap", "wait 1"));
        Assert.Contains("up item_box_01 | Imouto: \"Stage' 3\" (done) | action back | items [item_box_01]", Scene.Play("press btn_tap", "wait 1"));
        Assert.Contains("up TextUp | Ane: \"Stage 2\"", Scene.Play("press btn_back", "press btn_back", "press btn_back", "tap Sc04_ZZY", "wait 1"));
    }

    [Fact]
    public void A_wrong_code_keeps_the_box_shut_and_the_key_tag_turns_round()
    {
        Box();
        Scene.Play("tap St04_Dial_0", "wait 0.3", "tap St04_Dial_0", "wait 0.3");
        BtnManager btn = SceneLoader.manager.btn;
        // Still true 0.3 seconds after the second tap; after another 0.3 seconds the flag has
        // cleared and the box is still shut.
        Assert.True(btn.bottom_limiter);
        Scene.Play("wait 0.3", "tap St04_Box_Close");
        Assert.False(btn.bottom_limiter || Shown("St04_Box_Open"));

        Scene.Play("tap St04_KeyTag", "tap St04_Up_KeyTag");
        Collider tag = SceneLoader.Named("St04_Up_KeyTag").GetComponent<Collider>();
        // The key tag's collider is off right after a turn and back on 0.2 seconds later, so turns
        // are paced by these waits.
        Assert.False(tag.enabled);
        Scene.Play("wait 0.2");
        Assert.True(tag.enabled);
        Assert.Equal("tag_1", Sprite("St04_KeyTag01_Fix"));
        Scene.Play("tap St04_Up_KeyTag", "wait 0.2", "tap St04_Up_KeyTag", "wait 0.2", "tap St04_Up_KeyTag", "wait 0.2");
        // One turn shows tag_1 and three more bring the tag back to tag_0, so four turns complete
        // the cycle.
        Assert.Equal("tag_0 key_0", Sprite("St04_KeyTag01_Fix") + " " + Sprite("St04_KeyTag02_Move_Sp"));
    }

    [Fact]
    public void The_ditch_lights_only_with_the_flashlight_on()
    {
        Box();
        Scene.Play(Code);
        Scene.Play("press btn_back", "tap St04_Box_Close", "tap St04_Light", "wait 1", "press btn_back", "press btn_back");
        Walk("ditch");
        // Without the light selected, the ditch gives the common line, and the light gives "Stage
        // 4" while it is switched off.
        Assert.Contains("Ane: \"Common 22\"", Scene.Play("tap Sc02_Ditch", "tap Sc02_Up_Ditch", "wait 1"));
        Assert.Contains("Ane: \"Stage 4\"", Scene.Play("press btn_back", "press Item_1", "tap Sc02_Up_Ditch", "wait 1"));
        Assert.False(Shown("St04_DitchInSide"));
        Scene.Play("press btn_back", "press btn_back", "press Item_1", "tap St04_Switch_Off", "tap St04_Switch_On");
        // Tapping Switch_Off and then Switch_On ends with the switch off again, so the On tap
        // switches it back.
        Assert.True(Shown("St04_Switch_Off") && !Shown("St04_Switch_On"));
    }
}
