/*
 * Holds a row of puzzle elements, each stepping through input_max states that are shown by sprite,
 * colour, position or rotation, and checks the joined states against answer_text. ToggleInput
 * takes an element index, or 100 to check and 101 to reset. A correct answer fires clear once and
 * latches the component; a wrong one fires faild and can be tried again.
 */
using UnityEngine;

using UnityEngine.Events;

public class St03_Input_02 : MonoBehaviour
{
    // Spriteの状態を変える
    // Positionの高さを変える
    // Rotationの角度を変える
    public enum Mode{Sprite, Color, Position, Rotation, }
    [SerializeField] private Mode mode;
    [SerializeField] private GameObject [] input_objs;
    [SerializeField] private SpriteController[] change_sprt;
    [SerializeField] private Vector3 [] change_transform;
    [SerializeField] private Color[] change_color;
    public string answer_text;
    // 状態の幅
    public int input_max;
    public bool autocheck;
    private bool clear_flg;
    [SerializeField] private UnityEvent clear;
    [SerializeField] private UnityEvent faild;
    /// <summary>
    /// Created in Start as one zero per element; calls that read it need Start to have run first.
    /// </summary>
    public int[] input_num { get; set; }
    void Start()
    {
        input_num = new int [input_objs.Length];
    }
    public void ToggleInput(int num)
    {
        if (num == 100)
        {
            ToggleCheck();
            return;
        }else if (num == 101)
        {
            TenkeyReset();
            return;
        }
        
        // Past the last state it goes back to 0: with input_max 4, state 3 becomes 0.
        if (input_num [num] == input_max-1)
        {
            input_num[num] = 0;
        }else
        {
            input_num[num]++;
        }
        ToggleElement(num);
        if (autocheck)
        {
            ToggleCheck();
        }
    }

    void ToggleElement(int num)
    {
        switch (mode)
        {
            case Mode.Sprite:
                input_objs [num].GetComponent<SpriteController>().ChangeNum (input_num [num]);
                break;
            case Mode.Color:
                // The current state picks the colour or transform entry, so each array used needs
                // at least input_max items.
                input_objs [num].GetComponent<SpriteRenderer>().color = change_color [input_num [num]];
                break;
            case Mode.Position:
                input_objs [num].transform.localPosition = change_transform [input_num [num]];
                break;
            case Mode.Rotation:
                input_objs [num].transform.localEulerAngles = change_transform [input_num [num]];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Puts every element back to its first state, the numbers and what they show alike.
    /// </summary>
    public void TenkeyReset()
    {
        for (int i = 0; i < input_num.Length; i++)
        {
            input_num [i] = 0;
        }

        for (int i = 0; i < input_objs.Length; i++)
        {
            switch (mode)
            {
                case Mode.Sprite:
                    input_objs [i].GetComponent<SpriteController>().ChangeNum (0);
                    break;
                case Mode.Color:
                    input_objs [i].GetComponent<SpriteRenderer>().color = change_color [0];
                    break;
                case Mode.Position:
                    input_objs [i].transform.localPosition = change_transform [0];
                    break;

                case Mode.Rotation:
                    input_objs [i].transform.localEulerAngles = change_transform [0];
                    break;
                
                default:
                    break;
            }
        }
    }

    public void ToggleCheck()
    {
        string ans = string.Empty;
        // Once solved, later checks return straight away without firing either event, even after a
        // reset.
        if (clear_flg)
        {
            return;
        }
        for (int i = 0; i < input_num.Length; i++)
        {
            // Each state adds its digits in order, so states {2, 1} compare as "21".
            ans += input_num [i];
        }
        if (ans == answer_text)
        {
            for (int i = 0; i < input_objs.Length; i++)
            {
                // Elements without a collider are skipped; the rest stop taking taps after the
                // clear.
                if (input_objs [i].GetComponent<Collider>() != null)
                {
                    input_objs [i].GetComponent<Collider>().enabled = false;
                }
            }
            clear.Invoke();
            clear_flg = true;
        }else
        {
            faild.Invoke ();
        }
    }   
}
