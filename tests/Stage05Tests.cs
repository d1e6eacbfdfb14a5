/*
 * Plays Stage05 through scripted input, with every test starting from the balcony after the
 * constructor's intro and a second text. Dial taps each key of the bucket lock and waits 0.3
 * seconds after each tap, so every tap settles before the next one. The tests follow the route
 * from the balcony to the park and pool, open the bucket, use the paper and then the scoop, and
 * open the case up to the letter and the clear. Some tests call ItemGet or SetActive directly to
 * reach a later state without playing the steps before it.
 */
using UnityEngine;
using Xunit;

// Stage05: the sign on the balcony, the bucket's dials (213), the paper and the scoop, the case.
public class Stage05Tests
{
    /// <summary>
    /// Kept so tests can read the limiters, the up screen's arrays and ItemGet directly.
    /// </summary>
    private readonly GameManager game;

    public Stage05Tests()
    {
        game = Scene.Begin("Stage05", "wait 6", "press btn_tap", "wait 1", "press btn_tap", "wait 2");
    }

    /// <summary>
    /// With no keys it only waits, which lets a test read the state once a wrong code has settled.
    /// </summary>
    private static string Dial(params string[] keys)
    {
        foreach (string key in keys) Scene.Play("tap St05_Btn_" + key, "wait 0.3");
        return Scene.Play("wait 1");
    }

    [Fact]
    public void Stage05_plays_from_its_start_to_the_clear()
    {
        // The zero wait just fetches the status string left by the constructor's script.
        Assert.Contains("up St05_Ring | Ane: \"Intro 2\" (done)", Scene.Play("wait 0"));
        Assert.Equal(0f, SceneLoader.Named("Sc04_BBAs").GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("screen 4 \"Balcony\" | up - | action - | move center", Scene.Play("press btn_back", "press btn_back"));
        Assert.Contains("screen 5 \"Park\" | up TextUp | Ane: \"Intro' 0\"", Scene.Play("tap Sc04_Park", "wait 2"));

        Scene.Play("press btn_back", "tap Sc05_Bucket");
        // Key 0 gets two taps, key 1 one and key 2 three, giving 2, 1, 3: the bucket's 213.
        Assert.Contains("up Sc05_Bucket | Ane: \"Common 2\" (done)", Dial("0", "0", "1", "2", "2", "2") + Scene.Play("wait 2"));
        Assert.Contains("up St05_PaperAndScoop | Ane: \"Item 0\"", Scene.Play("press btn_back", "tap Sc05_Bucket_Close", "tap St05_Scoop", "wait 1"));
        Assert.Contains("items [item_scoop_01 item_paper_01]", Scene.Play("press btn_back", "press btn_back"));

        // The paper has to be used before the scoop. Once it is used the paper leaves the item
        // list, and digging with the scoop gives "Stage 4".
        Assert.Contains("items [item_scoop_01]", Scene.Play("press Item_1", "tap St05_Use_Paper"));
        Assert.Contains("up TextUp | Ane: \"Stage 4\"", Scene.Play("press Item_0", "tap St05_Use_Scoop", "wait 3"));
        // After the dig both side arrows are available and the paper is back in the items.
        Assert.Contains("up - | action - | move left+right | items [item_paper_01]", Scene.Play("press btn_back"));

        Assert.Contains("up Sc05_Case | Ane: \"Stage 6\"", Scene.Play("tap Sc05_Case", "wait 1"));
        Assert.Contains("up Sc05_Case | Ane: \"Stage 8\"", Scene.Play("tap Sc05_Case_Close", "wait 1"));
        Scene.Play("press btn_back", "tap Sc05_Case_Close", "tap St05_Shell");
        Assert.Contains("up Sc05_Case | Ane: \"Stage' 0\"", Scene.Play("tap St05_Memo", "wait 1"));
        // The message shows if the letter is hidden after the memo.
        Assert.True(SceneLoader.Named("St05_Letter").activeInHierarchy, "the case stays open after the memo's text");
        Assert.Contains("up St05_LetterText | Ane: \"Clear 0\" (done) | action back", Scene.Play("press btn_back", "tap St05_Letter", "wait 6"));
        Assert.Contains("CLEAR", Scene.Play("press btn_back", "wait 3"));
        Scene.Cleared(5);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Screen_4_repeats_its_text_only_until_the_park_is_reached()
    {
        Scene.Play("press btn_back", "press btn_back", "press btn_center", "wait 2");
        Assert.Contains("screen 4 \"Balcony\" | up TextUp | Ane: \"Stage 0\"", Scene.Play("press btn_right", "wait 2"));
        Assert.Contains("Ane: \"Stage 0\"", Scene.Play("press btn_back", "press btn_center", "wait 2", "press btn_right", "wait 2"));
        Scene.Play("press btn_back", "tap Sc04_Park", "wait 2", "press btn_back");
        Assert.Contains("screen 4 \"Balcony\" | up - | action - | move center", Scene.Play("press btn_right", "wait 2"));
    }

    [Fact]
    public void The_park_left_arrow_leads_to_the_pool_and_back()
    {
        Scene.Play("press btn_back", "press btn_back", "tap Sc04_Park", "wait 2", "press btn_back");
        // The pool offers only the center arrow, which leads back to the park.
        Assert.Contains("screen 6 \"Pool\" | up - | action - | move center", Scene.Play("press btn_left", "wait 2"));
        Assert.Contains("screen 5 \"Park\" | up - | action - | move left+right", Scene.Play("press btn_center", "wait 2"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_bucket_stays_locked_on_a_wrong_code_and_opens_on_the_right_one()
    {
        Scene.Play("press btn_back", "press btn_back", "tap Sc04_Park", "wait 2", "press btn_back", "tap Sc05_Bucket");
        Scene.Play("tap St05_Btn_0");
        // A single tap raises the limiter. After Dial's one second wait the lock stays shut and
        // the bucket's second collider stays off.
        Assert.True(game.btn.bottom_limiter);
        Assert.Contains("up Sc05_Bucket | action back", Dial());
        Assert.False(game.btn.bottom_limiter || game.up_screen.sc05_bucket[1].GetComponent<Collider>().enabled);

        // With the single earlier tap on key 0 included, the taps come to two, one and three, the
        // 213 that opens the bucket, so the earlier tap was not cleared.
        Assert.Contains("Ane: \"Common 2\"", Dial("0", "1", "2", "2", "2") + Scene.Play("wait 2"));
        Assert.True(game.up_screen.sc05_bucket[1].GetComponent<Collider>().enabled);
        Assert.False(SceneLoader.Named("St05_Input").activeSelf);
    }

    [Fact]
    public void The_scoop_digs_only_once_the_paper_is_used_and_the_paper_comes_back_on_back()
    {
        Scene.Play("press btn_back", "press btn_back", "tap Sc04_Park", "wait 2", "press btn_back");
        // Using the paper with nothing selected gives only the "Stage 2" line.
        Assert.Contains("up - | Ane: \"Stage 2\" (done) | action back", Scene.Play("tap St05_Use_Paper", "wait 1"));
        // These grants put the scoop first and the paper second in the list, matching the Item_0
        // and Item_1 presses below.
        game.ItemGet("item_scoop_01");
        game.ItemGet("item_paper_01");
        Scene.Play("press btn_back", "press btn_back", "press Item_0", "tap St05_Use_Scoop", "wait 3");
        // Digging before the paper is used leaves the scoop showing and the case hidden.
        Assert.True(SceneLoader.Named("St05_Use_Scoop").activeSelf && !SceneLoader.Named("Sc05_Case").activeSelf);

        SpriteRenderer used = SceneLoader.Named("St05_Use_Paper").GetComponent<SpriteRenderer>();
        Assert.Contains("items [item_scoop_01]", Scene.Play("press Item_1", "tap St05_Use_Paper"));
        // Once used, the paper's sprite shows and its collider is off. The back press at 306
        // reverses both and returns the paper to the items.
        Assert.True(used.enabled && !used.GetComponent<Collider>().enabled);
        Assert.Contains("up TextUp | Ane: \"Stage 4\"", Scene.Play("press Item_0", "tap St05_Use_Scoop", "wait 3"));
        Assert.Contains("items [item_paper_01]", Scene.Play("press btn_back"));
        Assert.True(!used.enabled && used.GetComponent<Collider>().enabled);
        Assert.True(SceneLoader.Named("Sc05_Case").activeSelf);
    }

    [Fact]
    public void The_case_texts_show_only_the_first_time()
    {
        Scene.Play("press btn_back", "press btn_back", "tap Sc04_Park", "wait 2", "press btn_back");
        // Forces the case visible so the test can reach it without the dig.
        SceneLoader.Named("Sc05_Case").SetActive(true);
        Scene.Play("tap Sc05_Case", "wait 1", "tap Sc05_Case_Close", "wait 1", "press btn_back", "press btn_back");
        Assert.Contains("up Sc05_Case | action back", Scene.Play("tap Sc05_Case", "wait 1"));
        Assert.Contains("up Sc05_Case | action back", Scene.Play("tap Sc05_Case_Close", "wait 1"));
        // The repeat taps give no text, and the case's first object stays active.
        Assert.True(game.up_screen.sc05_case[0].activeSelf);
    }
}
