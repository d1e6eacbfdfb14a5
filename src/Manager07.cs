/*
 * Runs the final puzzle stage. The player starts holding one map half, collects pincers, the other
 * half and a card, and opens a fence through a code input. Gimmic routes taps on named objects,
 * and tapping either upscreen map half leads to the same merge into item_map_01. Cutting the wire
 * with the pincers yields card 03, which OpenCard turns into card 04. Once the fence opens,
 * clear_flg 1 makes the next back press run MoveEnding, which saves the result, hides the banners
 * and moves to the Ending scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AdExtension;

public class Manager07 : GameManager {
  private UI_Fade top_fade;
  private UI_Fade bottom_fade;
  public GameObject st07_penchi;
  public GameObject[] st07_map;
  public GameObject[] st07_card;
  public GameObject[] st07_fance;
  public GameObject st07_up_sign;
  public UI_Fade st07_white_fade;
  public St07_Input st07_input;
  public GameObject[] st07_input_obj;
  IEnumerator invoke_check;

  /// <summary>
  /// Set to 1 on the first fence tap, so its hint text appears only once.
  /// </summary>
  private int fance_text;
  private int open_card;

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
    ItemGet("item_maphalf_01", false);
    yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
    top_fade.gameObject.SetActive(true);
    bottom_fade.gameObject.SetActive(true);
    StartCoroutine(top_fade.FadeIn(1f, 0f));
    yield return StartCoroutine(bottom_fade.FadeIn(1f, 0f));
    AdsBanner(true);
    ScreenActive(true);
    UpscreenShow("TextUp", "upscreen");
    TextShow("Intro");
    // Item use stays blocked until the first back press ends the intro.
    btn.item_limiter = true;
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
      case "Sc07_Fance":
        if (fance_text == 0) {
          fance_text = 1;
          TextShow("Stage'");
        }
        break;
      case "St07_Penchi":
        GetPenchi();
        break;
      case "St07_Map":
        GetMapHalf();
        break;
      // Tapping one upscreen half calls the method that checks whether the other half is held.
      case "Up_Maphalf_01":
        UseMap02();
        break;
      case "Up_Maphalf_02":
        UseMap01();
        break;
      case "St07_Card":
        UsePenchi();
        break;
      // The Up_Card_03 tap and the open_card text tag both start OpenCard.
      case "Up_Card_03":
        StartCoroutine(OpenCard());
        break;
      case "Sc07_Fance_Close":
        StartCoroutine(OpenFance());
        break;
      case "St07_Mark_01":
        TextClose();
        break;
      case "St07_Mark_02":
        TextClose();
        break;
      case "St07_Mark_03":
        TextClose();
        break;
      case "St07_Mark_04":
        TextClose();
        break;
      case "St07_Mark_05":
        TextClose();
        break;
      case "St07_Mark_06":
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
    switch (ui.text.text_gimmic) {
    case "open_card":
      StartCoroutine(OpenCard());
      break;
    default:
      break;
    }
  }
  public override void BackBtnAction() {
    base.BackBtnAction();
    if (intro_flg == 0) {
      intro_flg = 1;
      btn.item_limiter = false;
    }
    // This is reached only after OpenFance sets clear_flg to 1. Stepping it to 2 makes the ending
    // start once.
    if (clear_flg == 1) {
      clear_flg = 2;
      StartCoroutine(MoveEnding());
    }
  }
  public override void LocationEvent(int screen_num) {
    base.LocationEvent(screen_num);
    switch (screen_num) {
    }
  }
  public void GetPenchi() {
    st07_penchi.SetActive(false);
    ItemGet("item_penchi_01");
    UpscreenClose();
    UpscreenShow("item_penchi_01", "item");
    TextShow("Item");
  }
  public void GetMapHalf() {
    st07_map[0].SetActive(false);
    st07_map[1].SetActive(false);
    ItemGet("item_maphalf_02");
    UpscreenClose();
    UpscreenShow("item_maphalf_02", "item");
    TextShow("Item", 2);
  }
  public void GetCard() {
    st07_card[0].SetActive(false);
    st07_card[1].SetActive(false);
    ItemGet("item_card_03");
    UpscreenClose();
    UpscreenShow("item_card_03", "item");
    TextShow("Item'");
    st07_up_sign.transform.localPosition = new Vector3(0f, -0.8f, -0.02f);
  }
  /// <summary>
  /// Needs the first half to be held. Both halves are used up and replaced by the full map;
  /// UseMap02 is the mirror case.
  /// </summary>
  public void UseMap01() {
    if (item.item_state.Contains("item_maphalf_01")) {
      ItemUse("item_maphalf_01");
      ItemUse("item_maphalf_02");
      ItemGet("item_map_01");
      UpscreenClose();
      UpscreenShow("item_map_01", "item");
      TextShow("Item", 4);
    }
  }
  public void UseMap02() {
    if (item.item_state.Contains("item_maphalf_02")) {
      ItemUse("item_maphalf_01");
      ItemUse("item_maphalf_02");
      ItemGet("item_map_01");
      UpscreenClose();
      UpscreenShow("item_map_01", "item");
      TextShow("Item", 4);
    }
  }
  /// <summary>
  /// Without the pincers, the tap only shows the stage hint.
  /// </summary>
  public void UsePenchi() {
    if (item.item_state.Contains("item_penchi_01")) {
      ItemUse("item_penchi_01");
      StartCoroutine(RemoveWire());
    } else {
      TextShow("Stage");
    }
  }
  /// <summary>
  /// The check coroutine restarts on each tap, so the code is checked 0.5 s after the last tap.
  /// </summary>
  public void InputAction01(int num) {
    AudioController.Play("st02_input");
    btn.top_limiter = true;
    btn.bottom_limiter = true;
    st07_input.ToggleInput(num);
    if (invoke_check != null) StopCoroutine(invoke_check);
    invoke_check = null;
    invoke_check = CheckInvoke();
    StartCoroutine(invoke_check);
  }
  public void InputClear01() {
    btn.top_limiter = false;
    btn.bottom_limiter = false;
    StartCoroutine(OpenLockFance());
  }
  public void InputFaild01() {
    btn.top_limiter = false;
    btn.bottom_limiter = false;
  }
  IEnumerator CheckInvoke() {
    yield return new WaitForSeconds(0.5f);
    st07_input.ToggleCheck();
  }
  /// <summary>
  /// Fades the wire with its tween and plays two cuts 0.5 s apart. It then hides the wire and waits
  /// another second before GetCard hands over the card.
  /// </summary>
  IEnumerator RemoveWire() {
    EventMode(true); {
      st07_card[2].GetComponent<TweenAlpha>().PlayForward();
      AudioController.Play("st07_penchi");
      yield return new WaitForSeconds(0.5f);
      AudioController.Play("st07_penchi");
      yield return new WaitForSeconds(0.5f);
      st07_card[2].SetActive(false);
      yield return new WaitForSeconds(1f);
      EventMode(false);
    }
    GetCard();
  }
  /// <summary>
  /// Swaps card 03 for card 04 at once, then waits a second under EventMode before showing the
  /// text.
  /// </summary>
  IEnumerator OpenCard() {
    EventMode(true);
    ItemUse("item_card_03");
    ItemGet("item_card_04");
    UpscreenClose();
    UpscreenShow("item_card_04", "item");
    yield return new WaitForSeconds(1f);
    EventMode(false);
    TextShow("Stage''");
  }
  /// <summary>
  /// After the unlock tween, removes both input objects. It then enables fance[1]'s collider and
  /// disables fance[2]'s, so later fence taps reach fance[1].
  /// </summary>
  IEnumerator OpenLockFance() {
    EventMode(true);
    yield return new WaitForSeconds(1f);
    UpscreenClose();
    UpscreenShow("Sc07_Fance", "soundoff");
    AudioController.Play("unlock_01");
    st07_input_obj[1].GetComponent<TweenAlpha>().PlayForward();
    yield return new WaitForSeconds(2f);
    EventMode(false);
    st07_input_obj[0].SetActive(false);
    st07_input_obj[1].SetActive(false);
    st07_fance[1].GetComponent<Collider>().enabled = true;
    st07_fance[2].GetComponent<Collider>().enabled = false;
    UpscreenClose();
    UpscreenShow("TextUp", "upscreen");
    TextShow("Common", 2);
  }
  /// <summary>
  /// Sets clear_flg first so the back press after the clear text starts MoveEnding. It swaps the
  /// fence views, blocks the screen, hides navigation, and fades the music and both tool panels
  /// over 1.5 s.
  /// </summary>
  IEnumerator OpenFance() {
    clear_flg = 1;
    UpscreenClose();
    AudioController.Play("st07_fance");
    st07_fance[0].SetActive(true);
    st07_fance[1].SetActive(false);
    screen.blocker.SetActive(true);
    ui.tool.move.obj.SetActive(false);
    AudioController.StopMusic(1.5f);
    StartCoroutine(top_fade.FadeOut(1.5f, 1f));
    yield return StartCoroutine(bottom_fade.FadeOut(1.5f, 1f));
    yield return StartCoroutine(bottom_fade.FadeIn(0.001f, 0f));
    UpscreenShow("TextUp", "upscreen");
    TextShow("Clear");
  }
  IEnumerator MoveEnding() {
		UpscreenClose();
    ScreenActive(false);
    ui.tool.bottom.obj.SetActive(false);
		// The top banner is skipped when the stored terminal is ios_tablet; the two lower banners
		// are hidden in every case.
		if (PlayerPrefs.GetString("use_terminal", "") != "ios_tablet") {
	    AdManager.Instance.BannerHide("上段バナー");
		}
    AdManager.Instance.BannerHide("下段バナー");
		AdManager.Instance.BannerHide("下段バナーUP");
    // The result is sent without waiting and saved before the white fade and the scene change.
    StartCoroutine(ui.clear.ServerSend());
    ui.clear.StageSave();
    ads_limiter = false;
    yield return StartCoroutine(st07_white_fade.FadeIn(2f, 0f));
    StartCoroutine(SceneMove("Ending", ui.top_fade.FadeIn(2f, 0f)));
  }
}
