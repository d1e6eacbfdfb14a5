/*
 * Keypad that collects digits into input_text, up to input_max, and compares the whole string with
 * answer_text. TenkeyInput reads 100 as check and 101 as reset, while other numbers append a digit
 * and light as many display_num sprites as digits typed. A match fires clear; a mismatch fires
 * faild, after clearing the input when autocheck is on.
 */
using UnityEngine;
using UnityEngine.Events;

public class St01_Input : MonoBehaviour
{

    public GameObject[] tenkey_obj;
    public GameObject[] display_num;

    /// <summary>
    /// Null until TenkeyReset runs; appending to null still works, so 3 then 7 give "37".
    /// </summary>
    public string input_text { get; set; }  //入力内容
    public string answer_text;              //回答

    public int input_max;                   //最大入力数
    public int input_cnt { get; set; }      //現在の入力数

    public bool autocheck;                  //回答した数が最大入力数になった時に解答チェック

    [SerializeField]
    UnityEvent clear;
    [SerializeField]
    UnityEvent faild;

    /// <summary>
    /// テンキー入力
    /// </summary>
    /// <param name="num"></param>
    public void TenkeyInput(int num)
    {
        if (num == 100)
        {
            TenkeyCheck();
        }
        else if (num == 101)
        {
            TenkeyReset();
        }
        else
        {
            // Digits past input_max are dropped. With autocheck, the check runs whenever the count
            // equals input_max after a digit, including a dropped one.
            if (input_cnt < input_max)
            {
                input_cnt++;
                input_text += num;
                NumberDisplay();
            }

            if (autocheck && input_cnt == input_max)
            {
                TenkeyCheck();
            }
        }
    }

    /// <summary>
    /// 入力をリセットする
    /// </summary>
    public void TenkeyReset()
    {
        //入力情報
        input_cnt = 0;
        input_text = string.Empty;
        for (int i = 0; i < display_num.Length; i++)
        {
            display_num[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// 入力内容をチェックする
    /// </summary>
    public void TenkeyCheck()
    {
        //クリア
        if (input_text == answer_text)
        {
            clear.Invoke();
        }
        else
        {
            //自動で入力内容をチェックしている場合、入力情報をリセットする
            if (autocheck)
            {
                // The reset comes before faild fires, so the failure handler already sees cleared
                // input.
                TenkeyReset();
            }

            faild.Invoke();
        }
    }

    /// <summary>
    /// ボタンを押した数だけ表示する場所に指定した数を表示する
    /// </summary>
    private void NumberDisplay()
    {
        //表示用オブジェクトが無ければ表示しない
        if (display_num.Length != 0)
        {
            for (int i = 0; i < display_num.Length; i++)
            {
                display_num[i].GetComponent<SpriteRenderer>().enabled = false;
            }

            // Lights slot i for each typed digit, so "37" lights slots 0 and 1; display_num needs
            // at least input_cnt entries.
            for (int i = 0; i < input_cnt; i++)
            {
                int number = int.Parse(input_text.Substring(i ,1));
                display_num[i].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }
}
