using System.Collections.Generic;

/// <summary>
/// The entries of ItemSetting.
/// </summary>
[System.Serializable]
public class ItemDataList : List<ItemData>
{
}
