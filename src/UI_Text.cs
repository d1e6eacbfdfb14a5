using System.Collections;
using UnityEngine;

/// <summary>
/// The text window. A line scrolls out a few characters a frame and sets text_completed at its end;
/// skip shows it whole. text_gimmic is the tag of the line on show.
/// </summary>
public class UI_Text : MonoBehaviour
{
    public UILabel text_labels;
    public int scroll_speed = 2;        // 1フレームの文字数

    public TextEvent now_event { get; set; }
    public bool text_completed { get; set; }
    public string text_gimmic { get; set; }

    private int scroll_id;              // 新しい表示が始まると古いスクロールは止まる

    public IEnumerator TextScrollShow(UILabel label, TextEvent text_event, int text_num)
    {
        TextParameter line = text_event.parameters[text_num];
        int id = ++scroll_id;
        text_gimmic = line.gimmic;
        text_completed = false;
        for (int length = scroll_speed; length < line.text.Length; length += scroll_speed)
        {
            label.text = line.text.Substring(0, length);
            yield return null;
            if (id != scroll_id)
            {
                // A newer line took the window: this scroll stops for good, as a stopped coroutine
                // does, so the superseded line's TextRun never reaches its end-of-text step.
                yield return new WaitForSeconds(float.PositiveInfinity);
            }
        }
        label.text = line.text;
        text_completed = true;
    }

    public void TextSkipShow(UILabel label, TextEvent text_event, int text_num)
    {
        TextParameter line = text_event.parameters[text_num];
        scroll_id++;
        text_gimmic = line.gimmic;
        label.text = line.text;
        text_completed = true;
    }

    //スクロール中の表示を止める(アイテム説明の上書き用)
    public void StopScroll()
    {
        scroll_id++;
        text_completed = true;
    }
}
