/*
 * Plays Stage03 through scripted input: the constructor starts the stage and gets past its
 * opening, and each test feeds command strings to Scene.Play and checks the returned status line
 * with Assert.Contains. MotherTalk and ToTheDials are shared lead-ins, and Taps issues several
 * taps back to back before a single wait. The first test runs the whole stage to the clear. The
 * others check the branches: talking to the mother before and after the board is selected, wrong
 * dial and lock codes, and the grandmother refusing an unstamped board.
 */
using UnityEngine;
using Xunit;

// Stage03: the board's dials (1302) for the mother's sign, the album's lock (201) and its photos,
// the mother's stamp, and the grandmother who takes the board.
public class Stage03Tests
{
    /// <summary>
    /// Set from Scene.Begin's result so tests can read the clear flag, the answer text and the
    /// button limiters directly.
    /// </summary>
    private readonly GameManager game;

    public Stage03Tests()
    {
        // After this opening script every test starts at the same point, just before the mother's
        // first talk.
        game = Scene.Begin("Stage03", "wait 6", "press btn_tap", "wait 1", "press btn_back");
    }

    // The mother's talk the first time on screen 1: it hands over the board, then back to TextUp.
    private static string MotherTalk()
    {
        // Later calls depend on this being the first talk: once it has happened, tapping the
        // mother gives the short "Stage 2" line instead.
        return Scene.Play("press btn_left", "wait 1", "press btn_tap", "wait 1", "press btn_tap", "wait 1");
    }

    // From the talk to the board's dials, the board selected and shown to the mother.
    private static string ToTheDials()
    {
        MotherTalk();
        return Scene.Play("press btn_back", "press Item_0", "tap Sc01_Mother", "wait 1", "press btn_tap", "wait 1");
    }

    /// <summary>
    /// Every tap is sent through Program.Command with no wait between taps. The single 0.6 second
    /// wait afterwards produces the status string that is returned.
    /// </summary>
    private static string Taps(params string[] names)
    {
        foreach (string name in names) Program.Command("tap " + name);
        return Scene.Play("wait 0.6");
    }

    [Fact]
    public void Stage03_plays_from_its_start_to_the_clear()
    {
        Assert.Contains("screen 1 \"Mother\" | up TextUp | Ane: \"Intro' 2\" (done) | action back | items [item_board_01]", MotherTalk());
        Assert.Contains("up St03_Input_01 | Imouto: \"Stage' 1\" (done) | action back | items [item_board_01*]",
            Scene.Play("press btn_back", "press Item_0", "tap Sc01_Mother", "wait 1", "press btn_tap", "wait 1"));
        // Dial_0 gets one tap, Dial_1 three, Dial_2 none and Dial_3 two, which sets the dials to
        // 1, 3, 0, 2: the 1302 named in the header.
        Taps("St03_Dial_0", "St03_Dial_1", "St03_Dial_1", "St03_Dial_1", "St03_Dial_3", "St03_Dial_3");
        Assert.Contains("up TextUp | Ane: \"Stage'' 0\" (done) | action tap | items []", Scene.Play("wait 4"));
        Assert.Equal(1f, SceneLoader.Named("St03_Sign").GetComponent<SpriteRenderer>().color.a);
        Assert.Contains("up item_album_01 | Ane: \"Stage'' 2\" (done) | action back | items [item_album_01]",
            Scene.Play("press btn_tap", "wait 1", "press btn_tap", "wait 1"));

        Scene.Play("press btn_back");
        // Key_0 gets two taps, Key_1 none and Key_2 one, giving 2, 0, 1: the album's 201.
        Taps("St03_Key_0", "St03_Key_0", "St03_Key_2");
        Assert.Contains("up item_album_01 | Ane: \"Common 2\" (done)", Scene.Play("wait 2"));
        Assert.Contains("Ane: \"Stage''' 0\" (done)", Scene.Play("press btn_back", "tap St03_Album_Close", "wait 9"));
        Assert.Contains("up item_board_01 | Imouto: \"Stage'''' 1\" (done) | action back | items [item_board_01]",
            Scene.Play("press btn_back", "press btn_back", "press Item_0", "tap Sc01_Mother", "wait 1", "press btn_tap", "wait 1"));
        // The stamp object is visible only after the board has been handed to the mother again
        // with the photos seen.
        Assert.True(SceneLoader.Named("St03_Stomp").activeSelf);

        Assert.Contains("screen 2 \"Living\" | up TextUp | Ane: \"Clear 0\" (done) | action back | items []",
            Scene.Play("press btn_back", "press btn_back", "press btn_left", "press Item_0", "tap St03_BBA", "wait 2.5"));
        Assert.Contains("CLEAR", Scene.Play("press btn_back", "wait 3"));
        Scene.Cleared(3);
        Assert.Contains("1302", game.answer_dl);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_mother_talks_once_and_opens_the_dials_only_for_the_selected_board()
    {
        MotherTalk();
        Assert.Contains("up TextUp | Ane: \"Stage 2\" (done) | action back | items [item_board_01]", Scene.Play("press btn_back", "tap Sc01_Mother", "wait 1"));
        Assert.Contains("screen 1 \"Mother\" | up - ", Scene.Play("press btn_back", "press btn_right", "press btn_left", "wait 1"));
        Assert.Contains("up TextUp | Ane: \"Stage' 0\"", Scene.Play("press Item_0", "tap Sc01_Mother", "wait 1"));
        // After stepping away and back, the dials open only once Item_0 is selected, and a second
        // showing gives the later "Stage' 3" line.
        Assert.Contains("up St03_Input_01 | Imouto: \"Stage' 3\" (done)", Scene.Play("press btn_tap", "wait 1", "press btn_back", "press btn_back", "tap Sc01_Mother", "wait 1"));
    }

    [Fact]
    public void A_wrong_code_keeps_either_lock_shut_and_the_mother_waits_for_the_photos()
    {
        ToTheDials();
        Assert.Contains("up St03_Input_01 | Imouto: \"Stage' 1\" (done) | action back | items [item_board_01*]", Taps("St03_Dial_0", "St03_Dial_1"));
        // Both limiters are clear once Taps' 0.6 second wait is over, so the dials take input
        // again after a wrong code.
        Assert.False(game.btn.bottom_limiter || game.btn.top_limiter);
        Taps("St03_Dial_1", "St03_Dial_1", "St03_Dial_3", "St03_Dial_3");
        Scene.Play("wait 4", "press btn_tap", "wait 1", "press btn_tap", "wait 1", "press btn_back");

        Assert.Contains("up item_album_01 | action back | items [item_album_01]", Taps("St03_Key_1"));
        Assert.True(SceneLoader.Named("St03_Lock").activeSelf);
        Assert.False(SceneLoader.Named("St03_Album_Close").GetComponent<Collider>().enabled);
        Assert.Contains("up TextUp | Ane: \"Stage 4\"", Scene.Play("press btn_back", "press Item_0", "tap Sc01_Mother", "wait 1"));

        Scene.Play("press btn_back", "press Item_0", "press Item_0");
        // The album zoom is reopened first so these key taps reach the lock; the "Common 2" line
        // that follows marks the lock as open.
        Taps("St03_Key_1", "St03_Key_1", "St03_Key_0", "St03_Key_0", "St03_Key_2");
        Assert.Contains("up item_album_01 | Ane: \"Common 2\"", Scene.Play("wait 2"));
        Assert.Contains("up TextUp | Ane: \"Stage 6\"", Scene.Play("press btn_back", "press btn_back", "tap Sc01_Mother", "wait 1"));
    }

    [Fact]
    public void The_grandmother_takes_the_board_only_once_it_is_stamped()
    {
        MotherTalk();
        Assert.Contains("screen 2 \"Living\" | up TextUp | Ane: \"Stage 0\" (done) | action back | items [item_board_01*]",
            Scene.Play("press btn_back", "press btn_left", "press Item_0", "tap St03_BBA", "wait 1"));
        // Showing the board before it is stamped gets only a line from the grandmother and leaves
        // the clear flag at zero.
        Assert.Equal(0, game.clear_flg);
    }
}
