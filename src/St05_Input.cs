/*
 * Stores one value per object in input_objs, each from 0 to input_max - 1. ToggleInput steps a
 * value forward with wraparound and displays it as a sprite frame, a colour, a local position or a
 * rotation, depending on mode. ToggleCheck joins the values into a string and compares it with
 * answer_text, then invokes clear or faild. After a success it turns off the slot colliders and
 * ignores any later checks.
 */
using UnityEngine;
using UnityEngine.Events;

public class St05_Input : MonoBehaviour {
    /// <summary>
    /// Chooses how a value is displayed. In Color mode change_color is indexed by the value, and in
    /// Position and Rotation modes change_transform is, so those arrays need input_max entries.
    /// </summary>
    public enum Mode
    {
        Sprite = 0,  // 画像変更
        Color = 1,  // 色変更
        Position = 2,  // ポジション変更
        Rotation = 3,  // 角度変更
    }
    [SerializeField]
    private Mode mode;
    [SerializeField]
    private GameObject[] input_objs;
    [SerializeField]
    private SpriteController[] change_sprt;
    [SerializeField]
    private Vector3[] change_transform;
    [SerializeField]
    private Color[] change_color;

    /// <summary>
    /// Compared with the values joined in slot order. Example: slots holding 1, 0 and 2 give "102".
    /// </summary>
    public string answer_text;    // 解答文
    /// <summary>
    /// With input_max 4, a slot cycles 0, 1, 2, 3 and back to 0.
    /// </summary>
    public int input_max;         // 0~XXセットされる値
    public bool autocheck;        // 自動チェック屬性設定

    /// <summary>
    /// Becomes true after the first match, which turns later ToggleCheck calls into no-ops.
    /// TenkeyReset does not clear it.
    /// </summary>
    private bool clear_flg = false;

    /// <summary>
    /// Has one entry per object in input_objs. It stays null until Start runs.
    /// </summary>
    public int[] input_num
    {
        get;
        set;
    }

    [SerializeField]
    private UnityEvent clear;
    [SerializeField]
    private UnityEvent faild;

    void Start()
    {
        input_num = new int[input_objs.Length];
    }

    /// <summary>
    /// 入力文をカウントアップ
    /// </summary>
    /// <param name="num">番号</param>
    public void ToggleInput(int num)
    {
        // 100 and 101 are reserved command numbers. Any other number must be a valid slot index.
        if (num == 100)      // 自動チェック用
        {
            ToggleCheck();
        }
        else if (num == 101) // クリア
        {
            TenkeyReset();
        }
        else
        {
            // Example with input_max 4: a slot at 3 goes to 0, and a slot at 1 goes to 2.
            if (input_num[num] == input_max - 1)
            {
                input_num[num] = 0;
            }
            else
            {
                input_num[num]++;
            }
            ToggleElement(num);

            if (autocheck)
            {
                ToggleCheck();
            }
        }
    }

    /// <summary>
    /// エレメントを切り替える
    /// </summary>
    /// <param name="num">番号</param>
    private void ToggleElement(int num)
    {
        if (mode == Mode.Sprite)
        {
            SpriteController sp = input_objs[num].GetComponent<SpriteController>();
            sp.ChangeNum(input_num[num]);
        }
        else if (mode == Mode.Color)
        {
            SpriteRenderer sr = input_objs[num].GetComponent<SpriteRenderer>();
            sr.color = change_color[input_num[num]];
        }
        else if (mode == Mode.Position)
        {
            Transform spTrans = input_objs[num].transform;
            spTrans.localPosition = change_transform[input_num[num]];
        }
        else if (mode == Mode.Rotation)
        {
            Transform spTrans = input_objs[num].transform;
            spTrans.localEulerAngles = change_transform[input_num[num]];
        }
    }


    /// <summary>
    /// 入力番号初期化
    /// </summary>
    public void TenkeyReset()
    {
        // Sets every value back to 0 and displays entry 0 in every slot, using the same mode rules
        // as ToggleElement.
        for (int i = 0; i < input_num.Length; i++)
        {
            input_num[i] = 0;
        }
        for (int i = 0; i < input_objs.Length; i++)
        {
            if (mode == Mode.Sprite)
            {
                input_objs[i].GetComponent<SpriteController>().ChangeNum(0);
            }
            else if (mode == Mode.Color)
            {
                input_objs[i].GetComponent<SpriteRenderer>().color = change_color[0];
            }
            else if (mode == Mode.Position)
            {
                input_objs[i].transform.localPosition = change_transform[0];
            }
            else if (mode == Mode.Rotation)
            {
                input_objs[i].transform.localEulerAngles = change_transform[0];
            }
        }
    }

    /// <summary>
    /// 入力番号照合
    /// </summary>
    public void ToggleCheck()
    {
        // The answer is rebuilt on each call. A value of 10 or more adds two digits, so
        // answer_text has to be written to match.
        string text = string.Empty;
        
        if (clear_flg)
        {
            return;       // クリア済み
        }
        
        for (int i = 0; i < input_num.Length; i++)
        {
            text += input_num[i];
        }
        if (text == answer_text)
        {
            // Slots without a Collider are skipped. The others are turned off before clear is
            // invoked.
            for (int i = 0; i < input_objs.Length; i++)
            {
                if (input_objs[i].GetComponent<Collider>() != null)
                {
                    input_objs[i].GetComponent<Collider>().enabled = false;
                }
            }
            clear.Invoke();
            clear_flg = true;
        }
        else
        {
            faild.Invoke();
        }
    }
}
