using System.Collections;
using UnityEngine;

/// <summary>
/// Fades its object's widget: FadeIn takes the alpha up to 1 (shown, or black for a screen fade),
/// FadeOut down to 0. The start alpha is the second argument.
/// </summary>
public class UI_Fade : MonoBehaviour
{
    public void Init(float alpha = 0f)
    {
        GetComponent<UIWidget>().alpha = alpha;
    }

    public IEnumerator FadeIn(float time, float from = 0f)
    {
        return Fade(from, 1f, time);
    }

    public IEnumerator FadeOut(float time, float from = 1f)
    {
        return Fade(from, 0f, time);
    }

    private IEnumerator Fade(float from, float to, float time)
    {
        UIWidget widget = GetComponent<UIWidget>();
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            widget.alpha = from + (to - from) * t / time;
            yield return null;
        }
        widget.alpha = to;
    }
}
