using UnityEngine;

/// <summary>
/// The item descriptions (an asset, ItemSetting.json beside the game).
/// </summary>
public class ItemSetting : ScriptableObject
{
    public ItemDataList data = new ItemDataList();
}
