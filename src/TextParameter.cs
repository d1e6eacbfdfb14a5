using UnityEngine;

/// <summary>
/// One line of a TextEvent: who speaks, the text, its pivot (0 left, 1 center, 2 right), how the
/// portraits stand, its colour, and the gimmic tag that the stage acts on when the line is tapped.
/// </summary>
[System.Serializable]
public class TextParameter
{
    public SelectCharacter character;
    public string text = string.Empty;
    public int text_position;
    public SelectSituation situation;
    public Color text_color = Color.white;
    public string gimmic = string.Empty;
}
