/*
 * Runs the ending scene as a fixed chain of timed steps on top of the shared GameManager flow.
 * Start waits for the base start, plays the ending music and both deco tweens, fades the top layer
 * out and then shows the "Ending" text. Each BackBtnAction call moves clear_flg one step from 0 to
 * 4 and starts one coroutine, so the steps always run in this order: MakeFlowerArch,
 * UseFlowerArch, LastMessage, ResultShow. The first three steps end by turning the bottom tool
 * back on and showing the next text key. TapBtnAction swaps the visible face or character objects
 * according to the current text's gimmick tag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingManager : GameManager
{
    /// <summary>
    /// Both fades are taken from the tool's top and bottom objects and reset with Init(0f) in
    /// Awake, so they are ready before Start uses them.
    /// </summary>
    private UI_Fade top_fade;
    private UI_Fade bottom_fade;
    /// <summary>
    /// The coroutines use chara_01 indices 0 to 3 and chara_02 indices 0 to 2, so the arrays need
    /// at least four and three entries.
    /// </summary>
    public TweenAlpha[] chara_01;
    public TweenAlpha[] chara_02;
    /// <summary>
    /// Holds three alternative faces; after a face tag exactly one of them is active.
    /// </summary>
    public GameObject[] face_01;
    public TweenAlpha[] deco;
    public GameObject result_obj;
    public GameObject result_thanks;
    public GameObject result_review;
    public GameObject[] btn_frame;

    protected override void Awake()
    {
        base.Awake();
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0f);
        bottom_fade.Init(0f);
    }
    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        AudioController.PlayMusic("ending");
        deco[0].PlayForward();
        deco[1].PlayForward();
        // The bottom fade is turned on only after the top fade-out coroutine has finished.
        yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
        bottom_fade.gameObject.SetActive(true);
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0f));

        ads_limiter = true;
        ScreenActive(true);
        UpscreenShow("TextUp", "soundoff");
        TextShow("Ending", 0);
    }
    protected override void StageUpdate()
    {
        base.StageUpdate();
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        string name3d = string.Empty;
        string name2d = string.Empty;

        if ( obj3d != null )
        {
            name3d = obj3d.name;
            switch ( name3d )
            {

            }
        }

        if ( obj2d != null )
        {
            name2d = obj2d.name;
            switch ( name2d )
            {

            }
        }
    }
    public override void TapBtnAction()
    {
        base.TapBtnAction();
        // The tags face_01 to face_03 pick index 0 to 2 of face_01 and turn off the other two, and
        // ane_change_01 swaps chara_02[0] for chara_02[1]; any other tag changes nothing.
        switch ( ui.text.text_gimmic )
        {
            case "face_01":
                face_01[0].SetActive(true);
                face_01[1].SetActive(false);
                face_01[2].SetActive(false);
                break;
            case "face_02":
                face_01[0].SetActive(false);
                face_01[1].SetActive(true);
                face_01[2].SetActive(false);
                break;
            case "face_03":
                face_01[0].SetActive(false);
                face_01[1].SetActive(false);
                face_01[2].SetActive(true);
                break;
            case "ane_change_01":
                chara_02[0].gameObject.SetActive(false);
                chara_02[1].gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // clear_flg is the step counter. For example, the third press finds 2, sets it to 3 and
        // starts LastMessage. Once it reaches 4, further presses run only the base action.
        if ( clear_flg == 0 )
        {
            clear_flg = 1;
            StartCoroutine(MakeFlowerArch());
        }
        else if ( clear_flg == 1 )
        {
            clear_flg = 2;
            StartCoroutine(UseFlowerArch());
        }
        else if ( clear_flg == 2 )
        {
            clear_flg = 3;
            StartCoroutine(LastMessage());
        }
        else if ( clear_flg == 3 )
        {
            clear_flg = 4;
            StartCoroutine(ResultShow());
        }
    }
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch ( screen_num )
        {
            case 1:
                break;
            default:
                break;
        }
    }

    public void InputAction01()
    {
    }

    public void InputClear01()
    {
    }

    public void InputFaild01()
    {
    }

    /// <summary>
    /// Plays three character tweens, waits 2 seconds for them, then brings the bottom tool back and
    /// shows "Ending'".
    /// </summary>
    private IEnumerator MakeFlowerArch()
    {
        EventMode(true);
        chara_01[0].PlayForward();
        chara_01[1].PlayForward();
        chara_02[0].PlayForward();
        yield return new WaitForSeconds(2f);
        ui.tool.bottom.obj.SetActive(true);
        ScreenActive(true);
        UpscreenShow("TextUp", "soundoff");
        TextShow("Ending'", 0);
    }

    private IEnumerator UseFlowerArch()
    {
        EventMode(true);
        // chara_01[1] plays in reverse while chara_01[2] plays forward. After 4 seconds [2] is
        // swapped for [3] and chara_02[1] and [2] come in. The text appears after 2 more seconds,
        // 6 in total.
        chara_01[1].PlayReverse();
        chara_01[2].PlayForward();
        yield return new WaitForSeconds(4f);
        chara_01[2].PlayReverse();
        chara_01[3].PlayForward();
        chara_02[1].PlayForward();
        chara_02[2].PlayForward();
        yield return new WaitForSeconds(2f);
        ui.tool.bottom.obj.SetActive(true);
        ScreenActive(true);
        UpscreenShow("TextUp", "soundoff");
        TextShow("Ending''", 0);
    }

    private IEnumerator LastMessage()
    {
        EventMode(true);
        // Shows result_obj, then after 2 seconds shows the last text, "Ending'''".
        result_obj.SetActive(true);
        yield return new WaitForSeconds(2f);
        ui.tool.bottom.obj.SetActive(true);
        ScreenActive(true);
        UpscreenShow("TextUp", "soundoff");
        TextShow("Ending'''", 0);
    }

    private IEnumerator ResultShow()
    {
        // Unlike the earlier steps, this one hides the bottom tool and calls ScreenActive(false)
        // instead of showing text. The thanks object appears at once, and the review object and
        // both btn_frame entries appear 3 seconds later.
        ui.tool.bottom.obj.SetActive(false);
        ScreenActive(false);
        result_thanks.SetActive(true);
        yield return new WaitForSeconds(3f);
        result_review.SetActive(true);
        btn_frame[0].SetActive(true);
        btn_frame[1].SetActive(true);
    }
}
