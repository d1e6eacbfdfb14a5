/*
 * Turns each tappable object into a cycling selector whose index is shown as a sprite frame, a
 * color, a local position or a local rotation, depending on mode. ToggleInput moves the tapped
 * object's index forward, wrapping from input_max - 1 back to 0, redraws that object, and with
 * autocheck on checks at once. Codes 100 and 101 run the check or the reset instead. ToggleCheck
 * joins all indices into one string and, on a match with answer_text, disables every object's
 * collider before invoking clear. input_num is created in Start, so input must not arrive before
 * Start has run.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Gimmic_ToggleObject : MonoBehaviour
{
    /// <summary>
    /// Sprite calls SpriteController.ChangeNum on the object. Color reads change_color. Position
    /// and Rotation both read change_transform, as local position or local Euler angles.
    /// </summary>
    public enum Mode
    {
        Sprite,
        Color,
        Position,
        Rotation,
    }
    [SerializeField] private Mode mode;
    [SerializeField] private GameObject[] input_objs;           // タップ対象の配置
    [SerializeField] private SpriteController[] change_sprt;    // 変更対象のスプライト
    /// <summary>
    /// An index can reach input_max - 1, so change_transform and change_color need at least
    /// input_max entries in the modes that use them.
    /// </summary>
    [SerializeField] private Vector3[] change_transform;        // 変更対象の座標
    [SerializeField] private Color[] change_color;              // 変更対象の色
    public string answer_text;                                  // 答えのパスワード
    public int input_max;                                       // 入力可能な桁数
    public bool autocheck = false;                              // 桁数分入力したら自動で判定を行う(答えは必ず桁数分の要素になる)

    [SerializeField] private UnityEvent clear;

    public int[] input_num { get; set; }                        // 現在入力されている情報
    private void Start()
    {
        // There is one counter per input object, and each starts at 0.
        input_num = new int[input_objs.Length];
    }

    //タッチオブジェクトから呼ばれる
    public void ToggleInput(int num)
    {
        // The sound plays on every call, including the check and reset codes.
        AudioController.Play("common_btn02");
        if ( num == 100 )
        {
            ToggleCheck();
            return;
        }
        //リセット
        if ( num == 101 )
        {
            TenkeyReset();
            return;
        }
        //入力処理
        if ( input_num[num] == input_max - 1 )
        {
            input_num[num] = 0;
        }
        else
        {
            input_num[num]++;
        }
        ToggleElement(num);
        if ( autocheck )
        {
            ToggleCheck();
        }
    }

    //要素の切り替え
    private void ToggleElement(int num)
    {
        if ( mode == Mode.Sprite )
        {
            SpriteController sprt_con = input_objs[num].GetComponent<SpriteController>();
            sprt_con.ChangeNum(input_num[num]);
        }
        else if ( mode == Mode.Color )
        {
            SpriteRenderer srd = input_objs[num].GetComponent<SpriteRenderer>();
            srd.color = change_color[input_num[num]];
        }
        else if ( mode == Mode.Position )
        {
            Transform trns = input_objs[num].transform;
            trns.localPosition = change_transform[input_num[num]];
        }
        else if ( mode == Mode.Rotation )
        {
            Transform trns = input_objs[num].transform;
            trns.localEulerAngles = change_transform[input_num[num]];
        }
    }

    //リセット
    public void TenkeyReset()
    {
        for ( int i = 0; i < input_num.Length; i++ )
        {
            input_num[i] = 0;
        }

        // Every object is redrawn with entry 0, which must be its starting look for the reset to
        // match the cleared counters.
        for ( int i = 0; i < input_objs.Length; i++ )
        {
            if ( mode == Mode.Sprite )
            {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }
            else if ( mode == Mode.Color )
            {
                SpriteRenderer srd = input_objs[i].GetComponent<SpriteRenderer>();
                srd.color = change_color[0];
            }
            else if ( mode == Mode.Position )
            {
                Transform trns = input_objs[i].transform;
                trns.localPosition = change_transform[0];
            }
            else if ( mode == Mode.Rotation )
            {
                Transform trns = input_objs[i].transform;
                trns.localEulerAngles = change_transform[0];
            }
        }
    }

    //判定
    public void ToggleCheck()
    {
        string input_text = string.Empty;
        for ( int i = 0; i < input_num.Length; i++ )
        {
            // For example, indices {1, 0, 2} give "102". An index of 10 or more adds two
            // characters, so one character per object holds only while input_max is at most 10.
            input_text += input_num[i];
        }
        if ( input_text == answer_text )
        {
            for ( int i = 0; i < input_objs.Length; i++ )
            {
                // Turning the colliders off stops further taps once solved, which needs a 3D
                // Collider on every input object. A wrong answer invokes nothing.
                input_objs[i].GetComponent<Collider>().enabled = false;
            }
            clear.Invoke();
        }
    }
}
