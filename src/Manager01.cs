/*
 * Runs stage one of a room-escape puzzle on top of GameManager. It fades the screen in at start,
 * then sends each tapped 3D object, by its name, to a handler, and tracks items through ItemGet,
 * ItemUse and item.item_state. Handlers either swap items and show an item panel with text, or
 * start coroutines that lock input with EventMode(true), play a sound or light sequence, then
 * unlock and enable the collider of the next object to search. The St01_Input keypad calls back
 * into InputAction01, InputClear01 and InputFaild01, while clear_flg walks the ending from
 * GetLetter through two back-button presses to StageClear.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Manager01 : GameManager
{

    /// <summary>
    /// Fade components on the top and bottom tool bars, fetched in Awake from ui, so they stay null
    /// until base.Awake has run.
    /// </summary>
    private UI_Fade top_fade, bottom_fade;

    /// <summary>
    /// In st01_compact_switch, index 0 is the resting switch frame and index 1 the pressed one, as
    /// Compact_Open shows 1 for 0.1 seconds before going back to 0.
    /// </summary>
    public GameObject[] st01_compact_open, st01_compact_switch;
    public GameObject st01_doll;
    public GameObject st01_key;
    public GameObject st01_cutter;
    public GameObject st01_tape;
    public GameObject st01_lock;
    public GameObject st01_compact;
    public GameObject st01_light;
    /// <summary>
    /// Row of keypad lights: OpenLockCompact chases through all of them twice and FaildAction01
    /// blinks only index 0, so it needs at least one element.
    /// </summary>
    public GameObject[] st01_lights;
    public GameObject st01_compact_inside;

    public St01_Input st01_input;
    public GameObject st01_input_obj;
    /// <summary>
    /// Indexed by the same number that is then passed to St01_Input.TenkeyInput, and each entry
    /// needs a Collider and a SpriteRenderer for BtnAction01.
    /// </summary>
    public GameObject[] st01_input_btns;

    /// <summary>
    /// Set to 1 by GetDoll and to 2 by GetKey.
    /// </summary>
    private int get_doll_flg;

    protected override void Awake()
    {
        base.Awake();

        // Must come after base.Awake. Both fades start from Init(0) so Start can run their FadeIn.
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();

        top_fade.Init(0);
        bottom_fade.Init(0);
    }

    protected override IEnumerator Start()
    {
        // Waits for the base setup to finish before any music or fade starts.
        yield return StartCoroutine(base.Start());

        AudioController.PlayMusic("stage");

        // Waits for the full-screen fade first. Then both bar fades run side by side; only the
        // bottom one is awaited, which works because both last 1.0 second.
        yield return StartCoroutine(ui.top_fade.FadeOut(2.0f, 1));

        top_fade.gameObject.SetActive(true);
        bottom_fade.gameObject.SetActive(true);

        StartCoroutine(top_fade.FadeIn(1.0f, 0));

        yield return StartCoroutine(bottom_fade.FadeIn(1.0f, 0));


        // Banner, screen input and the intro text come only after the bars have faded in.
        AdsBanner(true);

        ScreenActive(true);

        UpscreenShow("TextUp", "upscreen");
        TextShow("Intro", 0);
    }

    protected override void StageUpdate()
    {
        base.StageUpdate();

    }

    /// <summary>
    /// ギミック調査
    /// </summary>
    /// <param name="obj3d"></param>
    /// <param name="obj2d"></param>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);

        string log3d = string.Empty, log2d = string.Empty;
        if (obj3d != null)
        {
            log3d = obj3d.name;
            // Matches on the exact GameObject name, so renaming a scene object drops it to the
            // default case, which does nothing.
            switch (log3d)
            {
                case "St01_Doll":
                    GetDoll();
                    break;
                case "St01_Cutter":
                    GetCutter();
                    break;
                case "Up_Cutter_01":
                    GetCutter2();
                    break;
                case "St01_Use_Cutter":
                    UseCutter();
                    break;
                case "St01_Key":
                    GetKey();
                    break;
                case "St01_Lock":
                    UseKey();
                    break;
                case "St01_Compact":
                    GetCompact();
                    break;
                case "St01_Switch_01":
                    // Closes any open text before the switch coroutine shows the open compact
                    // panel.
                    TextClose();
                    StartCoroutine(Compact_Open());
                    break;
                case "St01_Light":
                    RemoveCompactTop();
                    break;
                case "St01_Hint_01":
                    TextShow("Stage", 0);
                    break;
                case "St01_Hint_02":
                    TextShow("Stage", 2);
                    break;
                case "St01_Letter":
                    GetLetter();
                    break;
                // The shelf gives Stage 10 once item_key_01 is held, and the generic Common 0 text
                // otherwise.
                case "Sc00_Shelf_Close":
                    if (item.item_state.Contains("item_key_01"))
                    {
                        TextShow("Stage", 10);
                    }
                    else
                    {
                        TextShow("Common", 0);
                    }
                    break;
                default:
                    break;
            }
        }
        if (obj2d != null)
        {
            log2d = obj2d.name;
            switch (log2d)
            {
                default:
                    break;
            }
        }
    }

    public override void TapBtnAction()
    {
        base.TapBtnAction();

        switch (ui.text.text_gimmic)
        {
            default:
                break;
        }
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        // Once GetLetter has set clear_flg to 1, the first press opens the letter and the second
        // starts StageClear. Presses after that do nothing here. The flag advances before each
        // coroutine starts, so each press moves exactly one step.
        if (clear_flg == 1)
        {
            clear_flg = 2;
            StartCoroutine(OpenLetter());
        }
        else if (clear_flg == 2)
        {
            clear_flg = 3;
            StartCoroutine(StageClear());
        }
    }

    /// <summary>
    /// ロケーション調査
    /// </summary>
    /// <param name="screen_num"></param>
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);

        switch (screen_num)
        {
            default:
                break;
        }
    }

    /// <summary>
    /// アイテム：人形を取得
    /// </summary>
    public void GetDoll()
    {
        // Hides the scene doll and adds item_doll_01. UpscreenClose runs before UpscreenShow so
        // the new item panel replaces whatever was open.
        get_doll_flg = 1;

        st01_doll.SetActive(false);
        ItemGet("item_doll_01", true);
        UpscreenClose();
        UpscreenShow("item_doll_01", "item");
        TextShow("Item'", 0);
    }

    /// <summary>
    /// アイテム：カッターを取得
    /// </summary>
    public void GetCutter()
    {
        st01_cutter.SetActive(false);
        ItemGet("item_cutter_01", true);
        UpscreenClose();
        UpscreenShow("item_cutter_01", "item");
        TextShow("Item", 2);
    }

    /// <summary>
    /// アイテム：カッター(2つ目)を取得
    /// </summary>
    public void GetCutter2()
    {
        // Trades item_cutter_01 for item_cutter_02; UseCutter opens the tape only with
        // item_cutter_02.
        ItemUse("item_cutter_01");

        ItemGet("item_cutter_02", true);
        UpscreenClose();
        UpscreenShow("item_cutter_02", "item");

        TextShow("Item", 4);
    }

    /// <summary>
    /// アイテム：鍵を取得
    /// </summary>
    public void GetKey()
    {
        get_doll_flg = 2;
        // Turns off btn.item_limiter, then hands over item_doll_01 in exchange for item_key_01.
        btn.item_limiter = false;

        st01_key.SetActive(false);

        ItemUse("item_doll_01");
        ItemGet("item_key_01", true);
        UpscreenClose();
        UpscreenShow("item_key_01", "item");
        TextShow("Item''", 0);
    }

    /// <summary>
    /// アイテム：コンパクトを取得
    /// </summary>
    public void GetCompact()
    {
        st01_compact.SetActive(false);

        ItemGet("item_compact_01", true);
        UpscreenClose();
        UpscreenShow("item_compact_01", "item");

        TextShow("Item", 0);
    }

    /// <summary>
    /// 戸棚に鍵を使う
    /// </summary>
    public void UseKey()
    {
        // The key is consumed only when held, and OpenLockCabinet does the unlocking; without it
        // the generic Common 0 text shows.
        if (item.item_state.Contains("item_key_01"))
        {
            ItemUse("item_key_01");
            StartCoroutine(OpenLockCabinet());
        }
        else
        {
            TextShow("Common", 0);
        }
    }

    /// <summary>
    /// テープ(段ボール)にカッターを使う
    /// </summary>
    public void UseCutter()
    {
        // Checked in order: item_cutter_02 opens the tape, item_cutter_01 alone gives Stage 8, and
        // no cutter gives Stage 4.
        if (item.item_state.Contains("item_cutter_02"))
        {
            ItemUse("item_cutter_02");
            StartCoroutine(OpenTapeCardboard());
        }
        else if (item.item_state.Contains("item_cutter_01"))
        {
            TextShow("Stage", 8);
        }
        else
        {
            TextShow("Stage", 4);
        }
    }

    /// <summary>
    /// 手紙を取得
    /// </summary>
    public void GetLetter()
    {
        // Hides the top tool bar and shows the clear text. Setting clear_flg to 1 hands the rest
        // of the ending to BackBtnAction.
        ui.tool.top.obj.SetActive(false);
        UpscreenClose();
        UpscreenShow("TextUp", "upscreen");
        TextShow("Clear", 0);

        clear_flg = 1;
    }

    /// <summary>
    /// ポータブルテンキー切り替え1
    /// </summary>
    /// <param name="num"></param>
    public void InputAction01(int num)
    {
        // Runs as a coroutine so the 0.1 second button flash does not block.
        StartCoroutine(BtnAction01(num));
    }

    /// <summary>
    /// ポータブルテンキー成功1
    /// </summary>
    public void InputClear01()
    {
        // Target of St01_Input's clear event.
        StartCoroutine(OpenLockCompact());
    }

    /// <summary>
    /// ポータブルテンキー失敗1
    /// </summary>
    public void InputFaild01()
    {
        // Target of St01_Input's faild event.
        StartCoroutine(FaildAction01());
    }

    /// <summary>
    /// ポータブルテンキー切り替える処理1
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    private IEnumerator BtnAction01(int num)
    {
        AudioController.Play("st01_btn");

        // Every button collider is off during the flash so a second tap cannot start an
        // overlapping one. They come back on before the digit reaches St01_Input.
        for (int i = 0; i < st01_input_btns.Length; i++)
        {
            st01_input_btns[i].GetComponent<Collider>().enabled = false;
        }

        st01_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        st01_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;

        for (int i = 0; i < st01_input_btns.Length; i++)
        {
            st01_input_btns[i].GetComponent<Collider>().enabled = true;
        }

        // The number goes to the keypad only after the flash, so any clear or faild event it fires
        // runs 0.1 seconds after the tap.
        st01_input.TenkeyInput(num);
    }

    /// <summary>
    /// ポータブルテンキー失敗する処理1
    /// </summary>
    /// <returns></returns>
    private IEnumerator FaildAction01()
    {
        // Blocks input, waits 0.5 seconds, then blinks st01_lights[0] three times at 0.2 seconds
        // on and 0.2 off. That is 1.7 seconds in all before input returns and Common 4 shows.
        EventMode(true);
        for (int i = 0; i < st01_input_btns.Length; i++)
        {
            st01_input_btns[i].GetComponent<Collider>().enabled = false;
        }

        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 3; i++)
        {
            AudioController.Play("st01_btn");
            st01_lights[0].SetActive(true);
            yield return new WaitForSeconds(0.2f);
            st01_lights[0].SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }

        for (int i = 0; i < st01_input_btns.Length; i++)
        {
            st01_input_btns[i].GetComponent<Collider>().enabled = true;
        }
        EventMode(false);
       TextShow("Common", 4);
    }

    /// <summary>
    /// コンパクト開閉
    /// </summary>
    /// <returns></returns>
    public IEnumerator Compact_Open()
    {
        // Shows the pressed frame for 0.1 seconds, then the resting frame, then the open compact
        // panel with its sound.
        st01_compact_switch[0].SetActive(false);
        st01_compact_switch[1].SetActive(true);
        yield return new WaitForSeconds(0.1f);
        st01_compact_switch[0].SetActive(true);
        st01_compact_switch[1].SetActive(false);
        AudioController.Play("st01_open_compact");
        UpscreenShow("St01_Compact_Open", "soundoff");
    }

    /// <summary>
    /// コンパクトの蓋を外す
    /// </summary>
    public void RemoveCompactTop()
    {
        // Hides the keypad and the light and reveals the inside of the compact.
        TextClose();
        AudioController.Play("st01_open_compact");
        st01_input_obj.SetActive(false);
        st01_light.SetActive(false);
        st01_compact_inside.SetActive(true);
    }

    /// <summary>
    /// テープ段ボールを開ける
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenTapeCardboard()
    {
        // Input is blocked for the 1.0 second cutting sound. Afterwards the tape is hidden and
        // up_screen.sc00_box[1] gets its collider, so the box can be searched.
        EventMode(true);

        AudioController.Play("st01_cutting");
        yield return new WaitForSeconds(1.0f);

        EventMode(false);
        TextShow("Stage", 6);

        st01_tape.SetActive(false);
        up_screen.sc00_box[1].GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// 戸棚の鍵を開ける
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenLockCabinet()
    {
        // Input is blocked for 1.5 seconds of unlock sound. Afterwards the lock is hidden and
        // up_screen.sc00_cabinet[1] becomes tappable.
        EventMode(true);

        AudioController.Play("unlock_01");
        yield return new WaitForSeconds(1.5f);

        EventMode(false);
        TextShow("Common", 2);

        st01_lock.SetActive(false);
        up_screen.sc00_cabinet[1].GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// コンパクトのロックを解除
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenLockCompact()
    {
        // After 0.5 seconds the lights chase along st01_lights twice, one step every 0.0684
        // seconds, so a pass over n lights lasts n × 0.0684 seconds; 5 lights give 0.342. After
        // that, st01_light blinks three times at 0.1 seconds and stays on.
        EventMode(true);

        yield return new WaitForSeconds(0.5f);

        AudioController.Play("st01_compact");
        st01_lights[0].SetActive(true);
        yield return new WaitForSeconds(0.0684f);
        for (int i = 1; i < st01_lights.Length; i++)
        {
            st01_lights[i].SetActive(true);
            st01_lights[i - 1].SetActive(false);
            yield return new WaitForSeconds(0.0684f);
        }

        // Turns off the last light so the second pass starts from index 0 with only one light lit.
        st01_lights[st01_lights.Length - 1].SetActive(false);
        st01_lights[0].SetActive(true);
        yield return new WaitForSeconds(0.0684f);
        for (int i = 1; i < st01_lights.Length; i++)
        {
            st01_lights[i].SetActive(true);
            st01_lights[i - 1].SetActive(false);
            yield return new WaitForSeconds(0.0684f);
        }

        st01_lights[st01_lights.Length - 1].SetActive(false);

        for(int i=0; i < 3; i++)
        {
            st01_light.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            st01_light.SetActive(false);
            yield return new WaitForSeconds(0.1f);
        }

        st01_light.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        EventMode(false);
        TextShow("Stage", 12);

        // The collider is enabled only after the whole sequence. A tapped object named St01_Light
        // goes to RemoveCompactTop.
        st01_light.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// 手紙を開いて表示
    /// </summary>
    /// <returns></returns>
    private IEnumerator OpenLetter()
    {
        // Blocks the screen and hides the move bar, then fades both bars out together over 1.5
        // seconds.
        screen.blocker.SetActive(true);
        ui.tool.move.obj.SetActive(false);

        StartCoroutine(top_fade.FadeOut(1.5f, 1));
        yield return StartCoroutine(bottom_fade.FadeOut(1.5f, 1));

        AudioController.Play("st01_paper");
        UpscreenShow("St01_Letter_Open", "soundoff");

        yield return new WaitForSeconds(1.0f);
        // After the letter has shown for 1 second, the bottom bar returns almost at once with a
        // 0.001 second fade so the clear text can appear.
        yield return StartCoroutine(bottom_fade.FadeIn(0.001f, 0));

        TextShow("Clear'", 0);

        st01_lock.SetActive(false);
        up_screen.sc00_cabinet[1].GetComponent<Collider>().enabled = true;
    }

}
