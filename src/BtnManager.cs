/*
 * Button handlers that check one of four limiter flags, play a sound for most presses, then pass
 * the action on to the GameManager singleton. AllBtnLimiter sets all four flags at once. ClearBtn
 * sets system_limiter itself, so the clear button answers once until something clears that flag.
 */
using UnityEngine;

/// <summary>
/// The handlers that the scene's buttons call. Each does nothing while its limiter is set: bottom
/// (move, tap, back), item (the item box), top (menu and hint), system (clear, joint and scene
/// buttons).
/// </summary>
public class BtnManager : MonoBehaviour
{
    public bool system_limiter;
    public bool item_limiter;
    public bool top_limiter;
    public bool bottom_limiter;

    private GameManager game
    {
        get { return GameManager.Instance; }
    }

    public void AllBtnLimiter(bool limit)
    {
        system_limiter = limit;
        item_limiter = limit;
        top_limiter = limit;
        bottom_limiter = limit;
    }

    //移動矢印 left/right/center
    public void MoveBtn(string direction)
    {
        if (bottom_limiter) return;
        AudioController.Play("btn_move");
        game.LocationMove(direction);
    }

    //テキスト送り
    public void TapBtn()
    {
        if (bottom_limiter) return;
        game.TextChange();
        game.TapBtnAction();
    }

    //テキスト表示中はテキストを閉じる、それ以外は上画面を戻る
    public void BackBtn()
    {
        if (bottom_limiter) return;
        AudioController.Play("btn_back");
        // Back leaves the close-up only when no text event is open. BackBtnAction runs in both
        // cases.
        if (game.ui.text.now_event == null)
        {
            game.UpscreenBack();
        }
        game.BackBtnAction();
    }

    public void ItemBtn(int item_num)
    {
        if (item_limiter) return;
        game.ItemSelect(item_num);
    }

    public void MenuBtn(bool show)
    {
        if (top_limiter) return;
        AudioController.Play("btn_menu");
        if (show) game.MenuShow();
        else game.MenuClose();
    }

    public void HintBtn(bool show)
    {
        if (top_limiter) return;
        AudioController.Play("btn_menu");
        if (show) game.HintMenuShow();
        else game.HintMenuClose();
    }

    public void HintTabBtn(int tab_num)
    {
        if (top_limiter) return;
        game.HintTabChange(tab_num);
    }

    //クリア画面のボタン
    public void ClearBtn()
    {
        if (system_limiter) return;
        // Set before the coroutine starts, so a second press, and any SceneBtn press, returns at
        // once.
        system_limiter = true;
        StartCoroutine(game.ShowJoint());
    }

    //シーン移動ボタン(Next,Retry,Select,Title…)
    public void SceneBtn(string scene_name)
    {
        if (system_limiter) return;
        AudioController.Play("btn_start");
        // SceneMove is handed the FadeIn enumerator without starting it. The coroutine runs on
        // this component, so it stops if this object is disabled or destroyed.
        StartCoroutine(game.SceneMove(scene_name, game.ui.top_fade.FadeIn(1f, 0f)));
    }
}
