/*
 * Plays the Ending scene from Program.Start until it switches back to Title, feeding Scene.Play
 * waits and button presses and checking parts of the text it returns. Between steps it checks
 * which faces and result objects are active, the alpha factor of tweened characters, the store
 * address opened and that Engine.errors is empty at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The Ending: each back after a text runs the next step; the text tags switch the faces.
public class EndingTests
{
    /// <summary>
    /// Gives the active flags of the named objects in the order given, so an expected { false,
    /// true, false } means only the second face is shown.
    /// </summary>
    private static bool[] Shown(params string[] names)
    {
        return names.Select(n => SceneLoader.Named(n).activeSelf).ToArray();
    }

    [Fact]
    public void Ending_plays_from_its_start_to_the_review_prompt()
    {
        Engine.Reset();
        Program.Start("Ending");
        Assert.Contains("up TextUp | Ane: \"Ending 0\" (done) | action tap", Scene.Play("wait 4"));
        // After the 4 seconds waited, Deco_0 must already stand at factor 1.
        Assert.Equal(1f, SceneLoader.Named("Deco_0").GetComponent<TweenAlpha>().factor);
        Scene.Play("press btn_tap");
        Assert.Equal(new[] { false, true, false }, Shown("Face_01_0", "Face_01_1", "Face_01_2"));
        Assert.Contains("Ane: \"Ending 2\" (done) | action back", Scene.Play("press btn_tap", "press btn_tap", "wait 1"));
        Assert.Equal(new[] { false, false, true }, Shown("Face_01_0", "Face_01_1", "Face_01_2"));

        // Back after the last text empties the upper text and the action, which show as dashes,
        // before the next part starts.
        Assert.Contains("up - | action -", Scene.Play("press btn_back"));
        Assert.Contains("up TextUp | Ane: \"Ending' 0\" (done) | action tap", Scene.Play("wait 2.5"));
        Assert.Equal(1f, SceneLoader.Named("Chara_01_1").GetComponent<TweenAlpha>().factor);
        Assert.Contains("Imouto: \"Ending' 1\" (done) | action back", Scene.Play("press btn_tap", "wait 1"));
        Assert.Equal(new[] { false, true }, Shown("Chara_02_0", "Chara_02_1"));

        Assert.Contains("up TextUp | Ane: \"Ending'' 0\" (done)", Scene.Play("press btn_back", "wait 6.5"));
        Assert.Equal(new[] { 0f, 1f, 1f }, new[] { "Chara_01_2", "Chara_01_3", "Chara_02_1" }.Select(n => SceneLoader.Named(n).GetComponent<TweenAlpha>().factor));
        Scene.Play("press btn_tap", "wait 1");
        Assert.Equal(new[] { true, false, false }, Shown("Face_01_0", "Face_01_1", "Face_01_2"));

        // The fourth part ends with the Result object active, the screen the review prompt grows
        // from.
        Assert.Contains("up TextUp | Ane: \"Ending''' 0\" (done)", Scene.Play("press btn_back", "wait 2.5"));
        Assert.True(SceneLoader.Named("Result").activeSelf);
        Scene.Play("press btn_tap", "wait 1", "press btn_back");
        Assert.Equal(new[] { true, false, false, false }, Shown("Result_Thanks", "Result_Review", "Btn_Frame_0", "Btn_Frame_1"));
        // Once the 3 seconds pass, the review prompt with its two frame buttons replaces the
        // thanks text, and back is refused, the refusal being the whole text Play returns.
        Assert.Equal("btn_back can't be pressed now", Scene.Play("wait 3", "press btn_back"));
        Assert.Equal(new[] { true, true, true }, Shown("Result_Review", "Btn_Frame_0", "Btn_Frame_1"));
        Scene.Play("press Btn_Frame_0");
        // Btn_Frame_0 opens the store address, while Btn_Frame_1 and a 2 second wait lead to the
        // Title scene.
        Assert.Equal("https://store.example/app", Application.opened_urls.Last());
        Scene.Play("press Btn_Frame_1", "wait 2");
        Assert.Equal("Title", Engine.scene);
        Assert.Empty(Engine.errors);
    }
}
