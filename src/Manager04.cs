/*
 * Runs the puzzle flow for one stage as a GameManager subclass. Gimmic reacts to objects by their
 * names, TapBtnAction reacts to the tag in ui.text.text_gimmic, BackBtnAction reacts to the back
 * button, and LocationEvent reacts to screen numbers. Progress is kept in integer flags
 * (firstmove, get_box, check_ditch, return_rod) that these handlers move forward one step at a
 * time, so the text shown later depends on which taps and back presses came first. Timed sequences
 * run as coroutines, and most of them hold EventMode on during their waits. Code entry goes
 * through st04_input_01: InputAction01 forwards each press, and InputClear01 or InputFaild01
 * releases the button limiters afterwards.
 */
using System.Collections;
using UnityEngine;

public class Manager04 : GameManager 
{
    // public変数 //
    public GameObject[]     st04_box_open;                  // st04 鍵BOX開閉
    public GameObject[]     st04_light;                     // st04 懐中電灯
    public GameObject[]     st04_ring;                      // st04 輪っか(引っ掛け有り無し)
    public GameObject       sc04_rod;                       // sc04 反射材
    public GameObject       st04_tuto_move;                 // st04 移動誘導
    public GameObject[]     st04_light_switch;              // st04 電源スイッチ
    public GameObject[]     st04_ditch_light;               // st04 用水路ライト
    public GameObject       st04_ditchinside;               // st04 用水路の中
    public TweenPosition    st04_hook;                      // st04 エサ
    public GameObject       st04_hook_ring;                 // st04 エサの輪っか
    public GameObject       st04_up_keytag;                 // st04 UP 鍵タグ
    public GameObject[]     st04_move_rings;                // St04 鍵タグ移動
    public SpriteController st04_tag_01;                    // アニメ制御
    public SpriteController[] st04_tag_02;                  // アニメ制御(class02)
    public SpriteController[] st04_tag_03;                  // アニメ制御(class03)
    public GameObject       st04_blur;                      // st04 ぶれ
    public St02_Input       st04_input_01;                  // st04 入力スプリクト
    public GameObject[]     st04_input_btns_01;             // st04 入力ボタン
    public GameObject       st04_input_obj_01;              // st04 入力コライダー親
    // Private変数 //
    private UI_Fade top_fade;                               // UIフェード
    private UI_Fade bottom_fade;                            // UIフェード
    /// <summary>
    /// Holds the CheckInvoke that is waiting to run, so that a new press can stop it before
    /// starting a fresh one.
    /// </summary>
    IEnumerator     invoke_check;                           // CheckInvokeコルーチン
    // Gimmicフラグ
    private int     firstmove;                              // 1回目スクリーン入場
    /// <summary>
    /// Goes from 0 to 1 on the first Sc04_ZZY tap, and from 1 to 2 on the next back press. Only the
    /// 0 value changes which text is shown.
    /// </summary>
    private int     get_box;                                // BOX入手
    /// <summary>
    /// Steps from 0 to 1 when UseRod runs without the rod, to 2 on the next Sc04_ZZY tap, and to 3
    /// on the next back press.
    /// </summary>
    private int     check_ditch;                            // 溝確認
    /// <summary>
    /// GetRing sets this to 1. Each later back press moves it one step: 1→2 shows a text, and 2→3
    /// starts ReturnRod.
    /// </summary>
    private int     return_rod;                             // 反射材返却

    /// <summary>
    /// Caches the top and bottom UI fades and calls Init on them here, before Start runs their
    /// fades.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init();
        bottom_fade.Init();
    }

    /// <summary>
    /// Waits for the base setup first. It then fades the black screen out over 2 seconds and fades
    /// both UI bars in. Ads, field control and the intro text are enabled only after that.
    /// </summary>
    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        AudioController.PlayMusic("stage");
        yield return StartCoroutine(ui.top_fade.FadeOut(2));            // 黒画面フェードアウト
        top_fade.gameObject.SetActive(true);                            // UIフェード開始
        bottom_fade.gameObject.SetActive(true);                         // UIフェード開始
        // The top fade is not awaited. It runs next to the bottom fade, which has the same 1
        // second length, so waiting on the bottom fade covers both.
        StartCoroutine(top_fade.FadeIn(1));                             // UIフェードイン
        yield return StartCoroutine(bottom_fade.FadeIn(1));             // UIフェードイン
        AdsBanner(true);                                                // 広告バナーアクティブセット
        ScreenActive(true);                                             // フィールド操作アクティブセット
        UpscreenShow("TextUp");                                         // 開始テキスト
        TextShow("Intro",0);
    }

    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    /// <summary>
    /// Runs the base handling first, then chooses an action by the exact name of obj3d. Names that
    /// are not matched fall to default and do nothing.
    /// </summary>
    protected override void Gimmic(Transform obj3d = null,Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string str3d = string.Empty;
        string str2d = string.Empty;

        if (obj3d != null)
        {
            str3d = obj3d.name;
            switch (str3d)
            {
                case "St04_Box_Open":                           // 箱開く
                    St04_Box_Open(false);
                    break;
                case "St04_Box_Close":                          // 箱閉じる
                    TextClose();
                    St04_Box_Open(true);
                    break;
                case "St04_Up_KeyTag":                          // キータグを動かす
                    StartCoroutine(RingMove());
                    break;
                case "Sc04_BBAs":                               // BBAS看板
                    UpscreenShow("TextUp");
                    TextShow("Stage", 0);
                    break;
                case "Sc04_ZZY":                                // じゃぶじゃぶ池
                    // The branches are checked in order, so the first tap always sets get_box.
                    // Example: first tap shows Stage' and sets get_box 1. After UseRod runs
                    // without the rod (check_ditch 1), the next tap shows Stage'' and sets
                    // check_ditch 2. After a back press (check_ditch 3), the tap shows Stage 8. A
                    // tap while check_ditch is 0 or 2 shows Stage 2.
                    if (get_box == 0)                           // 箱入手前
                    {
                        get_box = 1;
                        UpscreenShow("TextUp");
                        TextShow("Stage'",0);
                    }
                    else if (check_ditch == 1)                  // 溝調べた後
                    {
                        check_ditch = 2;
                        UpscreenShow("TextUp");
                        TextShow("Stage''",0);
                    }
                    else if (check_ditch == 3)                  // 反射材取った後
                    {
                        UpscreenShow("TextUp");
                        TextShow("Stage",8);
                    }
                    else
                    {
                        UpscreenShow("TextUp");
                        TextShow("Stage",2);
                    }
                    break;
                case "St04_Light":                              // 懐中電灯獲得
                    GetLight();
                    break;
                case "St04_Switch_On":                          // スイッチOFF⇒ON
                    St04_Light_On(false);
                    break;
                case "St04_Switch_Off":                         // スイッチON⇒OFF
                    TextClose();
                    St04_Light_On(true);
                    break;
                case "Sc02_Up_Ditch":                           // 用水路 懐中電灯使用
                    UseLight();
                    break;
                case "St04_DitchInSide":                        // 用水路 テキスト消す
                    TextClose();
                    break;
                case "St04_Up_DitchInside":                     // 棒と鍵タグ使用
                    UseRod();
                    break;
                case "St04_KeyTag":                             // 鍵タグ テキスト消す
                    TextClose();
                    break;
                case "St04_Input":                              // 入力
                    TextClose();
                    break;
                case "St04_Hint":                               // ヒント
                    TextClose();
                    break;
                case "St04_Earring":                            // イヤリング獲得クリア演出
                    StartCoroutine(ClearEvent());
                    break;
                default:
                    break;
            }
        }

        // No 2D object names are matched here, so obj2d is acted on only through the base call.
        if (obj2d != null)
        {
            str2d = obj2d.name;
            switch (str2d)
            {
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// After the base handling, this acts on the gimmick tag of the current text. Tags that are not
    /// listed do nothing.
    /// </summary>
    public override void TapBtnAction()
    {
        base.TapBtnAction();

        switch (ui.text.text_gimmic)
        {
            case "get_box":         // 箱を入手
                GetBox();
                break;
            case "get_rod":         // 長い棒を入手
                GetRod();
                break;
            case "change_card_01":  // メモ画像変更
                UpscreenChange("St04_Card_01");
                break;
            case "change_card_02":  // メモ画像変更
                AudioController.Play("st01_paper");         // メモ紙効果音
                UpscreenChange("St04_Card_02");
                break;
        }
    }

    /// <summary>
    /// Each check below is independent, so one back press can advance several flags at once. The
    /// return_rod pair uses else-if, so going from 1 to 3 takes two separate presses.
    /// </summary>
    public override void BackBtnAction()
    {
        base.BackBtnAction();
        if (intro_flg == 0)
        {
            intro_flg = 1;
            st04_tuto_move.SetActive(true);
        }
        if(clear_flg == 1)
        {
            clear_flg = 2;
            StartCoroutine(StageClear());
        }
        // If the box is shown open when the player backs out, it is closed without the sound.
        if (st04_box_open[0].activeSelf)
        {
            St04_Box_Open(false,false);
        }
        if (get_box == 1)
        {
            get_box = 2;
        }
        if (check_ditch == 2)
        {
            check_ditch = 3;
        }
        // First press after GetRing: close the upscreen and show Stage 10. Second press: start
        // ReturnRod. return_rod then stays at 3.
        if (return_rod == 1)
        {
            return_rod = 2;
            UpscreenClose();
            UpscreenShow("TextUp");
            TextShow("Stage",10);
        }
        else if(return_rod == 2)
        {
            return_rod = 3;
            StartCoroutine(ReturnRod());
        }
    }

    /// <summary>
    /// Screens 2 and 3 hide and show the move tutorial until firstmove is 1. The first arrival on
    /// screen 4 hides it for good and shows the Intro' text.
    /// </summary>
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            case 2:                                             // 1~2マス目
                if (firstmove != 1)
                {
                    st04_tuto_move.SetActive(false);
                }
                break;
            case 3:                                             // 3マス目
                if (firstmove != 1)
                {
                    st04_tuto_move.SetActive(true);
                }
                break;
            case 4:                                             // 4マス目
                if (firstmove == 0)
                {
                    firstmove = 1;
                    st04_tuto_move.SetActive(false);
                    UpscreenShow("TextUp");
                    TextShow("Intro'",0);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides both flashlight objects, adds the item, and replaces whatever upscreen is open with
    /// the item view and its text.
    /// </summary>
    public void GetLight()
    {
        st04_light[0].SetActive(false);
        st04_light[1].SetActive(false);
        ItemGet("item_light_01");                               // 懐中電灯を取得
        UpscreenClose();
        UpscreenShow("item_light_01","item");            // 懐中電灯獲得
        TextShow("Item",0);
    }

    /// <summary>
    /// Reached through the get_box text tag. It swaps the open upscreen image without closing it.
    /// </summary>
    public void GetBox()
    {
        ItemGet("item_box_01");
        UpscreenChange("item_box_01");
    }

    /// <summary>
    /// Hides the rod in the scene so it can't be taken twice. ReturnRod shows it again.
    /// </summary>
    public void GetRod()
    {
        sc04_rod.SetActive(false);
        ItemGet("item_rod_01");
        UpscreenChange("item_rod_01");
    }

    /// <summary>
    /// Called at the end of GetRingAction. Setting return_rod to 1 starts the back-press sequence
    /// that ends in ReturnRod.
    /// </summary>
    public void GetRing()
    {
        return_rod = 1;
        st04_ring[0].SetActive(false);
        st04_ring[1].SetActive(false);
        st04_ditchinside.SetActive(false);
        ItemGet("item_ring_01");
        UpscreenClose();
        UpscreenShow("item_ring_01","item");
        TextShow("Item",2);
    }

    /// <summary>
    /// st04_light_switch[0] is active when St04_Light_On was last called with true. Order matters:
    /// flashlight plus power uses the item and lights the ditch (Stage 14); flashlight alone shows
    /// Stage 4; no flashlight shows Common 22.
    /// </summary>
    public void UseLight()
    {
        if (item.item_state.Contains("item_light_01") && st04_light_switch[0].activeSelf)                               // 懐中電灯所持かつ電源ON
        {
            ItemUse("item_light_01");
            st04_ditch_light[0].SetActive(true);
            st04_ditch_light[1].SetActive(true);
            TextShow("Stage",14);
        }
        else if(item.item_state.Contains("item_light_01"))  // 懐中電灯所持
        {
            TextShow("Stage",4);
        }
        else                                                // 懐中電灯非所持
        {
            TextShow("Common",22);
        }
    }

    /// <summary>
    /// With the rod, this starts the hook animation. Without it, check_ditch becomes 1, which
    /// unlocks the Stage'' text at Sc04_ZZY.
    /// </summary>
    public void UseRod()
    {
        if (item.item_state.Contains("item_rod_01"))        // 反射材所持
        {
            StartCoroutine(GetRingAction());
        }
        else                                                // 反射材非所持
        {
            check_ditch = 1;
            TextShow("Stage",6);
        }
    }

    /// <summary>
    /// Both button limiters stay set until InputClear01 or InputFaild01 releases them. Restarting
    /// CheckInvoke on every press makes the check run 0.5 s after the last press. Example: presses
    /// at 0.0 s and 0.3 s give a single check at 0.8 s.
    /// </summary>
    public void InputAction01(int num)
    {
        AudioController.Play("st04_input");
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        st04_input_01.ToggleInput(num);
        if (invoke_check != null)
        {
            StopCoroutine(invoke_check);                    // CheckInvoke終了
        }
        invoke_check = null;
        invoke_check = CheckInvoke();                       // CheckInvoke初期化
        StartCoroutine(invoke_check);                       // CheckInvoke開始
    }

    public void InputClear01()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
        StartCoroutine(OpenLockBox());                      // OpenLockBoxを開始
    }

    /// <summary>
    /// Only releases the limiters. The entered values stay as they are.
    /// </summary>
    public void InputFaild01()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    /// <summary>
    /// Waits half a second, then asks the input component to compare its values.
    /// </summary>
    private IEnumerator CheckInvoke()
    {
        yield return new WaitForSeconds(0.5f);
        st04_input_01.ToggleCheck();
    }

    /// <summary>
    /// Index 0 is the open view and index 1 the closed view, and exactly one of them is active. The
    /// sound flag lets BackBtnAction close the box silently.
    /// </summary>
    public void St04_Box_Open(bool open, bool sound = true)
    {
        if (sound)
        {
            AudioController.Play("st01_open_compact");          // 小箱開く効果音再生
        }
        st04_box_open[0].SetActive(open);
        st04_box_open[1].SetActive(!open);
    }

    public void St04_Light_On(bool switch_on, bool sound = true)
    {
        if (sound)
        {
            AudioController.Play("st04_light");           // 照明を付ける音を再生　
        }
        st04_light_switch[0].SetActive(switch_on);
        st04_light_switch[1].SetActive(!switch_on);
    }

    /// <summary>
    /// Turns the key tag's collider off for the whole sequence so it can't be retriggered
    /// mid-animation. It flashes the blur for 0.05 s, shows the second pose for 0.05 s, advances
    /// the frames, then restores the first pose and the collider.
    /// </summary>
    public IEnumerator RingMove()
    {
        AudioController.Play("st04_chain");           // トンボ玉ぶつかる音を再生　
        st04_up_keytag.GetComponent<Collider>().enabled = false;        // St04_UP_KeyTagオフ
        st04_move_rings[0].SetActive(false);                // St04_KeyTag01_Fixオフ
        st04_blur.SetActive(true);                          // St04_RingBlurオン
        yield return new WaitForSeconds(0.05f);
        st04_blur.SetActive(false);                         // St04_RingBlurオフ
        st04_move_rings[1].SetActive(false);                // St04_KeyTag01_Moveオフ
        st04_move_rings[2].SetActive(true);                 // St04_KeyTag02_Moveオン
        yield return new WaitForSeconds(0.05f);
        // アニメ切替
        if (st04_tag_01.GetNowSpriteNum() == 3)
        {
            st04_tag_01.ChangeNum(0);
        }
        else
        {
            int num = st04_tag_01.GetNowSpriteNum() + 1;
            st04_tag_01.ChangeNum(num);
        }
        // st04_tag_03[i] is set to the same frame as st04_tag_02[i], so st04_tag_03 needs at least
        // as many entries as st04_tag_02.
        for (int i = 0; i < st04_tag_02.Length; i++)
        {
            if (st04_tag_02[i].GetNowSpriteNum() == 3)
            {
                st04_tag_02[i].ChangeNum(0);        // st04_key_2
                st04_tag_03[i].ChangeNum(0);        // St04_KeyTag02_Move_Sp
            }
            else
            {
                int num = st04_tag_02[i].GetNowSpriteNum() + 1;
                st04_tag_02[i].ChangeNum(num);      // st04_key_2
                st04_tag_03[i].ChangeNum(num);      // St04_KeyTag02_Move_Sp
            }
        }
        st04_move_rings[0].SetActive(true);                 // St04_KeyTag01_Fixオン
        st04_move_rings[1].SetActive(true);                 // St04_KeyTag01_Moveオン
        st04_move_rings[2].SetActive(false);                // St04_KeyTag02_Moveオフ
        st04_up_keytag.GetComponent<Collider>().enabled = true;         // St04_UP_KeyTagオン
    }

    /// <summary>
    /// Input is locked from the start until just before GetRing. Total time is 0.1 s, plus the hook
    /// duration going out, plus 0.5 s with the ring shown, plus the duration coming back.
    /// </summary>
    private IEnumerator GetRingAction()
    {
        UpscreenClose();
        UpscreenShow("St04_GetRing");           // 反射材捕る
        EventMode(true);
        yield return new WaitForSeconds(0.1f);
        AudioController.Play("st04_rod");                     // サオオバーシュート音を再生　
        st04_hook.PlayForward();
        yield return new WaitForSeconds(st04_hook.duration);
        st04_hook_ring.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("st04_rod");                     // サオイン音を再生　
        st04_hook.PlayReverse();
        yield return new WaitForSeconds(st04_hook.duration);
        EventMode(false);
        GetRing();
    }

    /// <summary>
    /// Holds EventMode for 1 s during the unlock sound. It then shows the opened box, hides the
    /// code-entry colliders, and makes the open-box object tappable.
    /// </summary>
    private IEnumerator OpenLockBox()
    {
        EventMode(true);
        AudioController.Play("unlock_01");          // 解錠音を再生
        yield return new WaitForSeconds(1.0f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("item_box_01","upscreen");  // 開いた小箱
        TextShow("Common",2);
        st04_input_obj_01.SetActive(false);
        st04_box_open[1].GetComponent<Collider>().enabled = true;           // 小箱開くをタップ屬性ON
    }

    /// <summary>
    /// Setting clear_flg to 1 means the next back press runs StageClear. The field is blocked and
    /// the move tool hidden, both bars fade out over 1.5 s, then the bottom bar returns almost
    /// instantly to show the clear text.
    /// </summary>
    private IEnumerator ClearEvent()
    {
        clear_flg = 1;
        UpscreenClose();
        screen.blocker.SetActive(true);
        ui.tool.move.obj.SetActive(false);
        StartCoroutine(top_fade.FadeOut(1.5f));
        yield return StartCoroutine(bottom_fade.FadeOut(1.5f));
        yield return StartCoroutine(bottom_fade.FadeIn(0.001f));

        UpscreenShow("St04_Earring","upscreen");
        TextShow("Clear",0);
    }

    /// <summary>
    /// Waits for the move to screen 4 to finish before showing the Stage''' text. It then spends
    /// the rod item and puts the rod object back in the scene.
    /// </summary>
    private IEnumerator ReturnRod()
    {
        yield return StartCoroutine(LocationFade(4));
        UpscreenShow("TextUp");
        TextShow("Stage'''",0);
        ItemUse("item_rod_01");
        sc04_rod.SetActive(true);
    }
}
