/*
 * Plays the opening scene and hands off to the first stage. Start resets nothing itself; it waits
 * for the base start, plays the opening music, fades the top layer out and then shows the
 * "Opening" text. The first BackBtnAction sets clear_flg to 1 and calls MoveStage01, which stops
 * the music, closes the screen UI and loads Stage01 behind a top fade-in. Later back presses run
 * only the base action. Taps, gimmick objects and location events add nothing beyond the base
 * class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OpeningManager : GameManager
{
    private UI_Fade top_fade;
    private UI_Fade bottom_fade;

    protected override void Awake()
    {
        base.Awake();
        // Both fade components are reset with Init(0f) in Awake, before Start fades them.
        top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
        bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
        top_fade.Init(0f);
        bottom_fade.Init(0f);
    }
    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        AudioController.PlayMusic("opening");
        // The bottom fade is turned on only after the top fade-out coroutine has finished.
        yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
        bottom_fade.gameObject.SetActive(true);
        yield return StartCoroutine(bottom_fade.FadeIn(0.01f, 0f));

        ads_limiter = true;
        ScreenActive(true);
        UpscreenShow("TextUp", "soundoff");
        TextShow("Opening", 0);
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
        switch ( ui.text.text_gimmic )
        {
            default:
                break;
        }
    }
    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // The flag keeps a second back press from starting another scene load.
        if ( clear_flg == 0 )
        {
            clear_flg = 1;
            MoveStage01();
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

    private void MoveStage01()
    {
        // The music, upper screen, screen input and bottom tool are all shut down before the scene
        // move starts. The fade-in coroutine is passed to SceneMove rather than started here.
        AudioController.StopMusic(1f);
        UpscreenClose();
        ScreenActive(false);
        ui.tool.bottom.obj.SetActive(false);
        StartCoroutine(SceneMove("Stage01", ui.top_fade.FadeIn(2f, 0f)));
    }
}
