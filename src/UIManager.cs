using UnityEngine;

/// <summary>
/// The screen's interface: the tool bars, the text window, the portraits, the hint, clear, menu and
/// joint screens, the hint download, and the fades over the whole screen (top) and the room (mid).
/// </summary>
public class UIManager : MonoBehaviour
{
    public UI_Tool tool;
    public UI_Text text;
    public UI_Chara chara;
    public UI_Hint hint;
    public UI_Clear clear;
    public UI_Menu menu;
    public UI_Joint joint;
    public UI_TextDownload text_dl;
    public UI_Fade top_fade;            // 画面全体の黒フェード
    public UI_Fade mid_fade;            // 部屋だけのフェード

    public GameObject main_camera;
    public GameObject ui_camera;
    public GameObject up_camera;

    private void Awake()
    {
        // タップ判定に使うカメラをGameManagerへ渡す
        GameManager game = GameManager.Instance;
        game.main_camera = main_camera;
        game.ui_camera = ui_camera;
        game.up_camera = up_camera;
    }

    //要素生成前の黒画面
    public void SetBlackScreen()
    {
        top_fade.gameObject.SetActive(true);
        top_fade.Init(1f);
    }

    /// <summary>
    /// The start state: tool bars hidden until the stage fades them in, no text, no portrait, the
    /// move arrows up, and the hint, menu, joint and clear screens closed.
    /// </summary>
    public void InitUI()
    {
        tool.top.obj.SetActive(false);
        tool.bottom.obj.SetActive(false);
        tool.bottom.text_frame.SetActive(false);
        tool.bottom.chara_frame.SetActive(false);
        tool.ChangeBtnMode("move");
        tool.ChangeBtnAction("all");
        chara.name_frame.SetActive(false);
        chara.CharacterHide("all");
        hint.obj.SetActive(false);
        menu.MenuChange(false);
        joint.obj.SetActive(false);
        clear.obj.SetActive(false);
        mid_fade.Init(0f);
    }
}
