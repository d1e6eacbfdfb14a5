using UnityEngine;

/// <summary>
/// The speaker's name frame and the portraits, one at each place (left, center, right), each
/// showing the speaker's sprite.
/// </summary>
public class UI_Chara : MonoBehaviour
{
    public UILabel name_labels;
    public GameObject name_frame;
    public UISprite left;
    public UISprite center;
    public UISprite right;

    //名前枠に出す名前(Other,Systemは名前なし)
    public string CharacterName(SelectCharacter chara)
    {
        switch (chara)
        {
            case SelectCharacter.Other:
            case SelectCharacter.System:
            case SelectCharacter.EMPTY:
            case SelectCharacter.End:
                return string.Empty;
            default:
                return chara.ToString();
        }
    }

    // position: Left, Center or Right; None and TextOnly show no portrait.
    public void CharacterShow(SelectCharacter chara, string position)
    {
        UISprite sprite = position == "Left" ? left : position == "Center" ? center : position == "Right" ? right : null;
        if (sprite == null || CharacterName(chara) == string.Empty)
        {
            return;
        }
        sprite.spriteName = chara.ToString();
        sprite.gameObject.SetActive(true);
    }

    // place: all, left, center or right.
    public void CharacterHide(string place)
    {
        if (place == "all" || place == "left") left.gameObject.SetActive(false);
        if (place == "all" || place == "center") center.gameObject.SetActive(false);
        if (place == "all" || place == "right") right.gameObject.SetActive(false);
    }
}
