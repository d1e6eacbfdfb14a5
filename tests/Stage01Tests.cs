using System.Linq;
using AdExtension;
using UnityEngine;
using Xunit;

// Stage01 and the common parts it first exercises: room moves, close-ups and their doors.
public class Stage01Tests
{
    private readonly GameManager game;

    public Stage01Tests()
    {
        game = Scene.Begin("Stage01", "wait 6", "press btn_tap", "wait 1", "press btn_back");
    }

    [Fact]
    public void Stage01_plays_from_its_start_to_the_clear()
    {
        Assert.Contains("Ane: \"Common 0\"", Scene.Play("tap Sc00_Cabinet", "tap St01_Lock", "wait 1"));
        Assert.Contains("items [item_doll_01]", Scene.Play("press btn_back", "press btn_back", "tap St01_Doll"));
        Assert.Contains("up item_key_01", Scene.Play("wait 1", "press btn_back", "press btn_back", "press btn_left", "tap St01_Key"));
        Assert.Contains("items [item_key_01]", Scene.Play("wait 1"));
        Scene.Play("press btn_back", "press btn_back", "press btn_left", "tap Sc00_Shelf", "press Item_0", "tap Sc00_Shelf_Close");
        Assert.Contains("Ane: \"Stage 10\"", Scene.Play("wait 1"));

        Scene.Play("press btn_back", "press btn_back", "press btn_center", "press btn_right", "tap Sc00_Cabinet", "tap St01_Lock", "wait 1");
        Assert.Contains("Ane: \"Common 2\" (done) | action back | items []", Scene.Play("wait 1"));
        Assert.Contains("up item_cutter_01", Scene.Play("press btn_back", "tap Sc00_Cabinet_Close", "tap St01_Cutter", "wait 1"));
        Scene.Play("press btn_back", "press btn_back", "press btn_left", "tap Sc00_Box", "tap St01_Use_Cutter");
        Assert.Contains("Ane: \"Stage 4\"", Scene.Play("wait 1"));
        Assert.Contains("Ane: \"Stage 8\"", Scene.Play("press btn_back", "press Item_0", "tap St01_Use_Cutter", "wait 1"));
        Scene.Play("press btn_back", "press btn_back", "press btn_right", "tap Sc00_Cabinet", "tap Sc00_Cabinet_Close", "press Item_0", "press Item_0", "tap Up_Cutter_01", "wait 1");
        Assert.Contains("items [item_cutter_02*]", Scene.Play("press btn_back", "press btn_back", "press btn_left", "tap Sc00_Box", "press Item_0"));
        Assert.Contains("Ane: \"Stage 6\"", Scene.Play("tap St01_Use_Cutter", "wait 2"));

        Scene.Play("press btn_back", "tap Sc00_Box_Close", "tap St01_Compact", "wait 1", "press btn_back", "tap St01_Switch_01", "wait 1");
        Assert.Contains("up St01_Compact_Open", Scene.Play("tap St01_Btn_1", "wait 0.3", "tap St01_Btn_1", "wait 0.3", "tap St01_Btn_1", "wait 0.3", "tap St01_Btn_1"));
        Scene.Play("wait 0.2");
        Assert.DoesNotContain(AdManager.shown, ad => ad.Contains("バナー"));
        Assert.Contains("Ane: \"Common 4\"", Scene.Play("wait 3"));
        Assert.Contains("上段バナー", AdManager.shown);
        Scene.Play("press btn_back", "tap St01_Btn_3", "wait 0.3", "tap St01_Btn_1", "wait 0.3", "tap St01_Btn_4", "wait 0.3", "tap St01_Btn_2");
        Assert.Contains("Ane: \"Stage 12\"", Scene.Play("wait 4"));
        Assert.True(SceneLoader.Named("St01_Light").activeSelf && SceneLoader.Named("St01_Light").GetComponent<Collider>().enabled);
        Scene.Play("press btn_back", "tap St01_Light");
        Assert.True(SceneLoader.Named("St01_Compact_Inside").activeSelf && !SceneLoader.Named("St01_Input").activeSelf);

        Assert.Contains("up TextUp | Ane: \"Clear 0\"", Scene.Play("tap St01_Letter", "wait 1"));
        Assert.Contains("up St01_Letter_Open | Ane: \"Clear' 0\"", Scene.Play("press btn_back", "wait 4"));
        Assert.Contains("CLEAR", Scene.Play("press btn_back", "wait 3"));
        Scene.Cleared(1);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Room_moves_slide_or_fade_and_show_the_arrows_and_label_of_the_screen()
    {
        Assert.Contains("screen 0 \"Room\" | up - | action - | move left |", Scene.Play("wait 0"));
        Assert.Contains("screen 1 \"Window\" | up - | action - | move left+right |", Scene.Play("press btn_left"));
        Assert.Contains("screen 2 \"Shelf\" | up - | action - | move center |", Scene.Play("press btn_left"));
        Assert.Contains("screen 0 \"Room\"", Scene.Play("press btn_center", "press btn_right"));

        game.StartCoroutine(game.LocationFade(2));
        Assert.False(game.ui.tool.bottom.obj.activeSelf || game.ui.tool.top.obj.activeSelf);
        Assert.Contains("screen 2 \"Shelf\" | up - | action - | move center |", Scene.Play("wait 2"));
        Assert.True(game.ui.tool.bottom.obj.activeSelf);
    }

    [Fact]
    public void Tapping_a_room_object_opens_its_close_up_whose_doors_open_and_reset_on_back()
    {
        Scene.Play("press btn_left");
        Assert.Contains("up Sc00_Box | action back", Scene.Play("tap Sc00_Box"));
        Assert.True(game.screen.blocker.activeSelf);
        Assert.Contains("(blocker took the tap)", Capture("tap Sc00_Closet_Close"));
        Scene.Play("press btn_back");

        Scene.Play("tap Sc00_Closet_Close");
        Assert.True(SceneLoader.Named("Sc00_Closet_Open").activeSelf && !SceneLoader.Named("Sc00_Closet_Close").activeSelf);
        Scene.Play("tap Sc00_Closet_Open");
        Assert.True(SceneLoader.Named("Sc00_Closet_Close").activeSelf);

        game.up_screen.sc00_box[1].GetComponent<Collider>().enabled = true;
        Scene.Play("tap Sc00_Box", "tap Sc00_Box_Close");
        Assert.True(game.up_screen.sc00_box[0].activeSelf);
        Assert.Contains("up - | action - | move left+right", Scene.Play("press btn_back"));
        Assert.True(game.up_screen.sc00_box[1].activeSelf && !game.up_screen.sc00_box[0].activeSelf);
    }

    private static string Capture(string command)
    {
        System.IO.StringWriter output = new System.IO.StringWriter();
        System.IO.TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try { Program.Command(command); }
        finally { System.Console.SetOut(console); }
        return output.ToString();
    }
}
