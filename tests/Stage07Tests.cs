/*
 * Plays Stage07 from the constructor's intro through the sign's card, the joined map and the fence
 * lock, to the Ending scene. The constructor resets the engine, starts the stage and asserts the
 * intro states, so a changed intro fails every test there. The tests check the pliers-only card
 * cut, the map halves joining from either zoom, a wrong fence code, and the zoomed card opening
 * into the second card.
 */
using UnityEngine;
using Xunit;

// Stage07: the pliers for the card on the sign, the map halves joined, the fence's lock and the gate
// that leads to the Ending.
public class Stage07Tests
{
    private readonly GameManager game;

    public Stage07Tests()
    {
        // Builds the start by hand with Engine.Reset and Program.Start, where the other stages use
        // Scene.Begin.
        Engine.Reset();
        Program.Start("Stage07");
        game = SceneLoader.manager;
        Assert.Contains("up TextUp | Ane: \"Intro 0\" (done) | action tap | items [item_maphalf_01]", Scene.Play("wait 6"));
        // Selecting the map half ends with the back action and the half still listed.
        Assert.Contains("action back | items [item_maphalf_01]", Scene.Play("press btn_tap", "wait 1", "press Item_0"));
        Assert.Contains("up - | action - | move center | items [item_maphalf_01]", Scene.Play("press btn_back"));
    }

    [Fact]
    public void Stage07_plays_from_its_start_to_the_clear_and_loads_the_Ending()
    {
        Assert.Contains("up Sc07_Fance | Ane: \"Stage' 0\" (done)", Scene.Play("tap Sc07_Fance", "wait 1"));
        Assert.Contains("up item_penchi_01 | Ane: \"Item 0\"", Scene.Play("press btn_back", "press btn_back", "tap St07_Penchi", "wait 1"));
        Assert.Contains("up item_maphalf_02 | Ane: \"Item 2\"", Scene.Play("press btn_back", "press btn_back", "tap St07_Bench", "tap St07_Map", "wait 1"));
        // Pliers are Item_0 and map half 2 is Item_1. Two presses zoom Item_0, Item_2 is then
        // selected, and tapping the zoomed half joins the two into item_map_01.
        Scene.Play("press btn_back", "press btn_back", "press Item_0", "press Item_0", "press Item_2", "tap Up_Maphalf_01");
        Assert.Contains("up item_map_01 | Ane: \"Item 4\" (done) | action back | items [item_penchi_01 item_map_01]", Scene.Play("wait 1"));

        Scene.Play("press btn_back", "press btn_back", "tap St07_Sign", "press Item_0", "tap St07_Card");
        Assert.Contains("up item_card_03 | Ane: \"Item' 0\" (done) | action tap | items [item_map_01 item_card_03]", Scene.Play("wait 2.5"));
        Assert.False(SceneLoader.Named("St07_Wire").activeSelf || SceneLoader.Named("St07_Card").activeSelf);
        // Once the card is cut free, the zoomed sign sits at this exact local position.
        Assert.Equal(new Vector3(0f, -0.8f, -0.02f), SceneLoader.Named("St07_Up_Sign").transform.localPosition);
        Assert.Contains("up item_card_04 | Ane: \"Stage'' 0\" (done) | action back | items [item_map_01 item_card_04]", Scene.Play("press btn_tap", "wait 1.5"));

        Scene.Play("press btn_back", "press btn_back", "tap Sc07_Fance");
        // Dial_0 gets two taps, Dial_1 four, Dial_2 one and Dial_3 three, giving 2, 4, 1, 3, which
        // matches the 2413 checked in answer_dl.
        Scene.Play("tap St07_Dial_0", "tap St07_Dial_0", "tap St07_Dial_1", "tap St07_Dial_1", "tap St07_Dial_1", "tap St07_Dial_1", "tap St07_Dial_2", "tap St07_Dial_3", "tap St07_Dial_3", "tap St07_Dial_3");
        Assert.Contains("up TextUp | Ane: \"Common 2\" (done) | action back", Scene.Play("wait 4"));
        Assert.False(SceneLoader.Named("St07_Lock").activeSelf || SceneLoader.Named("Sc07_Fance").GetComponent<Collider>().enabled);
        Assert.Contains("up TextUp | Ane: \"Clear 0\" (done) | action back", Scene.Play("press btn_back", "tap Sc07_Fance_Close", "wait 2"));
        // With the lock gone, tapping the closed gate gives "Clear 0" and swaps in the open gate.
        Assert.True(SceneLoader.Named("Sc07_Fance_Open").activeSelf && !SceneLoader.Named("Sc07_Fance_Close").activeSelf);

        Scene.Play("press btn_back", "wait 5");
        Assert.Equal("Stage07 answer: 2413", game.answer_dl);
        Scene.Cleared(7);
        // After the clear the engine has moved on to the Ending scene, and its manager is an
        // EndingManager.
        Assert.Equal("Ending", Engine.scene);
        Assert.IsType<EndingManager>(SceneLoader.manager);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_card_is_cut_free_only_with_the_pliers_selected()
    {
        Scene.Play("tap St07_Penchi", "wait 1", "press btn_back", "press btn_back", "tap St07_Sign", "press Item_0");
        // Tapping the card with the map half selected gives a line and leaves the wire in place;
        // selecting the pliers (Item_1) cuts it.
        Assert.Contains("up St07_Sign | Ane: \"Stage 0\" (done) | action back | items [item_maphalf_01* item_penchi_01]", Scene.Play("tap St07_Card", "wait 1"));
        Assert.True(SceneLoader.Named("St07_Wire").activeSelf);
        Assert.Contains("items [item_maphalf_01 item_card_03]", Scene.Play("press btn_back", "press Item_1", "tap St07_Card", "wait 2.5"));
    }

    [Fact]
    public void A_map_half_joins_only_with_the_other_half_selected_from_either_zoom()
    {
        Scene.Play("tap St07_Bench", "tap St07_Map", "wait 1", "press btn_back", "press btn_back");
        Assert.Contains("up item_maphalf_02 |", Scene.Play("press Item_1", "press Item_1", "tap Up_Maphalf_02"));
        // Zooming one half while the other half is not selected shows only its description, marked
        // "*zoom".
        Assert.Contains("up item_maphalf_01 | \"item_maphalf_01: description\" (done) | action back | items [item_maphalf_01*zoom item_maphalf_02]", Scene.Play("press Item_0", "press Item_0", "tap Up_Maphalf_01"));
        Assert.Contains("up item_map_01 | Ane: \"Item 4\"", Scene.Play("press btn_back", "press Item_1", "press Item_1", "press Item_0", "tap Up_Maphalf_02", "wait 1"));
        Assert.Contains("items [item_map_01*zoom]", Scene.Play("press btn_back", "press btn_back", "press Item_0", "press Item_0"));
        // The joined map's mark gives no text.
        Assert.Contains("up item_map_01 | action back", Scene.Play("tap St07_Mark_05"));
    }

    [Fact]
    public void A_wrong_code_leaves_the_fence_locked_and_its_hint_shows_only_once()
    {
        Scene.Play("tap Sc07_Fance", "wait 1", "press btn_back");
        Assert.Contains("up Sc07_Fance | action back", Scene.Play("tap St07_Dial_0", "tap St07_Dial_1", "wait 1"));
        // A wrong code leaves both limiters clear after the one second wait. The lock stays on and
        // the closed gate ignores taps.
        Assert.False(game.btn.bottom_limiter || game.btn.top_limiter);
        Assert.True(SceneLoader.Named("St07_Lock").activeSelf && SceneLoader.Named("Sc07_Fance").GetComponent<Collider>().enabled);
        Assert.False(SceneLoader.Named("Sc07_Fance_Close").GetComponent<Collider>().enabled);
        // The fence's hint text appeared at 492, so a second look gives no text.
        Assert.Contains("up Sc07_Fance | action back", Scene.Play("press btn_back", "tap Sc07_Fance", "wait 1"));
    }

    [Fact]
    public void The_card_zoomed_opens_into_the_second_card()
    {
        // Grants the card directly; as the second item, it is zoomed with two Item_1 presses.
        game.ItemGet("item_card_03");
        Scene.Play("press Item_1", "press Item_1", "tap Up_Card_03");
        Assert.Contains("up item_card_04 | Ane: \"Stage'' 0\" (done) | action back | items [item_maphalf_01 item_card_04]", Scene.Play("wait 1.5"));
    }
}
