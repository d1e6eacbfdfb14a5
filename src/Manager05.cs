/*
 * Runs the puzzle flow for a second stage as a GameManager subclass, driven by the same handlers:
 * Gimmic by object name, TapBtnAction by text tag, BackBtnAction on back presses, and
 * LocationEvent on screen changes. Integer and bool flags link these handlers. Using the paper
 * sets use_paper, which the scoop needs; reget_paper and close_lock make the next back press undo
 * or unlock something. Code entry goes through st05_input: each press flashes its button, forwards
 * the number, and schedules a delayed check. The stage ends in OpenLetter, which sets clear_flg so
 * that a later back press starts StageClear.
 */
using System.Collections;
using UnityEngine;

public class Manager05 : GameManager 
{
    // public変数 //
    public GameObject                   sc04_park;                      // sc04 公園               
    public GameObject                   st05_scoop;                     // st05 スコップ             
    public GameObject                   st05_paper;                     // st05 紙                 
    public SpriteRenderer               st05_use_paper;                 // st05 利用済紙                
    public TweenAlpha                   sc04_bbas;                      // sc04 BBAS
    public GameObject                   st05_use_scoop;                 // st05 使用スコップ           
    public GameObject                   sc05_case;                      // sc05 カプセルケース
    public GameObject                   st05_shell;                     // st05 貝がら
    public GameObject                   st05_memo;                      // st05 メモ
    public GameObject                   st05_letter;                    // st05 手紙
    public GameObject[]                 sc05_letter_open;               // sc05 手紙を開く
    public St05_Input                   st05_input;                     // St05 入力スプリクト
    public GameObject                   st05_input_obj;                 // st05 入力コライダー親
    public GameObject[]                 st05_input_btns;                // st05 入力ボタン
    // Private変数 //
    private UI_Fade                     top_fade;                       // UIフェード
    private UI_Fade                     bottom_fade;                    // UIフェード
    /// <summary>
    /// Holds the CheckInvoke that is waiting to run, so that a new press can stop it before
    /// starting a fresh one.
    /// </summary>
    IEnumerator                         invoke_check;                   // CheckInvokeコルーチン
    // Gimmicフラグ
    private int                         move_flg;                       // 画面スライド
    /// <summary>
    /// UsePaper sets this to 1. The next back press gives the paper back to the inventory, hides
    /// the used-paper sprite and makes it tappable again.
    /// </summary>
    private int                         reget_paper;                    // 紙再取得
    /// <summary>
    /// Set to 1 by UsePaper and never cleared, so after one use of the paper the scoop can be used
    /// even after the paper is taken back.
    /// </summary>
    private int                         use_paper;                      // 紙使用
    /// <summary>
    /// Steps 0→1→2, so the case texts Stage 6 and Stage 8 each show once and in that order.
    /// </summary>
    private int                         case_flg;                       // ケース調べたかどうか
    /// <summary>
    /// Set by GetScoop and MemoRemove. The next back press calls Sc05_Case_Open and
    /// Sc05_Bucket_Open with true and false, then clears it.
    /// </summary>
    private bool                        close_lock;                     // 初期非Tap化屬性を抜ける
    
    protected override void Awake()
    {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init();
        bottom_fade.Init();
    }

    /// <summary>
    /// Same opening as the other stages. move_flg is set only after the intro text is shown, which
    /// arms the screen 4 and 5 texts.
    /// </summary>
    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        AudioController.PlayMusic("stage");
        yield return StartCoroutine(ui.top_fade.FadeOut(2));            // 黒画面フェードアウト
        top_fade.gameObject.SetActive(true);                            // UIフェード開始
        bottom_fade.gameObject.SetActive(true);                         // UIフェード開始
        StartCoroutine(top_fade.FadeIn(1));                             // UIフェードイン
        yield return StartCoroutine(bottom_fade.FadeIn(1));             // UIフェードイン
        AdsBanner(true);                                                // 広告バナーアクティブセット
        ScreenActive(true);                                             // フィールド操作アクティブセット
        UpscreenShow("TextUp");                                         // 開始テキスト
        TextShow("Intro",0);
        move_flg = 1;
    }

    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    /// <summary>
    /// Runs the base handling, then chooses an action by the exact name of obj3d. Names that are
    /// not matched do nothing.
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
                case "St05_Scoop":                              // スコップと紙獲得
                    GetPaperScoop();
                    break;
                case "St05_Paper":                              // 紙獲得
                    GetPaper();
                    break;
                case "St05_Use_Paper":                          // 使用する紙
                    UsePaper();
                    break;
                case "St05_Use_Scoop":                          // 使用するスコップ
                    UseScoop();
                    break;
                case "Sc05_Case":                               // ケースを調べる
                    // Only the first tap shows Stage 6. Taps after that do nothing here.
                    if (case_flg == 0)
                    {
                        case_flg = 1;
                        TextShow("Stage",6);
                    }
                    break;
                case "Sc05_Case_Close":                         // ケースを調べるクローズ
                    if (case_flg == 1)
                    {
                        case_flg = 2;
                        TextShow("Stage",8);
                    }
                    break;
                case "St05_Shell":                              // 貝がらを取る
                    TextClose();
                    ShellRemove();
                    break;
                case "St05_Letter":                             // クリア演出開始
                    StartCoroutine(OpenLetter());
                    break;
                case "St05_Memo":                               // メモ
                    MemoRemove();
                    break;
                default:
                    break;
            }
        }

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
            case "bbas_fade":               // バウサック看板をフェードアウト
                StartCoroutine(BBAsFadeOut());
                break;
            case "change_screen":           // 看板の裏屬性に切り替え
                UpscreenChange("St05_Ring");
                break;

        }
    }

    /// <summary>
    /// The three checks are independent, so one back press can start StageClear, return the paper
    /// and run the close_lock calls together.
    /// </summary>
    public override void BackBtnAction()
    {
        base.BackBtnAction();
        if (clear_flg == 1)
        {
            clear_flg = 2;
            StartCoroutine(StageClear());
        }
        if (reget_paper == 1)
        {
            reget_paper = 0;
            ItemGet("item_paper_01",false);
            st05_use_paper.enabled = false;
            st05_use_paper.GetComponent<Collider>().enabled = true;
        }
        if (close_lock)
        {
            close_lock = false;
            Sc05_Case_Open(true,false);
            Sc05_Bucket_Open(true,false);
        }
    }

    /// <summary>
    /// While move_flg is 1, each arrival on screen 4 shows Stage 0 again. The first arrival on
    /// screen 5 shows Intro' and ends both texts.
    /// </summary>
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            case 4:                                             // 5記載⇒4screen目
                if (move_flg == 1)
                {
                    UpscreenShow("TextUp");
                    TextShow("Stage",0);
                }
                break;
            case 5:                                             // 4⇒5screen目
                if (move_flg == 1)
                {
                    move_flg = 2;
                    UpscreenShow("TextUp");
                    TextShow("Intro'",0);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Makes the paper tappable once the scoop is gone, and sets close_lock for the next back
    /// press. The bucket view is shown first and the scoop item view is shown over it.
    /// </summary>
    public void GetScoop()
    {
        st05_scoop.SetActive(false);                            // st05_スコップオフ
        st05_paper.GetComponent<Collider>().enabled = true;     // st05_紙タップ可能屬性
        ItemGet("item_scoop_01");                               // スコップを取得
        UpscreenClose();
        close_lock = true;
        UpscreenShow("Sc05_Bucket","soundoff");      // バケツ
        UpscreenShow("item_scoop_01","item");        // スコップ獲得
        TextShow("Item",0);
    }

    public void GetPaper()
    {
        st05_paper.SetActive(false);                            // st05_紙オフ
        ItemGet("item_paper_01");                               // 紙を取得
        UpscreenClose();
        UpscreenShow("item_paper_01","item");                   // 紙獲得
        TextShow("Item'",0);
    }

    /// <summary>
    /// Takes both items from one tap. Only the scoop's text is shown.
    /// </summary>
    public void GetPaperScoop()
    {
        st05_scoop.SetActive(false);                            // st05_スコップオフ
        st05_paper.SetActive(false);                            // st05_紙オフ
        ItemGet("item_scoop_01");
        ItemGet("item_paper_01",false);
        UpscreenClose();
        UpscreenShow("St05_PaperAndScoop","item"); // 紙とスコップ獲得
        TextShow("Item",0);                                     // スコップ
    }

    public void UsePaper()                                      // 紙を取る
    {   
        // Example: holding the paper sets reget_paper and use_paper to 1 and spends the item. The
        // used-paper sprite is shown and its collider turned off until a back press. Without the
        // paper it shows Stage 2.
        if (item.item_state.Contains("item_paper_01"))
        {
            AudioController.Play("st05_paper");         // 紙を取る音を再生
            reget_paper = 1;
            use_paper = 1;
            ItemUse("item_paper_01");
            TextClose();
            st05_use_paper.enabled = true;
            st05_use_paper.GetComponent<Collider>().enabled = false;
        }
        else
        {
            TextShow("Stage",2);                            // 紙だけでは取れそうにない
        }
    }

    public void UseScoop()                                      // スコップで掘る
    {
        // Both the scoop and an earlier paper use are needed. Otherwise the tap does nothing.
        if (item.item_state.Contains("item_scoop_01") && use_paper == 1)
        {
            ItemUse("item_scoop_01");
            StartCoroutine(DigScoop());
        }
    }

    /// <summary>
    /// Stops any check still waiting and creates a new one, but does not start it. BtnAction01
    /// starts it after the button flash. So the check runs about 0.6 s after the last press.
    /// </summary>
    public void InputAction01(int num)
    {
        AudioController.Play("st04_input");
        if (invoke_check != null)
        {
            StopCoroutine(invoke_check);                    // CheckInvoke終了
        }
        invoke_check = null;
        invoke_check = CheckInvoke();                       // CheckInvoke初期化
        StartCoroutine(BtnAction01(num));
    }

    /// <summary>
    /// Releases the limiters that BtnAction01 set, then opens the bucket.
    /// </summary>
    public void InputClear01()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
        StartCoroutine(OpenLockBucket());                   // OpenLockBucketを開始

    }

    public void InputFaild01()
    {
        btn.top_limiter = false;
        btn.bottom_limiter = false;
    }

    private IEnumerator CheckInvoke()
    {
        yield return new WaitForSeconds(0.5f);
        st05_input.ToggleCheck();
    }

    /// <summary>
    /// num must be a valid index into st05_input_btns. All button colliders stay off during the 0.1
    /// s flash, so no other press can land in that time. Only after that is the value stepped and
    /// the check started.
    /// </summary>
    private IEnumerator BtnAction01(int num)
    {
        btn.top_limiter = true;
        btn.bottom_limiter = true;
        for(int i = 0; i < st05_input_btns.Length; i++)
        {
            st05_input_btns[i].GetComponent<Collider>().enabled = false;
        }
        st05_input_btns[num].GetComponent<SpriteRenderer>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        st05_input_btns[num].GetComponent<SpriteRenderer>().enabled = false;
        for (int i = 0; i < st05_input_btns.Length; i++)
        {
            st05_input_btns[i].GetComponent<Collider>().enabled = true;
        }
        st05_input.ToggleInput(num);    
        StartCoroutine(invoke_check);                       // CheckInvoke開始
    }

    /// <summary>
    /// Hiding the shell makes the memo under it tappable.
    /// </summary>
    public void ShellRemove()
    {
        st05_shell.SetActive(false);        // st05_貝がらオフ
        st05_memo.GetComponent<Collider>().enabled = true;      // st05_メモタップ可能屬性
    }

    /// <summary>
    /// Hiding the memo makes the letter tappable and sets close_lock for the next back press.
    /// </summary>
    public void MemoRemove()
    {
        st05_memo.SetActive(false);         // st05_メモオフ
        st05_letter.GetComponent<Collider>().enabled = true;    // st05_手紙タップ可能屬性
        close_lock = true;
        TextShow("Stage'",0);
    }

    /// <summary>
    /// Starts the sign's alpha tween and shows the park object one second later.
    /// </summary>
    private IEnumerator BBAsFadeOut()
    {
        sc04_bbas.PlayForward();
        yield return new WaitForSeconds(1);
        sc04_park.SetActive(true);
    }

    /// <summary>
    /// Holds EventMode for 1.5 s during the unlock sound. It then shows the bucket view, hides the
    /// code-entry colliders, and makes bucket view 1 tappable.
    /// </summary>
    private IEnumerator OpenLockBucket()
    {
        EventMode(true);
        AudioController.Play("unlock_01");          // 解錠音を再生
        yield return new WaitForSeconds(1.5f);
        EventMode(false);
        UpscreenClose();
        UpscreenShow("Sc05_Bucket","upscreen");
        TextShow("Common",2);
        st05_input_obj.SetActive(false);
        up_screen.sc05_bucket[1].GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Input is locked for the 2 s digging sound. After that the scoop object is replaced by the
    /// case.
    /// </summary>
    private IEnumerator DigScoop()
    {
        EventMode(true);
        AudioController.Play("st05_scoop");          // st05 スコップ音を再生
        yield return new WaitForSeconds(2.0f);
        EventMode(false);
        st05_use_scoop.SetActive(false);
        sc05_case.SetActive(true);
        UpscreenShow("TextUp");
        TextShow("Stage",4);
    }

    /// <summary>
    /// clear_flg 1 makes the next back press run StageClear. bottom_limiter is held from the start
    /// until the letter text and bottom bar are back, about 4 s after the fade starts.
    /// </summary>
    private IEnumerator OpenLetter()
    {
        clear_flg = 1;
        screen.blocker.SetActive(true);
        ui.tool.move.obj.SetActive(false);
        btn.bottom_limiter = true;
        StartCoroutine(top_fade.FadeOut(1.5f));
        yield return StartCoroutine(bottom_fade.FadeOut(1.5f));
        AudioController.Play("st05_paper");                         // st05_紙音を再生
        sc05_letter_open[0].SetActive(true);                // sc05_手紙MAXオン
        sc05_letter_open[1].SetActive(false);               // sc05_手紙通常オフ
        yield return new WaitForSeconds(1.5f);
        UpscreenShow("St05_LetterText");         // sc05_手紙文章
        yield return new WaitForSeconds(1.0f);
        yield return StartCoroutine(bottom_fade.FadeIn(0.001f));
        btn.bottom_limiter = false;

        TextShow("Clear",0);
    }
}
