using System.Linq;
using UnityEngine;
using Xunit;

// The Opening and the dialogue, the close-ups, the item box and the buttons it rests on, played
// through the example host.
public class OpeningTests
{
    private readonly GameManager game;

    public OpeningTests()
    {
        game = Scene.Begin("Opening", "wait 5");
    }

    [Fact]
    public void Opening_fades_in_plays_its_text_and_back_loads_stage01()
    {
        Assert.Equal(0f, game.ui.top_fade.GetComponent<UIWidget>().alpha);
        Assert.Contains("up TextUp | \"Opening 0\" (done) | action tap", Scene.Play("wait 0"));
        Assert.Contains("\"Opening 0\" (done)", Scene.Play("tap Sc00_Book"));
        Assert.Contains("Ane: \"Opening 3\" (done) | action back", Scene.Play("press btn_tap", "wait 1", "press btn_tap", "wait 1", "press btn_tap", "wait 1"));
        Scene.Play("press btn_back", "wait 3");
        Assert.Equal("Stage01", Engine.scene);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Dialogue_shows_speaker_portrait_pivot_and_colour_and_locks_items_until_the_last_line()
    {
        UI_Chara chara = game.ui.chara;
        UILabel label = game.ui.text.text_labels;
        Assert.False(chara.name_frame.activeSelf);
        Assert.Equal(UIWidget.Pivot.Center, label.pivot);
        Assert.Equal(0.5f, label.color.r);
        Assert.False(game.item.item_sprite[0].GetComponent<Collider>().enabled);

        Assert.Contains("Ane: \"Op", Scene.Play("press btn_tap"));
        Assert.False(game.ui.text.text_completed);
        Assert.Contains("Ane: \"Opening 1\" (done) | action tap", Scene.Play("press btn_tap"));
        Assert.Equal(1, game.text_pointer);
        Assert.True(chara.name_frame.activeSelf && chara.left.gameObject.activeSelf);
        Assert.Equal("Ane", chara.left.spriteName);
        Assert.Equal(UIWidget.Pivot.Left, label.pivot);

        Scene.Play("press btn_tap", "wait 1");
        Assert.Equal(UIWidget.Pivot.Right, label.pivot);
        Assert.True(chara.right.gameObject.activeSelf && !chara.left.gameObject.activeSelf);
        Assert.Contains("Ane: \"Opening 3\" (done) | action back", Scene.Play("press btn_tap", "wait 1"));
        Assert.True(chara.right.gameObject.activeSelf && chara.left.gameObject.activeSelf);
        Assert.True(game.item.item_sprite[0].GetComponent<Collider>().enabled);
        Assert.False(game.up_screen.blocker.activeSelf);

        game.TextClose();
        Assert.False(game.ui.tool.bottom.text_frame.activeSelf || chara.left.gameObject.activeSelf);
    }

    [Fact]
    public void Item_box_selects_then_zooms_into_the_items_close_up_with_its_description()
    {
        Scene.Play("press btn_tap", "press btn_tap", "press btn_tap", "press btn_tap", "press btn_tap", "press btn_tap", "wait 1");
        game.ItemGet("item_doll_01");
        game.ItemGet("item_key_01");
        Assert.Contains("items [item_doll_01 item_key_01*]", Scene.Play("press Item_1"));
        Assert.Equal("TextUp", game.up_screen.now_up);
        Assert.Contains("up item_key_01 | \"item_key_01: description\" (done) | action back | items [item_doll_01 item_key_01*zoom]", Scene.Play("press Item_1"));
        Assert.Contains("items [item_doll_01* item_key_01]", Scene.Play("press Item_0"));
        Assert.Contains("up item_doll_01 | \"item_doll_01: description\"", Scene.Play("press Item_0"));

        game.ItemUse("item_doll_01");
        Assert.Equal(new[] { "item_key_01", "", "" }, game.item.box_state.Take(3));
        Assert.Equal(string.Empty, game.item.item_state);
    }

    [Fact]
    public void Close_up_change_goes_back_to_the_previous_one_then_closes()
    {
        game.UpscreenChange("item_doll_01");
        Assert.Equal(new[] { "item_doll_01", "TextUp" }, new[] { game.up_screen.now_up, game.up_screen.prev_up });
        Assert.True(game.up_screen.objects.Single(o => o.name == "item_doll_01").activeSelf);

        game.UpscreenBack();
        Assert.Equal(new[] { "TextUp", "" }, new[] { game.up_screen.now_up, game.up_screen.prev_up });
        Assert.True(game.screen.blocker.activeSelf);
        game.UpscreenBack();
        Assert.Equal(string.Empty, game.up_screen.now_up);
        Assert.False(game.screen.blocker.activeSelf || game.up_screen.objects.Any(o => o.activeSelf));
        Assert.True(game.ui.tool.move.obj.activeSelf);
        Assert.Null(game.ui.text.now_event);

        game.UpscreenChange("item_key_01");
        Assert.Equal(new[] { "item_key_01", "" }, new[] { game.up_screen.now_up, game.up_screen.prev_up });
    }

    [Fact]
    public void Buttons_do_nothing_while_their_limiter_is_set()
    {
        game.ItemGet("item_doll_01");
        game.btn.bottom_limiter = true;
        game.btn.item_limiter = true;
        game.item.ItemBtnActive(true);
        Assert.Contains("\"Opening 0\" (done) | action tap | items [item_doll_01]", Scene.Play("press btn_tap", "press Item_0"));

        game.btn.AllBtnLimiter(false);
        Assert.Contains("items [item_doll_01*]", Scene.Play("press Item_0"));
        Assert.Contains("Ane: \"Op", Scene.Play("press btn_tap"));
    }
}
