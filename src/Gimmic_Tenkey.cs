/*
 * Collects number presses into a string and compares it with answer_text, invoking clear on a
 * match and faild otherwise. TenkeyInput sends code 100 to TenkeyCheck and code 101 to
 * TenkeyReset, and appends any other number while fewer than input_max digits are stored. With
 * autocheck on, the check runs as soon as the count reaches input_max. NumberDisplay turns on one
 * sprite per stored digit.
 */
using UnityEngine;
using UnityEngine.Events;

public class Gimmic_Tenkey : MonoBehaviour
{
    public GameObject[] tenkey_obj;     // タップ対象のテンキー
    public GameObject[] display_num;    // 情報出力情報テキスト
    public string answer_text;          // 答えのパスワード
    public int input_max;               // 入力可能な桁数
    public bool autocheck = false;      // 桁数分入力したら自動で判定を行う(答えは必ず桁数分の要素になる)

    public string input_text { get; set; }            // 現在入力されている情報
    public int input_cnt { get; set; }                // 現在入力されている桁数

    [SerializeField] private UnityEvent clear;
    [SerializeField] private UnityEvent faild;

    //ナンバーキーの処理
    public void TenkeyInput(int num)
    {
        //判定
        if ( num == 100 )
        {
            TenkeyCheck();
            return;
        }
        //リセット
        if ( num == 101 )
        {
            TenkeyReset();
            return;
        }
        //入力処理
        if ( input_cnt < input_max)
        {
            // The number is appended as its decimal text, so a value of 10 or more adds several
            // characters while input_cnt grows by only one. Before the first reset input_text is
            // null, and concatenation treats it as empty.
            input_cnt++;
            input_text = input_text + num;
            NumberDisplay();
        }

        // This runs after the append, so the press that fills the last slot triggers the check.
        // After a match the entry is not cleared, so later presses check again.
        if ( autocheck && input_cnt == input_max )
        {
            TenkeyCheck();
        }
    }

    //リセット
    public void TenkeyReset()
    {
        input_cnt = 0;
        input_text = string.Empty;
        for ( int i = 0; i < display_num.Length; i++ )
        {
            display_num[i].GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    //判定
    public void TenkeyCheck()
    {
        if ( input_text == answer_text )
        {
            clear.Invoke();
        }
        else
        {
            // Only in autocheck mode does a wrong entry clear itself. Otherwise the digits stay
            // until code 101 arrives.
            if ( autocheck )
            {
                TenkeyReset();
            }
            faild.Invoke();
        }
    }

    //Display実行
    private void NumberDisplay()
    {
        if ( display_num.Length > 0 )
        {
            //Display初期化
            for ( int i = 0; i < display_num.Length; i++ )
            {
                display_num[i].GetComponent<SpriteRenderer>().enabled = false;
            }
            // Turns on the first input_cnt sprites. For example, three digits enable
            // display_num[0] to [2], so display_num needs at least input_max entries.
            for ( int i = 0; i < input_cnt; i++ )
            {
                int number = int.Parse(input_text.Substring(i,1));
                display_num[i].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }
}
