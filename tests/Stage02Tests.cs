using UnityEngine;
using Xunit;

// Stage02: the event blocker, the aid box's lock (2130), the boy, the key and the pencil pieces.
public class Stage02Tests
{
    private readonly GameManager game;

    public Stage02Tests()
    {
        game = Scene.Begin("Stage02", "wait 6", "press btn_tap", "wait 1", "press btn_back");
    }

    [Fact]
    public void Stage02_plays_from_its_start_to_the_clear()
    {
        Assert.True(Scene.Shown("St02_Tuto_Move"));
        Assert.Contains("up TextUp | Ane: \"Stage 0\"", Scene.Play("tap St02_Boy", "wait 1"));
        Assert.Contains("screen 2 \"Shelf\" | up TextUp | Ane: \"Intro' 0\"", Scene.Play("press btn_back", "press btn_left", "press btn_left", "wait 2"));
        Assert.False(Scene.Shown("St02_Tuto_Move") || Scene.Shown("St02_EventBlocker"));

        Scene.Play("press btn_tap", "wait 1", "press btn_back", "press btn_center", "tap St02_AidBox");
        Assert.Contains("up St02_AidBox | Ane: \"Common 2\"", Code("001222"));
        Scene.Play("press btn_back", "tap St02_Box_Close", "tap St02_Aid_01", "tap St02_Aid_02", "tap St02_Medicine", "wait 1");
        Scene.Play("press btn_back", "press btn_back", "press btn_right", "press Item_0", "tap St02_Boy");
        Assert.Contains("up TextUp | Ane: \"Stage' 0\"", Scene.Play("wait 2"));
        Assert.True(Scene.Shown("St02_Bandage") && !Scene.Shown("St02_Boy_Face_0"));

        Assert.Contains("items [item_pencil_01]", Scene.Play("press btn_back", "tap St02_Pencile_01", "wait 1"));
        Assert.Contains("items [item_pencil_04]", Scene.Play("press btn_back", "press btn_back", "press btn_left", "tap St02_Pencile_02", "wait 1"));
        Scene.Play("press btn_back", "press btn_back", "press btn_left", "tap St02_Key", "wait 1", "press btn_back", "press btn_back");
        Assert.Contains("up Sc00_Shelf | Ane: \"Common 2\"", Scene.Play("tap Sc00_Shelf", "press Item_1", "tap St02_Lock", "wait 3"));
        Assert.Contains("up item_pencil_07 | Ane: \"Item 8\"", Scene.Play("press btn_back", "tap Sc00_Shelf_Close", "tap St02_Pencile_03", "wait 1"));
        Assert.Contains("up item_pencil_07 | Ane: \"Stage 6\"", Scene.Play("press btn_back", "wait 1"));

        Scene.Play("press btn_back", "press btn_back", "press Item_0", "press btn_center", "press btn_right", "tap St02_Boy");
        Assert.Contains("up TextUp | Ane: \"Clear 0\"", Scene.Play("wait 4"));
        Assert.Contains("CLEAR", Scene.Play("press btn_back", "wait 3"));
        Scene.Cleared(2);
        Assert.Contains("2130", game.answer_dl);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_lock_checks_after_the_last_press_and_then_opens_the_box()
    {
        Scene.Play(AidBox);
        Code("0012223", wait: false);
        Assert.True(game.btn.bottom_limiter && game.btn.top_limiter);
        Assert.Contains("up St02_AidBox | action back", Scene.Play("press btn_back", "wait 1"));
        Assert.False(game.btn.bottom_limiter || game.btn.top_limiter);
        Assert.Contains("Ane: \"Common 2\"", Code("333"));
        Assert.False(Scene.Shown("St02_Input") || Scene.Shown("St02_Tag"));

        Scene.Play("press btn_back", "tap St02_Box_Close", "tap St02_Box_Open");
        Assert.True(Scene.Shown("St02_Box_Close") && !Scene.Shown("St02_Box_Open"));
        Scene.Play("tap St02_Box_Close", "tap St02_Aid_02", "tap St02_Medicine");
        Assert.True(Scene.Shown("St02_Aid_02") && Scene.Shown("St02_Medicine"));
        Scene.Play("tap St02_Aid_01", "tap St02_Aid_02");
        Assert.False(Scene.Shown("St02_Aid_01") || Scene.Shown("St02_Aid_02"));

        AudioController.played.Clear();
        Assert.Contains("up - ", Scene.Play("press btn_back"));
        Assert.True(Scene.Shown("St02_Box_Close") && !Scene.Shown("St02_Box_Open"));
        Assert.DoesNotContain("st01_open_compact", AudioController.played);
    }

    [Fact]
    public void The_boy_the_pieces_and_the_lock_answer_to_the_right_item_only()
    {
        Scene.Play(AidBox);
        Code("001222");
        Scene.Play("press btn_back", "tap St02_Box_Close", "tap St02_Aid_01", "tap St02_Aid_02", "tap St02_Medicine", "wait 1");
        Scene.Play("press btn_back", "press btn_back", "press btn_right");
        Assert.Contains("Ane: \"Stage 2\"", Scene.Play("tap St02_Boy", "wait 1"));
        Assert.Contains("Ane: \"Stage 4\"", Scene.Play("press btn_back", "tap St02_Pencile_01", "wait 1"));
        Assert.True(Scene.Shown("St02_Pencile_01"));

        Scene.Play("press btn_back", "press Item_0", "tap St02_Boy", "wait 2", "press btn_back", "press btn_left");
        Assert.Contains("items [item_pencil_02]", Scene.Play("tap St02_Pencile_02", "wait 1", "press btn_back", "press btn_back"));
        Scene.Play("press btn_left", "tap St02_Key", "wait 1", "press btn_back", "press btn_back", "tap Sc00_Shelf");
        Assert.Contains("Ane: \"Common 0\"", Scene.Play("tap St02_Lock", "wait 1"));
        Assert.True(Scene.Shown("St02_Lock"));
        Scene.Play("press btn_back", "press Item_1", "tap St02_Lock", "wait 3", "press btn_back", "tap Sc00_Shelf_Close");
        Assert.Contains("items [item_pencil_06]", Scene.Play("tap St02_Pencile_03", "wait 1", "press btn_back", "press btn_back"));

        Scene.Play("press Item_0", "press btn_center", "press btn_right");
        Assert.Contains("Ane: \"Stage 8\" (done) | action back | items [item_pencil_06*]", Scene.Play("tap St02_Boy", "wait 1"));
        Assert.Contains("up item_pencil_07 | Ane: \"Item 4\"", Scene.Play("press btn_back", "tap St02_Pencile_01", "wait 1"));
        Assert.Contains("can't be pressed", Scene.Play("press Item_0"));
        Assert.Contains("Ane: \"Stage 6\"", Scene.Play("press btn_back", "wait 1"));
        Assert.Contains("items [item_pencil_07*]", Scene.Play("press Item_0"));
    }

    // From the first back to screen 2, where the blockers lift, and on to the aid box.
    private static readonly string[] AidBox = { "press btn_left", "press btn_left", "wait 2", "press btn_tap", "wait 1", "press btn_back", "press btn_center", "tap St02_AidBox" };

    // Taps the dials' keys in turn ("001222" sets 2130), 0.1 s apart, and waits out the check.
    private static string Code(string keys, bool wait = true)
    {
        foreach (char key in keys) Scene.Play("tap St02_Btn_" + key, "wait 0.1");
        return wait ? Scene.Play("wait 2.5") : null;
    }
}
