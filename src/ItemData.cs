/// <summary>
/// One item: the sprite name the item box shows (the item's name) and its description.
/// </summary>
[System.Serializable]
public class ItemData
{
    public string sprite_name;
    public string text;
}
