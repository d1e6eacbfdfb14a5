using UnityEngine;

/// <summary>
/// The tool bars: the top one (location label, menu and hint buttons) and the bottom one (text and
/// portrait frames), the move arrows and the action buttons (tap and back).
/// </summary>
public class UI_Tool : MonoBehaviour
{
    [System.Serializable]
    public class Top
    {
        public GameObject obj;
        public GameObject location_frame;
        public UILabel location_label;
    }

    [System.Serializable]
    public class Bottom
    {
        public GameObject obj;
        public GameObject text_frame;
        public GameObject chara_frame;
    }

    [System.Serializable]
    public class Move
    {
        public GameObject obj;
        public GameObject btn_left;
        public GameObject btn_right;
        public GameObject btn_center;
    }

    [System.Serializable]
    public class Action
    {
        public GameObject obj;
        public GameObject btn_tap;
        public GameObject btn_back;
    }

    public Top top;
    public Bottom bottom;
    public Move move;
    public Action action;

    public void ChangeLocationLabel(string location)
    {
        top.location_label.text = location;
    }

    /// <summary>
    /// Shows the arrows that GameManager.LocationMove serves from that screen: left from 0, 1, 3
    /// and 5, right from 1, 3 and 5, center from 2, 4, 6 and 7.
    /// </summary>
    public void ChangeBtnMove(int screen_num)
    {
        move.btn_left.SetActive(screen_num == 0 || screen_num == 1 || screen_num == 3 || screen_num == 5);
        move.btn_right.SetActive(screen_num == 1 || screen_num == 3 || screen_num == 5);
        move.btn_center.SetActive(screen_num == 2 || screen_num == 4 || screen_num == 6 || screen_num == 7);
    }

    //move:移動矢印を表示 action:上画面中は矢印を隠す
    public void ChangeBtnMode(string mode)
    {
        move.obj.SetActive(mode == "move");
    }

    //tap:テキスト送り back:戻る all:両方隠す
    public void ChangeBtnAction(string action_name)
    {
        action.btn_tap.SetActive(action_name == "tap");
        action.btn_back.SetActive(action_name == "back");
    }
}
