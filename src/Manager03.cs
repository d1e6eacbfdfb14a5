/*
 * Runs stage three as a GameManager subclass. It fades the screen in on start, then turns taps on
 * named 3D objects, text-box buttons, back presses and screen changes into a chain of story steps
 * tracked by int flags. Showing the mother the board leads to the first code input, whose clear
 * signs the board. The second code input unlocks the album; watching it sets album_flg, and
 * showing it to the mother reveals st03_stomp. Using the board on St03_BBA while the stomp shows
 * runs the clear event. Several steps are timed coroutines, and BackBtnAction applies follow-ups
 * that these steps leave pending in the flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Manager03 : GameManager
{
    /// <summary>
    /// Fade components taken from ui.tool in Awake; they are separate from ui.top_fade, which Start
    /// fades on its own first.
    /// </summary>
    UI_Fade top_fade, bottom_fade;

    /// <summary>
    /// Each pair is switched as one: index 0 is active exactly when index 1 is not (see
    /// St03_Board_Open and St03_Album_Open).
    /// </summary>
    public GameObject [] st03_board_open;
    public GameObject [] st03_album_open;
    public GameObject st03_pen;
    public GameObject st03_sign;
    public GameObject st03_stomp;
    public GameObject [] st03_mother_top;
    public GameObject st03_lock;
    /// <summary>
    /// Three photo tweens that WatchAlbum plays in sequence; BackBtnAction resets them once
    /// fade_flg is 1.
    /// </summary>
    public TweenAlpha [] st03_fade_photo;

    public St02_Input st03_input_01;
    public GameObject [] st03_input_btns_01;
    /// <summary>
    /// Handle to the pending delayed check, kept so the next press can stop it before starting a
    /// new one.
    /// </summary>
    IEnumerator invoke_check;

    public St03_Input_02 st03_input_02;
    public GameObject st03_input_obj_02;
    public GameObject [] st03_input_btns_02;
    IEnumerator invoke_check_02;

    // 演出用フラグ
    int bba_talk_flg;
    int mother_talk_flg;
    /// <summary>
    /// 0 until the mother first sees the board, 1 after that talk, 2 once WriteSign starts;
    /// UseBoard branches on it.
    /// </summary>
    int use_board_flg;
    /// <summary>
    /// 1 from GetAlbum until the next back press, which swaps st03_mother_top and moves it to 2.
    /// </summary>
    int album_get_flg;
    /// <summary>
    /// Set to 1 as soon as WatchAlbum starts; UseAlbum only reveals st03_stomp when it is 1.
    /// </summary>
    int album_flg;
    /// <summary>
    /// Set at the end of WatchAlbum and never cleared here, so every later back press applies the
    /// photo reset again.
    /// </summary>
    int fade_flg;

    protected override void Awake()
    {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        // Both stage fades are given their starting value here, before Start reactivates them and
        // runs FadeIn.
        top_fade.Init(0);
        bottom_fade.Init(0);
    }
    protected override IEnumerator Start()
    {
        // The base start finishes first, then the music, the shared ui fade and this stage's own
        // fades run in order; the intro text appears only after the bottom fade coroutine returns.
        yield return StartCoroutine (base.Start());
        AudioController.PlayMusic ("stage");
        yield return StartCoroutine (ui.top_fade.FadeOut (2, 1));
        top_fade.gameObject.SetActive (true);
        bottom_fade.gameObject.SetActive (true);
        // Top and bottom fade in together with the same duration, so waiting on the bottom one is
        // enough.
        StartCoroutine (top_fade.FadeIn (1, 0));
        yield return StartCoroutine (bottom_fade.FadeIn (1, 0));
        AdsBanner(true);
        ScreenActive (true);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 0);
    }
    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string _obj_3d = string.Empty;
        string _obj_2d = string.Empty;
        if (obj3d != null)
        {
            _obj_3d = obj3d.name;
            // Dispatches on the tapped 3D object's name after the base handling; names must match
            // these strings exactly, and any other name does nothing.
            switch (_obj_3d)
            {
                case "St03_Board_Open":
                    St03_Board_Open (false, true);
                    break;
                case "St03_Board_Close":
                    TextClose ();
                    St03_Board_Open (true, true);
                    break;
                case "St03_Album_Open":
                    St03_Album_Open (false, true);
                    break;                
                case "St03_Album_Close":
                    // Watching starts only on the first close, because WatchAlbum sets album_flg
                    // to 1 straight away.
                    if (album_flg == 0)
                        StartCoroutine (WatchAlbum());
                    TextClose ();
                    St03_Album_Open (true, true);
                    break; 
                case "St03_BBA":
                    UseBoard2();
                    break;
                case "Sc01_Mother":
                    // With the album in hand the mother reacts to it; otherwise the board path
                    // runs, which also covers having neither item.
                    if (item.ItemHaving("item_album_01"))
                        UseAlbum();
                    else
                        UseBoard(); 
                    break;
                case "St03_Input_02":
                    TextClose ();
                    break;

                default:
                    break;
            }
        }

        if (obj2d != null)
        {
            _obj_2d = obj2d.name;
        }
    }
    public override void TapBtnAction ()
    {
        base.TapBtnAction();
        // Acts on the gimmic tag of the current text after the base has run; lock_limiter only
        // enables the second lock's collider, and OpenLockAlbum disables it again.
        switch (ui.text.text_gimmic)
        {
            case "get_board":
                GetBoard();
                break;
            case "change_textup":
                UpscreenChange("TextUp");
                break;
            case "up_input":
                UpscreenChange("St03_Input_01");
                break;
            case "get_album":
                GetAlbum();
                break;
            case "lock_limiter":
                st03_input_obj_02.GetComponent<Collider>().enabled = true;
                break;
            case "get_board2":
                GetBoard2();
                St03_Board_Open (true, false);
                break;
            default:   
                break;
        }
        
    }
    public override void BackBtnAction ()
    {
        base.BackBtnAction();
        // clear_flg 1 comes from ClearEvent; moving it to 2 before starting StageClear means only
        // the first back press after the clear text starts it.
        if (clear_flg == 1)
        {
            clear_flg = 2;
            StartCoroutine (StageClear());
        }

        // A board or album left open is switched back silently.
        if (st03_board_open [0].activeSelf)
        {
            St03_Board_Open (false, false);
        }
        if (st03_album_open [0].activeSelf)
        {
            St03_Album_Open (false, false);
        }
        if (bba_talk_flg == 1)
        {
            bba_talk_flg = 2;
            GetBoard();
        }
        // The mother's top-screen objects swap only on the back press right after the album is
        // taken.
        if (album_get_flg == 1)
        {
            album_get_flg = 2;
            st03_mother_top [0].SetActive (false);
            st03_mother_top [1].SetActive (true);
        }
        
        if (fade_flg == 1)
        {
            st03_fade_photo [0].GetComponent <SpriteRenderer>().color = Color.white;
            st03_fade_photo [1].gameObject.SetActive (false);
            st03_fade_photo [2].gameObject.SetActive (false);
        }
    }
    public override void LocationEvent (int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            case 1:
                // MotherEvent sets mother_talk_flg before its first wait, so coming back to screen
                // 1, even during that wait, never replays it.
                if (mother_talk_flg == 0)
                    StartCoroutine (MotherEvent());
                break;
            default:
                break;
        }
    }
    // ボードを手に入れる
    public void GetBoard()
    {
        ItemGet ("item_board_01");
        UpscreenChange("item_board_01");
    }
    // ボードを置く
    public void GetBoard2()
    {
        // Unlike GetBoard, it first puts st03_mother_top back to index 0 before giving the board.
        st03_mother_top [0].SetActive (true);
        st03_mother_top [1].SetActive (false);
        ItemGet ("item_board_01");
        UpscreenChange ("item_board_01");
    }
    // アルバムを手に入れる
    public void GetAlbum()
    {
        album_get_flg = 1;
        ItemGet ("item_album_01");
        UpscreenChange("item_album_01");
    }
    // ボードを使う
    public void UseBoard()
    {
        // First visit with the board sets use_board_flg to 1 and plays the talk; the next visit
        // opens the St03_Input_01 panel; once WriteSign has set 2, or without the board, the last
        // branch's text is shown.
        if (use_board_flg == 0 && item.item_state.Contains ("item_board_01"))
        {
            use_board_flg = 1;
            screen.sc01_mother_face [0].SetActive (false);
            screen.sc01_mother_face [1].SetActive (true);
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage'", 0);
        }else if (use_board_flg == 1 && item.item_state.Contains ("item_board_01"))
        {
            screen.sc01_mother_face [0].SetActive (false);
            screen.sc01_mother_face [1].SetActive (true);
            UpscreenShow("St03_Input_01", "upscreen");
            TextShow("Stage'", 3);
        }else
        {
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage", 2);
        }
    }
    // アルバムを使う アルバムが開くか開いたとき
    public void UseAlbum()
    {
        // Lock gone and album watched uses up the album and shows st03_stomp; lock gone but not
        // yet watched gives a hint; in every other case, including a still-locked album, a third
        // text is shown.
        if (!st03_lock.activeSelf && album_flg == 1 && item.item_state.Contains ("item_album_01"))
        {
            screen.sc01_mother_face [0].SetActive (false);
            screen.sc01_mother_face [1].SetActive (true);
            st03_stomp.SetActive (true);
            ItemUse ("item_album_01");
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage''''", 0);
        }else if (!st03_lock.activeSelf && album_flg == 0 && item.item_state.Contains ("item_album_01"))
        {
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage", 6);
        }
        else
        {
            screen.sc01_mother_face [0].SetActive (false);
            screen.sc01_mother_face [1].SetActive (true);
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage", 4);
        }
    }
    // ボードを使う　有効フラグで可能
    void UseBoard2()
    {
        // The board only finishes the stage once UseAlbum has activated st03_stomp; the item is
        // used before ClearEvent starts.
        if (item.item_state.Contains ("item_board_01") && st03_stomp.activeSelf)
        {
            ItemUse ("item_board_01");
            StartCoroutine (ClearEvent ());
        }else
        {
            UpscreenShow("TextUp", "upscreen");
            TextShow("Stage", 0);
        }
    }

    // アクション
    public void InputAction01 (int num)
    {
        // Both limiters are set on every press and released only by InputClear01 or InputFaild01.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st03_input_01.ToggleInput (num);
        AudioController.Play ("st02_input");
        // Stopping the pending check means a quick series of presses gets a single check 0.5 s
        // after the last one; presses at 0 s and 0.3 s give one check at 0.8 s.
        if (invoke_check != null)
        {
            StopCoroutine (invoke_check);
        }
        invoke_check = CheckInvoke();
        StartCoroutine (invoke_check);
    }
    // クリアイベント
    public void InputClear01 ()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
        StartCoroutine (WriteSign());
    }
    // 失敗イベント
    public void InputFaild01 ()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    // クリア用
    IEnumerator CheckInvoke ()
    {
        yield return new WaitForSeconds (0.5f);
        st03_input_01.ToggleCheck();
    }

    // アクション
    public void InputAction02 (int num)
    {
        // Same delayed check as InputAction01, but with its own handle so the two inputs never
        // cancel each other's check.
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st03_input_02.ToggleInput (num);
        AudioController.Play ("st02_input");
        if (invoke_check_02 != null)
        {
            StopCoroutine (invoke_check_02);
        }
        invoke_check_02 = CheckInvoke02();
        StartCoroutine (invoke_check_02);
    }
    // クリアイベント
    public void InputClear02 ()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
        StartCoroutine (OpenLockAlbum());
    }
    // 失敗イベント
    public void InputFaild02 ()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    // クリア用
    IEnumerator CheckInvoke02 ()
    {
        yield return new WaitForSeconds (0.5f);
        st03_input_02.ToggleCheck();
    }


    public void St03_Board_Open (bool open, bool sound = true)
    {
        // Code-driven switches pass sound false so only player actions play the sound.
        if (sound)
            AudioController.Play ("st03_board");
        st03_board_open [0].SetActive (open);
        st03_board_open [1].SetActive (!open);
    }
    public void St03_Album_Open (bool open, bool sound = true)
    {
        if (sound)
            AudioController.Play ("st03_album");
        st03_album_open [0].SetActive (open);
        st03_album_open [1].SetActive (!open);
    }
    IEnumerator MotherEvent ()
    {
        // Set before the wait so a second LocationEvent during it cannot start the event again.
        mother_talk_flg = 1;
        EventMode (true);
        yield return new WaitForSeconds (0.5f);
        EventMode (false);
        screen.sc01_mother_face [0].SetActive (false);
        screen.sc01_mother_face [1].SetActive (true);
        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro'", 0);
    }
    IEnumerator WriteSign ()
    {
        // Set at once so UseBoard stops offering the input panel during and after the signing.
        use_board_flg = 2;
        EventMode(true);
        yield return new WaitForSeconds (1);
        UpscreenClose();        
        // The board is shown open without sound; 0.5 s later the pen hides while the sign fades
        // in, and 2 s after that the board is used up and the pen restored.
        St03_Board_Open (true, false);
        UpscreenShow("item_board_01", "upscreen");
        yield return new WaitForSeconds (0.5f);
        AudioController.Play ("st03_pen");
        st03_pen.SetActive (false);
        st03_sign.GetComponent <TweenAlpha>().PlayForward ();
        yield return new WaitForSeconds (2);
        ItemUse ("item_board_01");
        EventMode(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Stage''", 0);
        st03_pen.SetActive (true);
    }
    IEnumerator OpenLockAlbum ()
    {
        EventMode(true);
        AudioController.Play ("unlock_01");
        yield return new WaitForSeconds (1);
        EventMode(false);
        UpscreenClose();  
        UpscreenShow("item_album_01", "upscreen");    
        TextShow("Common", 2);
        // With st03_lock inactive UseAlbum can pass; the lock's collider goes off and
        // st03_album_open[1] becomes tappable.
        st03_lock.SetActive (false);
        st03_input_obj_02.GetComponent<Collider>().enabled = false;
        st03_album_open [1].GetComponent<Collider>().enabled = true;
    }

    IEnumerator WatchAlbum()
    {
        // Set before any wait so the album-close guard in Gimmic cannot start a second viewing.
        album_flg = 1;
        EventMode(true);
        yield return new WaitForSeconds (2);
        // Photos 0 and 1 fade forward together; after 3 s photo 1 reverses while photo 2 plays,
        // and 3 s later control returns with the text, 8 s in all.
        st03_fade_photo [0].PlayForward();
        st03_fade_photo [1].PlayForward();
        yield return new WaitForSeconds (3);
        st03_fade_photo [1].PlayReverse();
        st03_fade_photo [2].PlayForward();
        yield return new WaitForSeconds (3);
        EventMode(false);
        TextShow("Stage'''", 0);
        fade_flg = 1;
    }
    IEnumerator ClearEvent ()
    {
        // This value is what BackBtnAction waits for before starting StageClear.
        clear_flg = 1;
        UpscreenClose();
        // The blocker stays active and the move tool stays hidden; nothing here turns them back.
        screen.blocker.SetActive(true);
        ui.tool.move.obj.SetActive(false);
        StartCoroutine (top_fade.FadeOut (1.5f, 1));
        yield return StartCoroutine (bottom_fade.FadeOut (1.5f, 1));
        // The near-zero duration brings the bottom screen back almost at once for the clear text,
        // while top_fade is left as its FadeOut set it.
        yield return StartCoroutine (bottom_fade.FadeIn (0.001f, 0));
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);
    }

}
