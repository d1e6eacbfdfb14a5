/*
 * Runs one scene of the game. Awake reads the stage number from the scene name, and Start
 * initializes the UI, item, screen and up-screen managers before the first move. Update hit-tests
 * each tap and hands the tapped 3D object's name to Gimmic, which may open an up screen and then
 * routes the name through CommonGimmic to text, toggles or moves. Moves go through LocationMove or
 * LocationFade; both finish by refreshing the location label, calling the overridable
 * LocationEvent and updating the move buttons. Dialogue flows through TextShow, TextChange and
 * TextRun, which share text_pointer and ui.text.now_event, while the Ads helpers swap banners and
 * rectangles unless ads_limiter is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AdExtension;
using UnityEngine.Advertisements;

/// <summary>
/// Subclasses can override Awake, Start, StageUpdate, Gimmic, LocationEvent, TapBtnAction and
/// BackBtnAction to add stage-specific behavior on top of what is shared here.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
    /// <summary>
    /// Filled by HintTextInit once its downloads finish, and null until then; the three strings are
    /// passed together to the hint UI.
    /// </summary>
    public string hint_dl {get; set;}
    public string answer_dl {get; set;}
    public string hint2_dl {get; set;}

    /// <summary>
    /// Set in Awake, or -1 for scenes whose name lacks "Stage"; shelf access, the mother's
    /// reaction, pause handling and the Next target all test it against fixed thresholds.
    /// </summary>
    public int stage_num {get; set;}
    /// <summary>
    /// Index of the current line in the running TextEvent's parameters; TextShow sets it,
    /// TextChange advances it and TextClose resets it to 0.
    /// </summary>
    public int text_pointer {get; set;}

    [HideInInspector] public GameObject main_camera; //メインカメラ
    [HideInInspector] public GameObject ui_camera; //ui用カメラ
    [HideInInspector] public GameObject up_camera; //点タップ可カメラ

    public UIManager ui;
    public BtnManager btn;
    public ScreenManager screen;
    public UpscreenManager up_screen;
    public ItemManager item;

    public List<TextEvent> stage_text;

    public int start_location;

    /// <summary>
    /// Raised for 0.05 seconds by GimmicLimiter after each handled 3D tap, so Gimmic drops taps
    /// that arrive during that window.
    /// </summary>
    public bool gimmic_limiter {get; set;}
    /// <summary>
    /// While true, the menu, hint, up-screen, event-mode and resume handlers leave banners,
    /// rectangles and interstitials alone; StageClear clears it.
    /// </summary>
    public bool ads_limiter {get; set;}
    public int intro_flg {get; set;}
    public int clear_flg {get; set;} //前画面でクリア扱い(上画面用?)

    protected virtual void Awake()
    {
        //ステージ画面の場合に番号を取得
        if(SceneManager.GetActiveScene().name.Contains("Stage"))
        {
            // The scene name must be "Stage" followed only by digits, otherwise int.Parse throws;
            // for example, "Stage03" yields the substring "03" and the number 3.
            stage_num = int.Parse(SceneManager.GetActiveScene().name.Substring(5));
        }
        else
        {
            // A value of -1 marks a non-stage scene; OnApplicationPause treats it like stage 0 and
            // skips the resume handling.
            stage_num = -1;
        }

        //요소 생성전 검은화면
        ui.SetBlackScreen();
    }

    protected virtual IEnumerator Start()
    {

        // The managers are initialized before the first move, because LocationMove reads
        // screen.now_screen and updates the toolbar.
        ui.InitUI();
        item.InitItem();
        screen.InitScreen();
        up_screen.InitUpscreen();

        // The blocker is raised before the opening move and stays up until code such as
        // UpscreenClose or ScreenActive(true) lowers it.
        screen.blocker.SetActive(true);
        // The start location is passed as text, so it takes LocationMove's default case and is
        // parsed back; for example, 3 becomes "3" and then ScreenMove(3).
        LocationMove(start_location.ToString());
        // After one second, ad setup starts without being awaited, and Start then waits only for
        // the hint download.
        yield return new WaitForSeconds(1f);

        //광고
        StartCoroutine(AdsInit());

        //텍스트 불러오기
        yield return StartCoroutine(HintTextInit(stage_num));
    }

    protected void InitStage()
    {

    }

    protected IEnumerator AdsInit()
    {
        //광고 이니셜라이즈.
        if(AdManager.Instance != null)
        {
            // Init is skipped when AdManager.Instance is null.
            AdManager.Instance.Init();
        }
        yield return null;
    }

    //힌트 텍스트 세팅
    protected IEnumerator HintTextInit(int num)
    {
        // The same text_dl object serves all three fetches, so each GetData has to run after its
        // own Init and before the next Init replaces the data. The first and third reads both use
        // the key "hint" and are kept apart only by this order.
        yield return ui.text_dl.Init(num, new string[] {"hint01"}) ;
        hint_dl = ui.text_dl.GetData("hint");
        yield return ui.text_dl.Init(num, new string[] {"answer"});
        answer_dl = ui.text_dl.GetData("answer");
        yield return ui.text_dl.Init(num, new string[] {"hint02"});
        hint2_dl = ui.text_dl.GetData("hint");

        // The hint UI receives all three strings at once, after the last download completes.
        ui.hint.SetHintText(hint_dl, answer_dl, hint2_dl);
    }

    private void Update()
    {
        //タップ検知
        if(Input.GetMouseButtonDown(0))
        {
            // One tap is tested two ways: a 2D point test in the UI camera's world space, and a 3D
            // ray from the main camera that is tried only when no 2D collider lies under the tap.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            Camera camera = ui_camera.GetComponent<Camera>();
            Vector3 worldPos = camera.ScreenToWorldPoint(Input.mousePosition);

            Collider2D coll2D = Physics2D.OverlapPoint(worldPos);

            //2Dのタップ判定
            if (coll2D)
            {
                // A 2D hit is passed as obj2d; the base Gimmic only records its name and takes no
                // other action on it.
                Gimmic(null, coll2D.transform);
            }
            //上画面から検知させる
            else if (Physics.Raycast(ray,out hit ,Mathf.Infinity))  
            {
                // With Mathf.Infinity as the distance, the ray reports the nearest collider at any
                // range, and its transform is passed as obj3d.
                Gimmic(hit.transform);
            }
        }

        // StageUpdate runs every frame after tap handling, whether or not a tap happened.
        StageUpdate();
        
    }

    /// <summary>
    /// Per-frame hook for subclasses; it is empty here.
    /// </summary>
    protected virtual void StageUpdate()
    {

    }

    //オブジェクトタップ時の組み込み処理
    protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        string tag3d = string.Empty;
        string tag2d = string.Empty;

        // A tap that arrives within 0.05 seconds of the last handled 3D tap is discarded here,
        // before anything else runs.
        if(gimmic_limiter)
            return;

        if(obj3d != null)
        {
            tag3d = obj3d.name;
            // Every up-screen object whose name equals the tapped name plays the up-screen sound
            // and opens the view of that name; the loop checks the whole list.
            for(int i = 0; i<up_screen.objects.Count; i++)
            {
                if(up_screen.objects[i].transform.name == tag3d)
                {
                    AudioController.Play("upscreen");
                    UpscreenShow(tag3d);
                }

            }
            // CommonGimmic runs for every accepted 3D tap, even right after an up screen opened,
            // so one name can both open a view and trigger a switch case.
            CommonGimmic(tag3d);
            // The limiter starts only after a 3D tap has been handled.
            StartCoroutine(GimmicLimiter());
        }

        if(obj2d != null)
        {
            tag2d = obj2d.name;
        }
    }

    public void CommonGimmic(string obj_name)
    {
        // Names not listed here do nothing.
        switch(obj_name)
        {
            //Stage00：室内
            case "Sc00_Closet_Open":
                // Each "_Open" name calls its toggle with false, which plays the sound and
                // activates index 1 of the pair. Each "_Close" name first closes any text and then
                // calls the toggle with true, which activates index 0.
                Sc00_Closet_Open(false);
                break;
            case "Sc00_Closet_Close":
                TextClose();
                Sc00_Closet_Open(true);
                break;
            case "Sc00_Cabinet_Open":
                Sc00_Cabinet_Open(false);
                break;
            case "Sc00_Cabinet_Close":
                TextClose();
                Sc00_Cabinet_Open(true);
                break;
            case "Sc00_Box_Open":
                Sc00_Box_Open(false);
                break;
            case "Sc00_Box_Close":
                TextClose();
                Sc00_Box_Open(true);
                break;
            case "Sc00_Can_Open":
                Sc00_Can_Open(false);
                break;
            case "Sc00_Can_Close":
                TextClose();
                Sc00_Can_Open(true);
                break;
            case "Sc00_Shelf_Open":
                Sc00_Shelf_Open(false);
                break;
            case "Sc00_Shelf_Close":
                if(stage_num>1)
                {
                    TextClose();
                    Sc00_Shelf_Open(true);
                }
                else TextShow("Common",0);
                break;
            case "Sc05_Case_Open":
                Sc05_Case_Open(false);
                break;
            case "Sc05_Case_Close":
                TextClose();
                Sc05_Case_Open(true);
                break;
            case "Sc05_Bucket_Open":
                Sc05_Bucket_Open(false);
                break;   
            case "Sc05_Bucket_Close":
                TextClose();
                Sc05_Bucket_Open(true);
                break; 
            case "Sc06_Track_Open":
                Sc06_Track_Open(false);
                break; 
            case "Sc06_Track_Close":
                TextClose();
                Sc06_Track_Open(true);
                break;                                                                
            case "Sc00_Can":
                TextClose();
                break;
            case "Sc00_Book":
                TextShow("Common",6);
                break;     
            case "Sc00_AidBox":
                TextShow("Common",8);
                break; 


            //Stage01：母親部屋
            case "Sc01_Mother":
                if(stage_num>3)
                {
                    screen.sc01_mother_face[0].SetActive(false);
                    screen.sc01_mother_face[1].SetActive(true);
                }
                if(stage_num>3)
                {
                    UpscreenShow("TextUp");
                    TextShow("Common",16);
                }
                break;   
            case "Sc01_Pillar":
                TextShow("Common",18);
                break;     
            case "Sc01_Entrance":
                AudioController.Play("btn_move");
                // "00" reaches LocationMove's default case and is parsed as screen 0.
                LocationMove("00");
                break;  

            //Stage02：玄関
            case "Sc02_Info":
                TextShow("Common",10);
                break;  
            case "Sc02_Road":
                AudioController.Play("btn_move");  
                // Fading moves update the label and call LocationEvent only after the fade
                // finishes.
                StartCoroutine(LocationFade(3));
                break;   
            case "Sc02_Up_Ditch": 
                TextShow("Common",22);
                break;

            
            //Stage03：リビング
            case "Sc03_BBA":
                UpscreenShow("TextUp");
                TextShow("Common",12);
                break;   
            case "Sc03_Up_Showcase":
                TextShow("Common",14);
                break; 

            //Stage04：バルコニー
            case "Sc04_ZZY":
                UpscreenShow("TextUp");
                TextShow("Common",20);
                break;

            case "Sc04_Park":
                AudioController.Play("btn_move");  
                StartCoroutine(LocationFade(5));
                break;       

            //Stage05：公園
            case "Sc05_Animal":
                TextShow("Common",24);
                break;
            //Stage06：プール
            case "Sc06_SideWay":
                AudioController.Play("btn_move");
                StartCoroutine(LocationFade(7));
                break; 
        }
    }

    private IEnumerator GimmicLimiter()
    {
        // Sets the flag, waits 0.05 seconds of scaled time and then clears it.
        gimmic_limiter = true;
        yield return new WaitForSeconds(0.05f);
        gimmic_limiter = false;
    }

    //画面移動処理
    public void LocationMove(string move)
    {
        int now_location = screen.now_screen;
 
        // Directions are resolved against the current screen. Left goes 0 to 1 and 1 to 2, and
        // fades 3 to 2 and 5 to 6. Right goes 1 to 0, and fades 3 or 5 to 4. Center goes 2 to 1,
        // and fades 4 to 3, 6 to 5 and 7 to 6. Any other string is parsed as a screen number.
        switch(move)
        {
            case "left":
                switch(now_location)
                {
                    case 0:
                        screen.ScreenMove(1);
                        break;
                    case 1:
                        screen.ScreenMove(2);
                        break;
                    case 3:
                        StartCoroutine(LocationFade(2));
                        // Fade cases return at once because LocationFade does its own label,
                        // LocationEvent and button update after the screen changes; falling
                        // through would run them before the move.
                        return;
                    case 5:
                        StartCoroutine(LocationFade(6));
                        return;
                }
                // A direction with no entry for the current screen leaves the screen unchanged,
                // but still reaches the refresh below.
                break;

            case "right":
                switch(now_location)
                {
                    case 1:
                        screen.ScreenMove(0);
                        break;
                    case 3:
                        StartCoroutine(LocationFade(4));
                        return;
                    case 5:
                        StartCoroutine(LocationFade(4));
                        return;
                }                
                break;

            case "center":
                switch(now_location)
                {
                    case 2:
                        screen.ScreenMove(1);
                        break;
                    case 4:
                        StartCoroutine(LocationFade(3));
                        return;
                    case 6:
                        StartCoroutine(LocationFade(5));
                        return;
                    case 7:
                        StartCoroutine(LocationFade(6));
                        return;
                }                
                break;
                
            default: 
                // Any other string must be an integer, otherwise int.Parse throws; "3", for
                // example, moves straight to screen 3.
                screen.ScreenMove(int.Parse(move));
                break;
        }

        // Re-read after the move so that LocationEvent gets the new screen number, not the one
        // read at the top.
        now_location = screen.now_screen;
        ui.tool.ChangeLocationLabel(screen.GetLocationName());
        LocationEvent(now_location);
        ui.tool.ChangeBtnMove(screen.now_screen);
    }

    //画面フェードの場合(移動系は別)
    public IEnumerator LocationFade(int move)
    {
        // Both toolbars stay hidden for the whole fade and come back only after the fade out.
        ui.tool.top.obj.SetActive(false);
        ui.tool.bottom.obj.SetActive(false);
        // Timing: a 0.6 s fade in, the move, a 0.5 s hold and a 0.6 s fade out, about 1.7 s before
        // LocationEvent runs.
        yield return StartCoroutine(ui.top_fade.FadeIn(0.6f));
        //ここで移動
        screen.ScreenMove(move);
        // Captured right after ScreenMove, before the waits.
        int now_location = screen.now_screen;
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ui.top_fade.FadeOut(0.6f));
        ui.tool.top.obj.SetActive(true);
        ui.tool.bottom.obj.SetActive(true);
        //変数設定
        ui.tool.ChangeLocationLabel(screen.GetLocationName());
        LocationEvent(now_location);
        ui.tool.ChangeBtnMove(screen.now_screen);
    }

    //移動時の共通処理(ステージ固有の処理はオーバーライド)
    public virtual void LocationEvent(int screen_num)
    {
        // Called after every LocationMove and LocationFade, including a direction press that left
        // the screen unchanged.
        switch(screen_num)
        {
            case 0:
                break;
        }
    }

    //ステージクリア処理
    public IEnumerator StageClear()
    {
        //要素への干渉を不可にさせたい
        AudioController.StopMusic(1.0f);
        // Closing the up screen also closes text and, with ads_limiter clear, shows the plain
        // lower banner again; the hide calls below then remove it.
        UpscreenClose();
        // Raises both blockers, so taps stop reaching objects during the clear sequence.
        ScreenActive(false);
        ui.tool.bottom.obj.SetActive(false);

        //広告を消す.
        if(PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet")
        {
            // The upper banner is touched only when the stored use_terminal value is not
            // "ios_tablet", the same test that EventMode and AdsBanner use.
            AdManager.Instance.BannerHide("上段バナー");
        }
        AdManager.Instance.BannerHide("下段バナー");
        AdManager.Instance.BannerHide("下段バナーUP");

        //クリアデータ保存(選択画面用)
        StartCoroutine(ui.clear.ServerSend());
        // ServerSend is started without waiting, so StageSave runs while the send is still in
        // progress.
        ui.clear.StageSave();

        // Clearing ads_limiter here means the menu, joint and hint handlers show and hide ads
        // again after a clear.
        ads_limiter = false;

        //クリア画面
        yield return StartCoroutine(ui.clear.ClearShow());
    }

    //上画面表示
    public void UpscreenShow(string upscreen_name, string situation = "upscreen")
    {
        // The steps run in this order: block the main screen, switch to action mode with a back
        // button, show the view, play its sound, move the lower banner to its up-screen slot, then
        // hide the location frame. UpscreenClose reverses these steps.
        screen.blocker.SetActive(true);
        ui.tool.ChangeBtnMode("action");
        ui.tool.ChangeBtnAction("back");
        up_screen.Show(upscreen_name);
        UpscreenSituation(situation);
        if(!ads_limiter) AdsUpBanner(true);
        ui.tool.top.location_frame.SetActive(false);

    }
    //上画面内での変更
    public void UpscreenChange(string upscreen_name)
    {
        // An empty now_up means no view is open, so the full UpscreenShow setup is needed;
        // otherwise Change swaps views without running it again.
        if(up_screen.now_up == string.Empty)
        {
            //前に画面が表示されていないので新規表示
            UpscreenShow(upscreen_name);
        }
        else
        {
            //画面表示があるのでそのまま変更(speciallyを渡す)
            up_screen.Change(upscreen_name);
        }
        
    }
    //上画面戻るボタン 閉じるより戻るの方がいいかなぁと(ゲーム進行関係ないので)
    public void UpscreenBack()
    {
        // An empty prev_up means the current view was opened directly, so going back closes the up
        // screen; otherwise Back returns to the earlier view.
        if(up_screen.prev_up == string.Empty)
        {
            //前に画面表示がない = 上画面表示が大元である
            //上画面を閉じる
            UpscreenClose();
        }
        else
        {
            //前に表示画面がある = 表示しているのはスペシャリティ
            //前の画面に戻る
            up_screen.Back();
        }
    }
    //上画面閉じる
    public void UpscreenClose()
    {
        // Also closes any running text, so text tied to an up screen ends with it.
        screen.blocker.SetActive(false);
        ui.tool.ChangeBtnAction("all"); //modeを一緒に変更する
        ui.tool.ChangeBtnMode("move");
        up_screen.Close();
        TextClose();
        if(!ads_limiter) AdsUpBanner(false);
        ui.tool.top.location_frame.SetActive(true);
    }

    private void UpscreenSituation(string situation)
    {
        // Only "upscreen" plays a sound; "item", "soundoff" and any other value stay silent.
        switch(situation)
        {
            case "upscreen":
                AudioController.Play("upscreen");
                break;
            case "item":
                break;
            case "soundoff":
                break;
        }
    }    

    //Text
    ///<summary>
    /// 領域表示したらボタン処理を停止するのでマウスキーを一回押してからスクロールがおすすめ。
    ///</summary>
    public void TextShow(string text_name, int text_num = -1)
    {
        //上画面のボタン処理は止める
        if(text_num == -1)
        {
            text_pointer = 0;
        }
        else
        {
            text_pointer = text_num;
        }       
        ui.tool.bottom.text_frame.SetActive(true);
        ui.tool.bottom.chara_frame.SetActive(true);
        ui.tool.ChangeBtnAction("tap");
        // Taps on the up screen stay blocked until TextRun reaches the final line and lowers this
        // blocker.
        up_screen.blocker.SetActive(true);

        //検知
        for(int i = 0; i<stage_text.Count; i++)
        {
            // Only the first TextEvent whose event_name matches is run. With no match, the frames
            // and tap mode are still set, but no text appears.
            if(stage_text[i].event_name == text_name)
            {
                StartCoroutine(TextRun(stage_text[i], text_pointer, "scroll"));
                break;
            }
        }
    }

    ///<summary>
    ///タップすると分岐する、スクロール中なら早送り、スクロールし終わっていたら次のテキスト
    ///</summary>
    public void TextChange()
    {
        //現在実行中の変数
        TextEvent text_event = ui.text.now_event;

        // A finished line advances text_pointer and scrolls the next line. An unfinished line is
        // rerun in skip mode at the same index.
        if(ui.text.text_completed)
        {
            text_pointer++;
            //trueの場合はボタンを制限してなくて、表示が終わってる状況で押してる = 次のテキストへ
            StartCoroutine(TextRun(text_event, text_pointer, "scroll"));
        }
        else if(!ui.text.text_completed)
        {
            //表示が終わってないので押したら飛ばせるようにする
            StartCoroutine(TextRun(text_event, text_pointer, "skip"));
        }
    }

    public void TextClose()
    {
        // Clearing now_event leaves no current event, so TextShow has to run again before the next
        // TextChange.
        text_pointer = 0;
        ui.tool.bottom.text_frame.SetActive(false);
        ui.chara.name_frame.SetActive(false);
        ui.tool.bottom.chara_frame.SetActive(false);

        ui.text.now_event = null;
        ui.chara.CharacterHide("all");
    }

    public virtual void TapBtnAction()
    {
        // text_gimmic is cleared only once the current line has finished displaying.
        if(ui.text.text_completed)
        {
            ui.text.text_gimmic = string.Empty;
        }
    }

    public virtual void BackBtnAction()
    {
        // Once the text has finished, a TextUp view closes completely, while any other view only
        // loses its text box.
        if(ui.text.text_completed)
            CommonText(up_screen.now_up);

        //扉の戻る処理
        if(up_screen.sc00_cabinet[0].activeSelf)
            Sc00_Cabinet_Open(false,false);
        if(up_screen.sc00_box[0].activeSelf)
            Sc00_Box_Open(false,false);
        if(up_screen.sc00_can[0].activeSelf)
            Sc00_Can_Open(false,false);
        if(up_screen.sc00_shelf[0].activeSelf)
            Sc00_Shelf_Open(false,false);
        if(up_screen.sc05_case[0].activeSelf)
            Sc05_Case_Open(false,false);
        if(up_screen.sc05_bucket[0].activeSelf)
            Sc05_Bucket_Open(false,false);
        if(up_screen.sc06_track[0].activeSelf)
            Sc06_Track_Open(false,false);
        // Restores the first face object that Sc01_Mother swapped out from stage 4 onward.
        if(screen.sc01_mother_face[1].activeSelf)
        {
            screen.sc01_mother_face[0].SetActive(true);
            screen.sc01_mother_face[1].SetActive(false);
        }
    }

    public void CommonText(string obj_name)
    {
        switch(obj_name)
        {
            case "TextUp":
                UpscreenClose();
                break;
            default:
                TextClose();
                break;
        }
    }

    private IEnumerator TextRun(TextEvent text_event, int text_num, string mode)
    {
        //テキスト表示
        UILabel label = ui.text.text_labels;

        // Reads line text_num and also looks at line text_num + 1, so each parameter list must end
        // with an entry whose character is End.
        SelectCharacter chara = text_event.parameters[text_num].character;
        int pos = text_event.parameters[text_num].text_position;
        SelectSituation situ = text_event.parameters[text_num].situation;
        Color text_color = text_event.parameters[text_num].text_color;
        bool endmode = text_event.parameters[text_num + 1].character == SelectCharacter.End;

        TextCharacter(chara, situ);
        ui.text.now_event = text_event;
        label.color = text_color;

        // Item buttons are enabled only while the final line is showing.
        if(endmode)
        {
            item.ItemBtnActive(true);
        }
        else
        {
            item.ItemBtnActive(false);
        }


        //表示比率
        if(pos == 0) label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Left; //左表示
        else if(pos == 1) label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center; //センター表示
        else if(pos == 2) label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Right; //右表示
        
        //スクロールの場合、終了まで待ってから次に進むのでボタンを止める
        if(mode == "scroll")
        {
            // Scroll mode waits for the scroll to finish before the end handling below, so the up
            // screen stays blocked until the final line is fully shown. Skip mode draws at once
            // and falls straight through.
            yield return StartCoroutine(ui.text.TextScrollShow(label, text_event, text_num));

        }
        else if(mode == "skip")
        {
            ui.text.TextSkipShow(label, text_event, text_num);
        }

        if(endmode)
        {
            // On the final line, taps on the up screen are released and the buttons switch to
            // back, which BackBtnAction then handles.
            up_screen.blocker.SetActive(false);
            ui.tool.ChangeBtnAction("back");
        }
    }

    private void TextCharacter(SelectCharacter select_chara, SelectSituation select_situ)
    {
        string chara_name = string.Empty;

        //着席している人物のみ記すならそれを利用すればいい[並列の場合は再度記す]

        chara_name = ui.chara.CharacterName(select_chara);
        ui.chara.name_labels.text = chara_name;

        //名前枠の表示
        if(select_chara != SelectCharacter.Other && select_chara != SelectCharacter.System)
        {
            // Other and System speakers get no name frame; every other character shows it.
            ui.chara.name_frame.SetActive(true);
        }
        else
        {
            ui.chara.name_frame.SetActive(false);
        }

        //立ち絵処理(現在位置+指定した名前で変化する)
        switch(select_situ)
        {
            // None shows the character without hiding anyone. Single_* and TextOnly clear every
            // slot first, while Multi_* clear only the slot being filled, which lets several
            // characters stand together.
            case SelectSituation.None:
                ui.chara.CharacterShow(select_chara, "None");
                break;

            //単品表示の場合は他の人が引っ込む(テキスト中他の人は表示されない)
            case SelectSituation.Single_Left:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "Left");
                break;
            case SelectSituation.Single_Right:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "Right");
                break;
            case SelectSituation.Single_Center:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "Center");
                break;
            //複数表示の場合はおいて場所でのみ引っ込む
            case SelectSituation.Multi_Left:
                ui.chara.CharacterHide("left");
                ui.chara.CharacterShow(select_chara, "Left");
                break;
            case SelectSituation.Multi_Right:
                ui.chara.CharacterHide("right");
                ui.chara.CharacterShow(select_chara, "Right");
                break;
            case SelectSituation.Multi_Center:
                ui.chara.CharacterHide("center");
                ui.chara.CharacterShow(select_chara, "Center");
                break;            
            case SelectSituation.TextOnly:
                ui.chara.CharacterHide("all");
                ui.chara.CharacterShow(select_chara, "TextOnly");
                break;
        }
    }

    public void ItemGet(string item_name, bool use = true)
    {
        // When use is false, the pickup sound is muted, and false is also passed on to ItemEnable.
        if(use)AudioController.Play("item_get");
        item.ItemEnable(item_name, use);
    }

    public void ItemSelect(int item_num)
    {
        // The state is updated first, because the "_up" check below reads item.item_state after
        // this call.
        item.ChangeItemState(item_num, string.Empty);
        
        AudioController.Play("btn_item");

        //上向きアイテムならば解説表示
        if(item.item_state.Contains("_up"))
        {
            string sprite = item.item_sprite[item_num].GetAtlasSprite().name;
            // If an item view is already open, UpscreenBack steps back first; otherwise the
            // current up screen is closed. Either way, the view named after the item's sprite then
            // opens silently through "soundoff".
            if(up_screen.now_up.Contains("item"))
            {
                //前回がアイテムの場合は戻る
                UpscreenBack();
                UpscreenShow(sprite, "soundoff");
            }
            else
            {
                //通常は一回閉じる
                UpscreenClose();
                UpscreenShow(sprite, "soundoff");
            }


            UILabel label = ui.text.text_labels;
            ItemDataList item_data = item.item_setting.data;
            string text = string.Empty;
            for(int i = 0; i< item_data.Count; i++)
            {
                // The description is the first item_data entry whose sprite_name equals the item's
                // box_state; with no match, the label is left empty.
                if(item_data[i].sprite_name == item.box_state[item_num])
                {
                    text = item_data[i].text;
                    break;
                }
            }
            // Stopping any running scroll first keeps it from writing over the description.
            ui.text.StopScroll();
            // Up-screen taps are released and the back button is shown at once, since there is no
            // scroll to wait for.
            up_screen.blocker.SetActive(false);
            label.color = Color.white;
            label.text = string.Empty;
            label.text = text;
            ui.chara.name_labels.text = string.Empty;
            ui.chara.name_frame.SetActive(false);
            label.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
            ui.tool.bottom.text_frame.SetActive(true);
            ui.tool.bottom.chara_frame.SetActive(true);
            ui.tool.ChangeBtnAction("back");

        }
    }

    public void ItemUse(string item_name)
    {
        item.ItemDisable(item_name);
    }

    public IEnumerator SceneMove(string scene_name, IEnumerator fade = null)
    {
        // Buttons are locked for the rest of the transition, and nothing in this method unlocks
        // them.
        btn.AllBtnLimiter(true);

        //広告を消すか消さないかはシーンによるので汎用処理にしない
        if(AdManager.Instance != null)
        {
            AdManager.Instance.RectangleHide("レクタングル");
            AdManager.Instance.RectangleHide("上段レクタングル");
        }

        if(fade != null)
        {
            // An optional fade coroutine runs to completion before the load.
            yield return StartCoroutine(fade);
        }

        // Names containing "Stage" are loaded exactly as given.
        if(scene_name.Contains("Stage"))
        {
            SceneManager.LoadScene(scene_name);
        }
        else if(scene_name != null)
        {
            switch(scene_name)
            {
                case "Title":
                    SceneManager.LoadScene("Title");
                    break;
                case "Select":
                    SceneManager.LoadScene("Select");
                    break;                    
                case "Next":
                    // Next from stage 8 goes to Result; from any other stage, Next_Retry loads the
                    // following stage.
                    if(stage_num == 8)
                    {
                        SceneManager.LoadScene("Result");
                    }
                    else
                    {
                        Next_Retry("next");
                    }
                    break;       
                case "Retry":
                    Next_Retry("retry");
                    break;   
                case "Result":
                    SceneManager.LoadScene("Result");
                    break;    
                case "Ending":
                    SceneManager.LoadScene("Ending");
                    break;   
                case "Start":
                    SceneManager.LoadScene("Opening");
                    break;  
                case "Stage01":
                    //テスト用にステージ1直飛びへ
                    SceneManager.LoadScene("Stage01");
                    break;  
            }
        }
    }

    private void Next_Retry(string mode)
    {
        int tens = 0;
        int ones = 0;

        // Builds a two-digit scene name. From stage 9, next gives tens 1 and ones 0, so "Stage10";
        // from stage 3, next gives "Stage04" and retry gives "Stage03". Any other mode leaves both
        // digits at 0.
        if(mode == "next")
        {
            tens = ((stage_num + 1) / 10) % 10;
            ones = (stage_num + 1) % 10; 
        }
        else if(mode == "retry")
        {
            tens = ((stage_num) / 10) % 10;
            ones = (stage_num) % 10; 
        }

        //10の位は02桁計算などが面倒なのでここで文字列へ変換して繋げる
        SceneManager.LoadScene("Stage" + tens + "" + ones);
    }

    //強制停止の場合にポーズ処理
    //バナー再生/停止処理・BGMとSE停止
    private void OnApplicationPause(bool Pause)
    {
        // Does nothing unless AdUtility.IsAd is true.
        if(AdUtility.IsAd)
        {
            if(!Pause)
            {
                // On resume, audio and the interstitial come back only in stage 1 and later; stage
                // 0 and non-stage scenes skip both, while pausing always pauses audio.
                if(stage_num > 0)
                {
                    if(AudioController.Instance != null)
                    {
                        AudioController.UnpauseAll();
                    }
                    //インタースティシャル再生
                    if(!ads_limiter)AdInterstitial.Instance.InterstitialShow();
                }
            }
            else
            {
                if(AudioController.Instance != null)
                {
                    AudioController.PauseAll();
                }
            }
        }
    }
    public void MenuShow()
    {
        // Unless ads_limiter is set, opening the menu swaps the banners for the rectangle ad;
        // MenuClose swaps them back.
        if(!ads_limiter)
        {
            AdsBanner(false);
            AdsRectangle(true);
        }
        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ui.menu.MenuChange(true);
    }

    public void MenuClose()
    {
        if(!ads_limiter)
        {
            AdsBanner(true);
            AdsRectangle(false);
        }
        up_screen.blocker.SetActive(false);
        // The main blocker stays up while an up screen is open, so closing the menu returns to
        // that view with it still blocking the screen behind.
        if(up_screen.now_up == string.Empty)
        {
            screen.blocker.SetActive(false);
        }
        ui.menu.MenuChange(false);
    }

    public IEnumerator ShowJoint()
    {
        //クリア画面が出ている場合は消してしまう
        if(PlayerPrefs.GetInt("clear_mode")==0)
        {
            // PlayerPrefs.GetInt returns 0 when clear_mode was never stored, so the clear screen
            // is hidden in that case too before the joint view appears.
            yield return StartCoroutine(ui.clear.ClearHide_A());
        }

        btn.system_limiter = false; //再度バナーを置くので
        ui.joint.obj.SetActive(true);

        if(!ads_limiter)
        {
            AdsBanner(false);
            AdsRectangle(true);
        }
    } 


    public void HintMenuShow()
    {
        if(!ads_limiter)
        {
            AdsBanner(false);
            AdsHint(true);
        }
        screen.blocker.SetActive(true);
        up_screen.blocker.SetActive(true);
        ui.hint.obj.SetActive(true);
        //最初だけ並び替えを行う to 関数内でこのbool変数を変更
        if(ui.hint.OnceMolding[0] == false)
        {
            // The flag is set before HintLabelMolding starts, so the layout runs only the first
            // time the hint menu opens on this hint object.
            ui.hint.OnceMolding[0] = true;
            StartCoroutine(ui.hint.HintLabelMolding());
        }
        ScreenActive(false);
    }

    public void HintMenuClose()
    {
        if(!ads_limiter)
        {
            AdsBanner(true);
            AdsHint(false);
        }
        up_screen.blocker.SetActive(false);
        if(up_screen.now_up == string.Empty)
        {
            screen.blocker.SetActive(false);
        }
        ui.hint.obj.SetActive(false);
    }    
    public void HintTabChange(int tab_num)
    {
        ui.hint.TabChange(tab_num);
    }

    //誤タップ防止の画面無効化処理
    public void ScreenActive(bool enable)
    {
        // The argument is inverted: ScreenActive(true) lowers both blockers and
        // ScreenActive(false) raises them.
        screen.blocker.SetActive(!enable);
        up_screen.blocker.SetActive(!enable);
    }

    //ゲーム画面演出
    public void EventMode(bool enabled)
    {
        // Like the other ad calls, this acts on banners only while ads_limiter is clear.
        if(!ads_limiter)
        {
            // Entering event mode hides all three banners; leaving it shows the upper and lower
            // banners, but not the up-screen variant.
            if(enabled)
            {
                //広告を消す.
                if(PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet")
                {
                    AdManager.Instance.BannerHide("上段バナー");
                }
                AdManager.Instance.BannerHide("下段バナー");
                AdManager.Instance.BannerHide("下段バナーUP");
            }
            else
            {
                //元に戻す
                if(PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet")
                {
                    AdManager.Instance.BannerShow("上段バナー");
                }
                AdManager.Instance.BannerShow("下段バナー");
            }
        }
        
        // The toolbars and both blockers follow enabled regardless of ads_limiter.
        ui.tool.top.obj.SetActive(!enabled);
        ui.tool.bottom.obj.SetActive(!enabled);
        ScreenActive(!enabled);
    }

    public void AdsBanner(bool show)
    {
        // Showing restores the upper and plain lower banners; hiding also removes the up-screen
        // lower banner in case an up screen had swapped it in.
        if(show)
        {
            if(PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet")
            {
                AdManager.Instance.BannerShow("上段バナー");
            }
            AdManager.Instance.BannerShow("下段バナー");
        }
        else
        {
            if(PlayerPrefs.GetString ("use_terminal", "") != "ios_tablet")
            {
                AdManager.Instance.BannerHide("上段バナー");
            }
            AdManager.Instance.BannerHide("下段バナー");
            AdManager.Instance.BannerHide("下段バナーUP");
        }
    }

    public void AdsUpBanner(bool show)
    {
        if(show)
        {
            // Swaps between the two lower banners: the up-screen variant while an up screen is
            // open, and the plain one after it closes.
            AdManager.Instance.BannerHide("下段バナー");
            AdManager.Instance.BannerShow("下段バナーUP");
        }
        else
        {
            AdManager.Instance.BannerHide("下段バナーUP");
            AdManager.Instance.BannerShow("下段バナー");
        }
    }    

    public void AdsRectangle(bool show)
    {
        if(show)
        {
           // Used by MenuShow and ShowJoint; SceneMove hides it before leaving the scene.
           AdManager.Instance.RectanShow("レクタングル");
        }
        else
        {
            AdManager.Instance.RectangleHide("レクタングル"); 
        }
    }

        
    public void AdsHint(bool show)
    {
        if(show)
        {
           // Used by the hint menu; SceneMove also hides it.
           AdManager.Instance.RectanShow("上段レクタングル");
        }
        else
        {
            AdManager.Instance.RectangleHide("上段レクタングル"); 
        }
    }    
    //<summary>
    // 画面独自の制御関数
    //</summary>
    //Stage00
    public void Sc00_Closet_Open(bool open, bool sound = true)
    {
        // The sound plays in both directions when sound is true. With open true, index 0 becomes
        // active and index 1 inactive, and false does the reverse, so exactly one of the pair is
        // active after each call.
        if(sound)AudioController.Play("open_fusuma");
        if (open)
        {
            screen.sc00_closet[0].SetActive(true);
            screen.sc00_closet[1].SetActive(false);
        }
        else
        {
            screen.sc00_closet[0].SetActive(false);
            screen.sc00_closet[1].SetActive(true);
        }
    }
    public void Sc00_Cabinet_Open(bool open, bool sound = true)
    {
        // Same two-state toggle on the up-screen cabinet pair; BackBtnAction calls it with sound
        // false to switch back silently.
        if(sound)AudioController.Play("open_woodslide");
        if (open)
        {
            up_screen.sc00_cabinet[0].SetActive(true);
            up_screen.sc00_cabinet[1].SetActive(false);
        }
        else
        {
            up_screen.sc00_cabinet[0].SetActive(false);
            up_screen.sc00_cabinet[1].SetActive(true);
        }
    }

    public void Sc00_Box_Open(bool open, bool sound = true)
    {
        // Same toggle on the up-screen box pair.
        if(sound)AudioController.Play("open_cardboard");
        if (open)
        {
            up_screen.sc00_box[0].SetActive(true);
            up_screen.sc00_box[1].SetActive(false);
        }
        else
        {
            up_screen.sc00_box[0].SetActive(false);
            up_screen.sc00_box[1].SetActive(true);
        }
    }
    public void Sc00_Can_Open(bool open, bool sound = true)
    {
        // Same toggle on the up-screen can pair.
        if(sound)AudioController.Play("open_pencase");
        if (open)
        {
            up_screen.sc00_can[0].SetActive(true);
            up_screen.sc00_can[1].SetActive(false);
        }
        else
        {
            up_screen.sc00_can[0].SetActive(false);
            up_screen.sc00_can[1].SetActive(true);
        }
    }

    public void Sc00_Shelf_Open(bool open, bool sound = true)
    {
        // Same toggle on the up-screen shelf pair, which CommonGimmic reaches only from stage 2
        // onward.
        if(sound)AudioController.Play("open_woodcabinet");
        if (open)
        {
            up_screen.sc00_shelf[0].SetActive(true);
            up_screen.sc00_shelf[1].SetActive(false);
        }
        else
        {
            up_screen.sc00_shelf[0].SetActive(false);
            up_screen.sc00_shelf[1].SetActive(true);
        }
    }
    //Stage05
    public void Sc05_Case_Open(bool open, bool sound = true)
    {
        // Same toggle on the up-screen case pair.
        if(sound)AudioController.Play("open_timecapsel");
        if (open)
        {
            up_screen.sc05_case[0].SetActive(true);
            up_screen.sc05_case[1].SetActive(false);
        }
        else
        {
            up_screen.sc05_case[0].SetActive(false);
            up_screen.sc05_case[1].SetActive(true);
        }
    }

    public void Sc05_Bucket_Open(bool open, bool sound = true)
    {
        // Same toggle on the up-screen bucket pair.
        if(sound)AudioController.Play("open_bucket");
        if (open)
        {
            up_screen.sc05_bucket[0].SetActive(true);
            up_screen.sc05_bucket[1].SetActive(false);
        }
        else
        {
            up_screen.sc05_bucket[0].SetActive(false);
            up_screen.sc05_bucket[1].SetActive(true);
        }
    }
    //Stage06
    public void Sc06_Track_Open(bool open, bool sound = true)
    {
        // Same toggle on the up-screen track pair.
        if(sound)AudioController.Play("open_cardoor");
        if (open)
        {
            up_screen.sc06_track[0].SetActive(true);
            up_screen.sc06_track[1].SetActive(false);
        }
        else
        {
            up_screen.sc06_track[0].SetActive(false);
            up_screen.sc06_track[1].SetActive(true);
        }
    }    
}
