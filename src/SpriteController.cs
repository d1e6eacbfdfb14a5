using UnityEngine;

/// <summary>
/// Shows one of its sprites at a time on the object's SpriteRenderer (the dial and tag animations).
/// </summary>
public class SpriteController : MonoBehaviour
{
    public Sprite[] sprites;
    private int now_num;

    public void ChangeNum(int num)
    {
        now_num = num;
        GetComponent<SpriteRenderer>().sprite = sprites[num];
    }

    public int GetNowSpriteNum()
    {
        return now_num;
    }
}
