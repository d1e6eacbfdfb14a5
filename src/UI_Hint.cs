using System.Collections;
using UnityEngine;

/// <summary>
/// The hint screen: three tabs (hint, second hint, answer), each a page with its label.
/// </summary>
public class UI_Hint : MonoBehaviour
{
    public GameObject obj;
    public GameObject[] tabs;
    public UILabel[] labels;
    public bool[] OnceMolding = new bool[1];    // 最初の表示で並び替えたか

    public void SetHintText(string hint, string answer, string hint2)
    {
        labels[0].text = hint;
        labels[1].text = hint2;
        labels[2].text = answer;
    }

    public void TabChange(int tab_num)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == tab_num);
        }
    }

    /// <summary>
    /// Lays the labels out once their texts are in: each is set from its top left, and the first
    /// tab opens.
    /// </summary>
    public IEnumerator HintLabelMolding()
    {
        yield return null;
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].pivot = UIWidget.Pivot.TopLeft;
        }
        TabChange(0);
    }
}
