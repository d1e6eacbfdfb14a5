/*
 * Plays Stage06 from the park through to the truck's leaving and the clear. The constructor only
 * loads the stage; each test then plays shared command lists. intro covers the opening texts,
 * toolbox fetches the toolbox from the truck, zoom opens the toolbox's lock, and code enters the
 * right dial settings. The tests check the full run, the farmer's answer to each state of the
 * toolbox, and a wrong code with the grandfather waiting.
 */
using UnityEngine;
using Xunit;

// Stage06: the map half from the park's case, the toolbox from the truck and its lock (2013), the
// toolbox to the farmer, the grandfather, and the truck's leaving.
public class Stage06Tests
{
    /// <summary>
    /// Split on ';' into one command per entry, the same form as the other lists below.
    /// </summary>
    private static readonly string[] intro = "wait 6;press btn_tap;wait 1;press btn_back;wait 1;press btn_tap;wait 1;press btn_back;wait 3;press btn_tap;wait 1;press btn_back;wait 4;press btn_tap;wait 0.5;press btn_tap;wait 1;press btn_back".Split(';');
    /// <summary>
    /// The last entry closes the final text. The full-run test drops it so it can read the state
    /// while that text is still up.
    /// </summary>
    private static readonly string[] toolbox = "tap Sc06_Track;tap Sc06_Track_Close;tap St06_Toolbox;wait 1;press btn_tap;wait 1;press btn_back;wait 1;press btn_tap;wait 1;press btn_back".Split(';');
    private const string Tap = "press btn_tap", Back = "press btn_back", Wait = "wait 1";
    /// <summary>
    /// The first press selects Item_1 and the second zooms it; the input area is then tapped.
    /// </summary>
    private static readonly string[] zoom = { "press Item_1", "press Item_1", "tap St06_Input" };
    /// <summary>
    /// Dial_0 gets two taps, Dial_1 none, Dial_2 one and Dial_3 three, giving 2, 0, 1, 3: the
    /// toolbox's 2013.
    /// </summary>
    private static readonly string[] code = "tap St06_Dial_0;tap St06_Dial_0;tap St06_Dial_2;tap St06_Dial_3;tap St06_Dial_3;tap St06_Dial_3;wait 2".Split(';');

    public Stage06Tests()
    {
        // No commands are run here, so each test plays the intro itself, as one list or step by
        // step.
        Scene.Begin("Stage06");
    }

    [Fact]
    public void Stage06_plays_from_its_start_to_the_clear()
    {
        Assert.Contains("screen 5 \"Park\" | up Sc05_Case | Ane: \"Intro 0\"", Scene.Play("wait 6"));
        Assert.Contains("up item_maphalf_01 | Ane: \"Intro' 0\"", Scene.Play(Tap, Wait, Back, Wait));
        Assert.Contains("up TextUp | Ane: \"Intro' 6\"", Scene.Play(Tap, Wait, Back, "wait 3"));
        Assert.False(Scene.Shown("St06_Hole"));
        Assert.Contains("screen 6 \"Pool\" | up TextUp | Ane: \"Intro'' 0\"", Scene.Play(Tap, Wait, Back, "wait 4"));
        Assert.Contains("up - | action - | move center | items [item_maphalf_01]", Scene.Play(Tap, "wait 0.5", Tap, Wait, Back));

        // toolbox[..^1] leaves out the final back press, so the returned string still shows the
        // "Stage' 1" text.
        Assert.Contains("up TextUp | Imouto: \"Stage' 1\" (done) | action back | items [item_maphalf_01 item_toolbox_01]", Scene.Play(toolbox[..^1]));
        Scene.Play(Back);
        Scene.Play(zoom);
        Assert.Contains("up item_toolbox_01 | Ane: \"Common 2\"", Scene.Play(code));
        Assert.True(Scene.Shown("St06_Tool_Open") && !Scene.Shown("St06_Input"));
        Assert.Contains("Ane: \"Stage'' 0\"", Scene.Play(Back, Back, "tap St06_Farmar", Wait));
        Scene.Play(Tap, Wait, Tap, Wait, Tap, Wait);
        Assert.True(Scene.Shown("St06_Hand_02") && !Scene.Shown("St06_Hand_01"));
        Assert.Contains("up - | action - | move center | items [item_maphalf_01]", Scene.Play(Back));

        Assert.Contains("screen 4 \"Balcony\" | up TextUp | Ane: \"Stage''' 0\" (done) | action back", Scene.Play("press btn_center", "wait 2", "press btn_right", "wait 2", "tap Sc04_ZZY", Wait));
        Scene.Play(Back, "tap Sc04_Park", "wait 2", "press btn_left", "wait 5");
        // After the farmer has the toolbox and the grandfather has talked, the grandfather is gone
        // from the balcony.
        Assert.False(Scene.Shown("Sc04_ZZY"));
        Assert.Contains("screen 6 \"Pool\" | up TextUp | Ane: \"Stage'''' 0\"", Scene.Play("wait 0"));
        Assert.Contains("Ane: \"Stage'''' 4\"", Scene.Play(Tap, Wait, Tap, Wait, Back, "wait 3"));
        Assert.True(Scene.Shown("St06_Track_Gone") && !Scene.Shown("St06_Track") && !Scene.Shown("St06_Farmar"));
        Assert.Contains("Ane: \"Clear 0\"", Scene.Play(Tap, Wait, Back, "wait 3"));
        Assert.Contains("Ane: \"Clear 6\"", Scene.Play(Tap, Wait, Tap, Wait, Back, "wait 3"));
        Assert.True(Scene.Shown("St06_Farmar_Door"));
        Assert.Contains("Ane: \"Clear' 0\"", Scene.Play(Tap, Wait, Back, "wait 3"));
        // By the last text the truck's leaving sprite has faded to zero alpha.
        Assert.Equal(0f, SceneLoader.Named("St06_Track_Gone").GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("CLEAR", Scene.Play(Tap, Wait, Back, "wait 3"));
        Scene.Cleared(6);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_farmer_takes_only_the_opened_toolbox_and_answers_each_stage_of_it()
    {
        Scene.Play(intro);
        Assert.Contains("Ane: \"Stage 2\"", Scene.Play("tap St06_Farmar", Wait));
        Scene.Play(Back);
        Scene.Play(toolbox);
        Assert.Contains("Ane: \"Stage 0\"", Scene.Play("press Item_1", "tap St06_Farmar", Wait));
        Scene.Play(Back);
        Scene.Play(zoom);
        Scene.Play(code);
        // With the map half selected (shown by the asterisk) the farmer gives "Stage 0" and keeps
        // nothing. The opened toolbox, selected at 389, is the one he answers.
        Assert.Contains("Ane: \"Stage 0\" (done) | action back | items [item_maphalf_01* item_toolbox_01]", Scene.Play(Back, Back, "press Item_0", "tap St06_Farmar", Wait));
        Assert.Contains("Ane: \"Stage 4\"", Scene.Play(Back, "press Item_1", "tap St06_Farmar", Wait, Tap, Wait, Tap, Wait, Tap, Wait, Back, "tap St06_Farmar", Wait));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_wrong_code_leaves_the_toolbox_locked_and_the_grandfather_waits_for_the_farmer()
    {
        Scene.Play(intro);
        Scene.Play(toolbox);
        Scene.Play(zoom);
        // Tapping the closed lid first, then a dial twice 0.3 seconds apart, leaves the limiter
        // raised until the next wait.
        Scene.Play("tap St06_Tool_Close", "tap St06_Dial_1", "wait 0.3", "tap St06_Dial_1");
        Assert.True(SceneLoader.manager.btn.bottom_limiter);
        Assert.Contains("up item_toolbox_01 | action back", Scene.Play(Wait));
        Assert.False(SceneLoader.manager.btn.bottom_limiter || Scene.Shown("St06_Tool_Open"));
        Assert.True(Scene.Shown("St06_Input"));

        // The two extra Dial_1 taps come before the code. After them the lid stays shut until
        // Tool_Close is tapped, as 408 and 410 check.
        Scene.Play("tap St06_Dial_1", "tap St06_Dial_1");
        Scene.Play(code);
        Assert.Contains("up item_toolbox_01 | action back", Scene.Play(Back));
        Assert.True(Scene.Shown("St06_Tool_Close") && !Scene.Shown("St06_Tool_Open"));
        Scene.Play("tap St06_Tool_Close");
        Assert.True(Scene.Shown("St06_Tool_Open"));

        // Before the farmer has the toolbox, the grandfather answers with the common line and
        // stays on the balcony.
        Assert.Contains("Ane: \"Common 20\"", Scene.Play(Back, Back, "press btn_center", "wait 2", "press btn_right", "wait 2", "tap Sc04_ZZY", Wait));
        Scene.Play(Back, "tap Sc04_Park", "wait 2", "press btn_left", "wait 5");
        Assert.True(Scene.Shown("Sc04_ZZY"));
        Assert.Contains("screen 6 \"Pool\" | up - | action - | move center", Scene.Play("wait 0"));
        Assert.Empty(Engine.errors);
    }
}
