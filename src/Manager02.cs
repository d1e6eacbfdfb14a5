/*
 * Runs the second stage of a point-and-click puzzle on top of GameManager, turning taps on named
 * 3D objects into item pickups, unlocks and story text. Gimmic routes each tapped object by name
 * to a handler. The handlers share three integer flags: the inherited intro_flg and clear_flg, and
 * the local boy_treat_flg and all_pencil. Those flags gate which text, objects and items appear
 * next. Back-button presses move several of these flags one step further. Timed steps run as
 * coroutines that bracket their waits with EventMode(true/false).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System.Collections;


public class Manager02 : GameManager
{
	UI_Fade top_fade, bottom_fade;

	public GameObject st02_key;

	public GameObject st02_medicine;

	public GameObject[] st02_pencile;

	public GameObject[] st02_aidbox_open;
	public GameObject[] st02_eventblocker;

	public GameObject st02_tuto_move;
	public GameObject st02_lock;

	public GameObject[] st02_boy_face;
	public GameObject st02_boy_bandage;
	public GameObject[] st02_aid;
	public GameObject st02_tag;

	public St02_Input st02_input;
	public GameObject st02_input_obj;
	public GameObject[] st02_input_btns;

	IEnumerator invoke_check;

	int boy_treat_flg = 0;
	int all_pencil = 0;



	protected override void Awake()
	{
		base.Awake ();


		// The tool bars' fades start from 0 here so Start can fade them in after the screen-wide
		// fade finishes.
		top_fade = ui.tool.top.obj.GetComponent<UI_Fade> ();
		bottom_fade = ui.tool.bottom.obj.GetComponent<UI_Fade> ();
		top_fade.Init (0f);
		bottom_fade.Init (0f);
	}

	protected override IEnumerator Start()
	{
		yield return StartCoroutine (base.Start ());

		AudioController.PlayMusic ("stage");

		// Each step waits for the one before it: the global fade-out first, then both bar fades in
		// parallel, gated on the bottom one.
		yield return StartCoroutine (ui.top_fade.FadeOut (2f));

		top_fade.gameObject.SetActive (true);
		bottom_fade.gameObject.SetActive (true);
		StartCoroutine (top_fade.FadeIn (1f));
		yield return StartCoroutine (bottom_fade.FadeIn (1f));

		AdsBanner (true);

		ScreenActive (true);

		AudioController.Play ("st02_crash");

		UpscreenShow ("TextUp", "soundoff");
		TextShow ("Intro", 0);

		// The action button stays hidden for the one-second shake so it cannot be pressed
		// mid-effect.
		ui.tool.action.obj.SetActive(false);
		screen.GetComponent<ShakeScreen> ().ShakeStart ();
		yield return new WaitForSeconds (1f);
		ui.tool.action.obj.SetActive(true);
	}

	protected override void StageUpdate()
	{
		base.StageUpdate ();
	}

	/// <summary>
	/// Only obj3d drives stage logic, matched by GameObject name. The 2D switch has no cases, and
	/// names that match no case do nothing here beyond the base call.
	/// </summary>
	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic (obj3d, obj2d);

		string tag3d = string.Empty;
		string tag2d = string.Empty;

		// 3D
		if (obj3d != null)
		{
			tag3d = obj3d.name;

			switch (tag3d) {

			case "St02_Box_Open":
				St02_AidBox_Open (false);
				break;

			case "St02_Box_Close":
				TextClose ();
				St02_AidBox_Open (true);
				break;

			case "St02_EventBlocker":
				UpscreenShow ("TextUp", "upscreen");
				TextShow ("Stage", 0);
				break;


			case "St02_Boy":
				UseMedicine ();
				break;

			case "St02_Key":
				GetKey ();
				break;

			case "St02_Lock":
				UseKey ();
				break;

			case "St02_Aid_01":
				RemoveAid(0);
				break;

			case "St02_Aid_02":
				RemoveAid(1);
				break;

			case "St02_Medicine":
				GetMedicine ();
				break;


			case "St02_Pencile_01":
				GetPencile_01 ();
				break;

			case "St02_Pencile_02":
				GetPencile_02 ();
				break;

			case "St02_Pencile_03":
				GetPencile_03 ();
				break;
			}
		}

		//2D
		if (obj2d != null) {
			tag2d = obj2d.name;
			switch(tag2d){
			}

		}
	}

	public override void TapBtnAction ()
	{
		base.TapBtnAction ();

		switch (ui.text.text_gimmic)
		{
		}

	}

	public override void BackBtnAction ()
	{
		base.BackBtnAction ();

		// Each back press can advance more than one flag. With intro_flg 0 it becomes 1 and shows
		// the move tutorial, which LocationEvent later needs.
		if (intro_flg == 0) {
			intro_flg = 1;
			st02_tuto_move.SetActive (true);
		}


		// clear_flg 1 is set by ClearEvent. Moving it to 2 means StageClear starts only once.
		if(clear_flg == 1)
		{
			clear_flg = 2;
			StartCoroutine (StageClear ());
		}


		// Closes an open aid box without the open sound whenever the player backs out.
		if (st02_aidbox_open [0].activeSelf == true) {
			St02_AidBox_Open (false, false);
		}


		// all_pencil 1 is set when the pencil is completed. The next back press shows its item
		// text once, then all_pencil stays at 2.
		if (all_pencil == 1) {
			all_pencil = 2;
			UpscreenClose ();
			UpscreenShow ("item_pencil_07", "soundoff");
			TextShow ("Stage", 6);
		}

	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent (screen_num);

		switch (screen_num) {
		
		// Eventなし
		case 0:
			break;
		case 1:
			break;
		case 2:
			// Only the first arrival at screen 2 after the tutorial is shown takes this path. It
			// unblocks the two event blockers and plays the short move event.
			if (intro_flg == 1) {
				intro_flg = 2;
				st02_tuto_move.SetActive (false);

				st02_eventblocker [0].SetActive (false);
				st02_eventblocker [1].SetActive (false);

				StartCoroutine (MoveEvent ());
			}

			break;
		}
	}
		
	// 鍵獲得
	public void GetKey()
	{
		st02_key.SetActive (false);

		ItemGet ("item_key_02");

		UpscreenClose ();
		UpscreenShow ("item_key_02", "item");
		TextShow ("Item", 0);
	}

	// 薬獲得
	public void GetMedicine()
	{
		st02_medicine.SetActive (false);

		ItemGet ("item_medicine_01");

		UpscreenClose ();
		UpscreenShow ("item_medicine_01", "item");
		TextShow ("Item", 2);
	}

	// 鉛筆入手
	public void GetPencile_01()
	{
		// Before the boy is treated (boy_treat_flg 0) the pencil stays in place and only a stage
		// line is shown.
		if (boy_treat_flg != 0) {
			st02_pencile [0].SetActive (false);
		}

		if (boy_treat_flg == 0) {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 4);
		} else if (item.ItemHaving ("item_pencil_06")) {
			ItemUse ("item_pencil_06");
			ItemGet ("item_pencil_07");

			UpscreenClose ();
			UpscreenShow ("item_pencil_07", "item");
			TextShow ("Item", 4);
			// all_pencil 1 lets the next BackBtnAction show the completed-pencil text.
			all_pencil = 1;

			item.ItemBtnActive (false);
		
		} else if (item.ItemHaving ("item_pencil_02")) {
			ItemUse ("item_pencil_02");
			ItemGet ("item_pencil_04");

			UpscreenClose ();
			UpscreenShow ("item_pencil_01", "item");
			TextShow ("Item", 4);
		} else if (item.ItemHaving ("item_pencil_03")) {
			ItemUse ("item_pencil_03");
			ItemGet ("item_pencil_05");

			UpscreenClose ();
			UpscreenShow ("item_pencil_01", "item");
			TextShow ("Item", 4);
		} else if (boy_treat_flg == 1) {
			ItemGet ("item_pencil_01");
			UpscreenClose ();
			UpscreenShow ("item_pencil_01", "item");
			TextShow ("Item", 4);
		}
	}

	public void GetPencile_02()
	{
		if(boy_treat_flg != 0) {
			st02_pencile [1].SetActive (false);
		}

		if (boy_treat_flg == 0) {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 4);
		} else if (item.ItemHaving ("item_pencil_05")) {
			ItemUse ("item_pencil_05");
			ItemGet ("item_pencil_07");

			UpscreenClose ();
			UpscreenShow ("item_pencil_07", "item");
			TextShow ("Item", 6);
			all_pencil = 1;
			item.ItemBtnActive (false);
		} else if (item.ItemHaving ("item_pencil_01")) {
			ItemUse ("item_pencil_01");
			ItemGet ("item_pencil_04");

			UpscreenClose ();
			UpscreenShow ("item_pencil_02", "item");
			TextShow ("Item", 6);
		} else if (item.ItemHaving ("item_pencil_03")) {
			ItemUse ("item_pencil_03");
			ItemGet ("item_pencil_06");

			UpscreenClose ();
			UpscreenShow ("item_pencil_02", "item");
			TextShow ("Item", 6);
		} else if (boy_treat_flg == 1) {
			ItemGet ("item_pencil_02");
			UpscreenClose ();
			UpscreenShow ("item_pencil_02", "item");
			TextShow ("Item", 6);
		}
	}

	public void GetPencile_03()
	{
		if (boy_treat_flg != 0) {
			st02_pencile [2].SetActive (false);
		}

		if (boy_treat_flg == 0) {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 4);
		} else if (item.ItemHaving ("item_pencil_04")) {
			ItemUse ("item_pencil_04");
			ItemGet ("item_pencil_07");

			UpscreenClose ();
			UpscreenShow ("item_pencil_07", "item");
			TextShow ("Item", 8);
			all_pencil = 1;

			item.ItemBtnActive (false);
		} else if (item.ItemHaving ("item_pencil_01")) {
			ItemUse ("item_pencil_01");
			ItemGet ("item_pencil_05");

			UpscreenClose ();
			UpscreenShow ("item_pencil_03", "item");
			TextShow ("Item", 8);
		} else if (item.ItemHaving ("item_pencil_02")) {
			ItemUse ("item_pencil_02");
			ItemGet ("item_pencil_06");

			UpscreenClose ();
			UpscreenShow ("item_pencil_03", "item");
			TextShow ("Item", 8);
		} else if (boy_treat_flg == 1) {
			ItemGet ("item_pencil_03");
			UpscreenClose ();
			UpscreenShow ("item_pencil_03", "item");
			TextShow ("Item", 8);
		}
	}


	// 鍵を使用
	public void UseKey()
	{
		
		// Without the key, only the generic message is shown and nothing is consumed.
		if (item.item_state.Contains ("item_key_02")) {
			ItemUse ("item_key_02");
			StartCoroutine (OpenLockShelf ());
		} else {
			TextShow ("Common", 0);
		}

	}

	// 薬を飲ませる
	public void UseMedicine()
	{
		// Order matters: a held completed pencil triggers the ending before the medicine is
		// checked. An untreated boy with no items gets Stage 2, and a treated one gets Stage 8.
		if (item.item_state.Contains ("item_pencil_07")) {
			ItemUse ("item_pencil_07");
			StartCoroutine (ClearEvent ());
		} else if (item.item_state.Contains ("item_medicine_01")) {
			ItemUse ("item_medicine_01");
			StartCoroutine (BoyTreat ());

		} else if (boy_treat_flg == 1) {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 8);
		} else {
			UpscreenShow ("TextUp", "upscreen");
			TextShow ("Stage", 2);
		}
	}
		
	/// <summary>
	/// Debounces the code check. Any pending check is stopped and replaced by a fresh one, which
	/// BtnAction01 starts after the flash. The check therefore runs 0.5 s after the last press
	/// only.
	/// </summary>
	public void InputAction01(int num)
	{
		if (invoke_check != null) {
			StopCoroutine (invoke_check);
		}
		invoke_check = null;
		invoke_check = CheckInvoke ();

		StartCoroutine (BtnAction01(num));
	}


	public void InputClear01()
	{
		// Releases the input limiters that BtnAction01 set, then plays the unlock sequence.
		btn.top_limiter = false;
		btn.bottom_limiter = false;
		StartCoroutine (OpenAidBox());
	}

	public void InputFaild01()
	{
		btn.top_limiter = false;
		btn.bottom_limiter = false;
	}

	IEnumerator CheckInvoke()
	{
		yield return new WaitForSeconds (0.5f);
		st02_input.ToggleCheck ();
	}


	IEnumerator BtnAction01(int num)
	{
		// The limiters are left on here and are released only by InputClear01 or InputFaild01.
		btn.top_limiter = true;
		btn.bottom_limiter = true;
		AudioController.Play ("st02_input");

		// All button colliders are disabled during the 0.1 s flash so a second tap cannot overlap
		// it.
		for (int i = 0; i < st02_input_btns.Length; i++) {
			st02_input_btns [i].GetComponent<Collider> ().enabled = false;
		}

		st02_input_btns [num].GetComponent<SpriteRenderer> ().enabled = true;
		yield return new WaitForSeconds (0.1f);
		st02_input_btns [num].GetComponent<SpriteRenderer> ().enabled = false;

		for (int i = 0; i < st02_input_btns.Length; i++) {
			st02_input_btns [i].GetComponent<Collider> ().enabled = true;
		}

		st02_input.ToggleInput (num);

		StartCoroutine (invoke_check);

	}

	/// <summary>
	/// Index 0 is the open-box object and index 1 the closed one, so exactly one of them is active.
	/// </summary>
	public void St02_AidBox_Open(bool open, bool sound = true)
	{
		if (sound) {
			AudioController.Play ("st01_open_compact");
		}
		st02_aidbox_open [0].SetActive (open);
		st02_aidbox_open [1].SetActive (!open);
	}

	public void RemoveAid(int num)
	{
		// The aids must be removed in order. Removing aid 0 enables aid 1's collider, and removing
		// aid 1 enables the medicine's collider.
		if (num == 0) {
			st02_aid [num].SetActive (false);
			st02_aid [num + 1].GetComponent<Collider> ().enabled = true;

		} else {
			st02_aid [num].SetActive (false);
			st02_medicine.GetComponent<Collider> ().enabled = true;

		}
	}

	IEnumerator MoveEvent()
	{
		EventMode (true);

		yield return new WaitForSeconds (0.5f);

		EventMode (false);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Intro'", 0);
	}

	IEnumerator OpenLockShelf()
	{
		EventMode (true);

		AudioController.Play ("unlock_01");

		yield return new WaitForSeconds (1.5f);

		EventMode (false);
		TextShow ("Common", 2);
		st02_lock.SetActive (false);

		// After the lock is gone, the second shelf becomes tappable.
		up_screen.sc00_shelf [1].GetComponent<Collider> ().enabled = true;
	}

	IEnumerator OpenAidBox()
	{
		EventMode (true);

		AudioController.Play ("unlock_01");

		yield return new WaitForSeconds (1.5f);

		EventMode (false);

		UpscreenClose ();
		UpscreenShow ("St02_AidBox", "upscreen");

		TextShow ("Common", 2);
		// Once the code is solved, the tag and input panel are removed and the closed box becomes
		// tappable so it can be opened.
		st02_tag.SetActive (false);
		st02_input_obj.SetActive (false);
		st02_aidbox_open [1].GetComponent<Collider> ().enabled = true;
	}



	IEnumerator BoyTreat()
	{
		// The flag is set before the wait, so pencil pickups switch to the treated behaviour at
		// once.
		boy_treat_flg = 1;

		EventMode (true);
		AudioController.Play ("st02_treat");

		yield return new WaitForSeconds (1f);
		EventMode (false);
		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Stage'", 0);

		st02_boy_face [0].SetActive (false);
		st02_boy_bandage.SetActive (true);
	}
		
	IEnumerator ClearEvent()
	{
		// The ending is marked first so BackBtnAction can start StageClear once the text is
		// dismissed.
		clear_flg = 1;

		screen.blocker.SetActive (true);
		ui.tool.move.obj.SetActive (false);

		StartCoroutine (top_fade.FadeOut (1.5f));

		// Both bars fade out together, and the wait is gated on the bottom fade.
		yield return(StartCoroutine (bottom_fade.FadeOut (1.5f)));

		yield return StartCoroutine (bottom_fade.FadeIn (0.001f, 0f));

		UpscreenShow ("TextUp", "upscreen");
		TextShow ("Clear", 0);

		st02_boy_face [1].SetActive (true);
	}




}
