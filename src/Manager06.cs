/*
 * Runs one puzzle stage as a chain of small state counters that taps and back-button presses
 * advance. Gimmic routes taps on named 3D objects to handlers. BackBtnAction moves the intro,
 * clear, toolbox and ZZY counters forward, and LocationEvent starts the clear sequence when screen
 * 6 is reached with zzy_flg at 2. The toolbox is picked up, unlocked through a code input whose
 * success arrives via InputClear01, and then used on the farmer, which opens the ZZY event.
 * Coroutines hold EventMode while sounds and fades play, then show the next text.
 */
using System.Collections;
using UnityEngine;

public class Manager06 : GameManager {
  private UI_Fade top_fade;
  private UI_Fade bottom_fade;
  public GameObject[] st06_tool_open;
  public GameObject st06_maphalf;
  public GameObject st06_toolbox;
  public GameObject sc05_case;
  public GameObject sc04_zzy;
  public GameObject[] st06_farmar;
  public GameObject[] st06_track;
  public St02_Input st06_input;
  public GameObject st06_input_obj;
  IEnumerator invoke_check;

  /// <summary>
  /// Toolbox progress: 1 when picked up, 2 after the next back press enables the code input, 3 once
  /// it is used on the farmer.
  /// </summary>
  private int get_toolbox;
  /// <summary>
  /// Lock progress: 1 when the code is solved, 2 after the toolbox is used, 3 after the ZZY event
  /// text.
  /// </summary>
  private int box_open;
  /// <summary>
  /// ZZY progress: 1 after the event text, 2 once a back press hides sc04_zzy, 3 when screen 6
  /// starts ClearEvent.
  /// </summary>
  private int zzy_flg;


  protected override void Awake() {
    base.Awake();
    top_fade = ui.tool.top.obj.GetComponent<UI_Fade>();
    bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade>();
    top_fade.Init(0);
    bottom_fade.Init(0);
  }
  protected override IEnumerator Start() {
    yield return StartCoroutine(base.Start());
    AudioController.PlayMusic("stage");
    yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
    top_fade.gameObject.SetActive(true);
    bottom_fade.gameObject.SetActive(true);
    // The top fade is not awaited; both fades take the same time, so waiting on the bottom one
    // covers both.
    StartCoroutine(top_fade.FadeIn(1f, 0f));
    yield return StartCoroutine(bottom_fade.FadeIn(1f, 0f));
    AdsBanner(true);
    ScreenActive(true);
    Sc05_Case_Open(true, false);
    // The case collider stays off during the intro text and is turned back on by the first back
    // press.
    up_screen.sc05_case[0].GetComponent<Collider>().enabled = false;
    UpscreenShow("Sc05_Case", "upscreen");
    TextShow("Intro");
  }
  protected override void StageUpdate() {
    base.StageUpdate();
  }
  protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
    base.Gimmic(obj3d, obj2d);
    string tag3d = string.Empty;
    string tag2d = string.Empty;
    if (obj3d != null) {
      tag3d = obj3d.name;
      switch (tag3d) {
      case "St06_Tool_Open":
        St06_Tool_Open(false);
        break;
      case "St06_Tool_Close":
        TextClose();
        St06_Tool_Open(true);
        break;
      case "St06_Toolbox":
        GetToolbox();
        break;
      case "St06_Farmar":
        UseToolbox();
        break;
      case "Sc04_ZZY":
        ZZYEvent();
        break;
      case "St06_Input":
        TextClose();
        break;
      }
    }
    if (obj2d != null) {
      tag2d = obj2d.name;
      switch (tag2d) {
      }
    }
  }
  public override void TapBtnAction() {
    base.TapBtnAction();
    // Tags set by the current text drive the farmer frames: hand_01 shows frame 2, and hand_02
    // swaps frame 2 for frame 3.
    switch (ui.text.text_gimmic) {
    case "change_up":
      UpscreenChange("TextUp");
      break;
    case "hand_01":
      st06_farmar[2].SetActive(true);
      break;
    case "hand_02":
      st06_farmar[2].SetActive(false);
      st06_farmar[3].SetActive(true);
      break;
    }
  }
  public override void BackBtnAction() {
    // Each counter uses an if/else chain, so one press moves it at most one step. For example,
    // clear_flg 1 runs MoveTrack and becomes 2, and the following press runs MovedTrack.
    base.BackBtnAction();
    if (intro_flg == 0) {
      intro_flg = 1;
      up_screen.sc05_case[0].GetComponent<Collider>().enabled = true;
      GetMaphalf();
    } else if (intro_flg == 1) {
      intro_flg = 2;
      StartCoroutine(RemoveHole());
    } else if (intro_flg == 2) {
      intro_flg = 3;
      StartCoroutine(TalkMan());
    }
    if (clear_flg == 1) {
      clear_flg = 2;
      StartCoroutine(MoveTrack());
    } else if (clear_flg == 2) {
      clear_flg = 3;
      StartCoroutine(MovedTrack());
    } else if (clear_flg == 3) {
      clear_flg = 4;
      StartCoroutine(ClearEvent2());
    } else if (clear_flg == 4) {
      clear_flg = 5;
      StartCoroutine(ClearEvent3());
    } else if (clear_flg == 5) {
      clear_flg = 6;
      StartCoroutine(StageClear());
    }
    if (st06_tool_open[0].activeSelf) {
      St06_Tool_Open(false, false);
    }
    // The code input's collider is enabled only here, on the back press after the toolbox is
    // picked up.
    if (get_toolbox == 1) {
      st06_input_obj.GetComponent<Collider>().enabled = true;
      get_toolbox = 2;
      UpscreenShow("TextUp", "upscreen");
      TextShow("Stage'");
    }
    if (zzy_flg == 1) {
      zzy_flg = 2;
      sc04_zzy.SetActive(false);
    }
  }
  public override void LocationEvent(int screen_num) {
    base.LocationEvent(screen_num);
    switch (screen_num) {
    case 6:
      if (zzy_flg == 2) {
        zzy_flg = 3;
        StartCoroutine(ClearEvent());
      }
      break;
    }
  }
  public void GetMaphalf() {
    st06_maphalf.SetActive(false);
    ItemGet("item_maphalf_01");
    UpscreenClose();
    UpscreenShow("item_maphalf_01", "item");
    TextShow("Intro'");
  }
  public void GetToolbox() {
    get_toolbox = 1;
    st06_toolbox.SetActive(false);
    ItemGet("item_toolbox_01");
    UpscreenClose();
    UpscreenShow("item_toolbox_01", "item");
    TextShow("Item");
  }
  public void UseToolbox() {
    // Branch order matters. Using the toolbox needs it held and the lock solved. Otherwise
    // get_toolbox 2 (held, still locked) shows the first hint, box_open 2 (already used) shows
    // hint 4, and any other state shows hint 2.
    if (item.item_state.Contains("item_toolbox_01") && box_open == 1) {
      get_toolbox = 3;
      box_open = 2;
      ItemUse("item_toolbox_01");
      UpscreenShow("TextUp", "upscreen");
      TextShow("Stage''");
    } else if (get_toolbox == 2) {
      UpscreenShow("TextUp", "upscreen");
      TextShow("Stage");
    } else if (box_open == 2) {
      UpscreenShow("TextUp", "upscreen");
      TextShow("Stage", 4);
    } else {
      UpscreenShow("TextUp", "upscreen");
      TextShow("Stage", 2);
    }
  }
  /// <summary>
  /// Both limiters stay on while digits are entered. The check coroutine restarts on every tap, so
  /// it runs 0.5 s after the last tap.
  /// </summary>
  public void InputAction01(int num) {
    btn.top_limiter = true;
    btn.bottom_limiter = true;
    st06_input.ToggleInput(num);
    AudioController.Play("st02_input");
    if (invoke_check != null) StopCoroutine(invoke_check);
    invoke_check = null;
    invoke_check = CheckInvoke();
    StartCoroutine(invoke_check);
  }
  public void InputClear01() {
    btn.top_limiter = false;
    btn.bottom_limiter = false;
    StartCoroutine(OpenLockToolbox());
  }
  public void InputFaild01() {
    btn.top_limiter = false;
    btn.bottom_limiter = false;
  }
  IEnumerator CheckInvoke() {
    yield return new WaitForSeconds(0.5f);
    st06_input.ToggleCheck();
  }
  /// <summary>
  /// Index 0 is the open view and index 1 its closed counterpart; exactly one of them is active
  /// after each call.
  /// </summary>
  public void St06_Tool_Open(bool open, bool sound = true) {
    if (sound) AudioController.Play("st06_box");
    st06_tool_open[0].SetActive(open);
    st06_tool_open[1].SetActive(!open);
  }
  public void ZZYEvent() {
    if (box_open == 2) {
      box_open = 3;
      zzy_flg = 1;
      UpscreenShow("TextUp", "upscreen");
      TextShow("Stage'''");
    }
  }
  IEnumerator RemoveHole() {
    EventMode(true);
    AudioController.Play("st05_scoop");
    yield return new WaitForSeconds(2f);
    EventMode(false);
    sc05_case.SetActive(false);
    UpscreenShow("TextUp", "upscreen");
    TextShow("Intro'", 6);
  }
  IEnumerator TalkMan() {
    AudioController.Play("btn_move");
    yield return StartCoroutine(LocationFade(6));
    UpscreenShow("TextUp", "upscreen");
    TextShow("Intro''");
  }
  /// <summary>
  /// Marks the lock as solved, shows the open box, and removes the input object. It then enables
  /// index 1's collider so the box can be reopened after it is closed.
  /// </summary>
  IEnumerator OpenLockToolbox() {
    box_open = 1;
    EventMode(true);
    AudioController.Play("unlock_01");
    yield return new WaitForSeconds(1f);
    EventMode(false);
    UpscreenClose();
    UpscreenShow("item_toolbox_01", "upscreen");
    TextShow("Common", 2);
    St06_Tool_Open(true, false);
    st06_input_obj.SetActive(false);
    st06_tool_open[1].GetComponent<Collider>().enabled = true;
  }
  /// <summary>
  /// Sets clear_flg to 1 so later back presses run the track, car and clear steps in order. The
  /// blocker and the hidden move control keep navigation off during the sequence.
  /// </summary>
  IEnumerator ClearEvent() {
    clear_flg = 1;
    screen.blocker.SetActive(true);
    ui.tool.move.obj.SetActive(false);
    StartCoroutine(top_fade.FadeOut(1.5f, 1f));
    yield return StartCoroutine(bottom_fade.FadeOut(1.5f, 1f));
    yield return StartCoroutine(bottom_fade.FadeIn(0.001f, 0f));
    UpscreenShow("TextUp", "upscreen");
    TextShow("Stage''''");
  }
  IEnumerator MoveTrack() {
    EventMode(true);
    yield return StartCoroutine(ui.mid_fade.FadeIn(2f, 0f));
    EventMode(false);
    UpscreenShow("TextUp", "upscreen");
    TextShow("Stage''''", 4);
    st06_farmar[0].SetActive(false);
    st06_track[0].SetActive(false);
    st06_track[1].SetActive(true);
  }
  IEnumerator MovedTrack() {
    EventMode(true);
    yield return StartCoroutine(ui.mid_fade.FadeOut(2f, 1f));
    EventMode(false);
    UpscreenShow("TextUp", "upscreen");
    TextShow("Clear");
  }
  IEnumerator ClearEvent2() {
    EventMode(true);
    yield return new WaitForSeconds(1f);
    AudioController.Play("open_cardoor");
    yield return new WaitForSeconds(1f);
    EventMode(false);
    UpscreenShow("TextUp", "upscreen");
    TextShow("Clear", 6);
    st06_farmar[1].SetActive(true);
  }
  /// <summary>
  /// Hides the farmer frame shown in ClearEvent2 and plays the track's alpha tween with the car
  /// sound; the next back press runs StageClear.
  /// </summary>
  IEnumerator ClearEvent3() {
    st06_farmar[1].SetActive(false);
    st06_track[1].GetComponent<TweenAlpha>().PlayForward();
    EventMode(true);
    AudioController.Play("st06_car");
    yield return new WaitForSeconds(2f);
    EventMode(false);
    UpscreenShow("TextUp", "upscreen");
    TextShow("Clear'");
  }
}
