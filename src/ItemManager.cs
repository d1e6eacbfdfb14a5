using UnityEngine;

/// <summary>
/// The item box. box_state holds each slot's item (empty when none) and item_sprite its picture.
/// item_state is the selected item, with "_up" added while it is zoomed.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public UISprite[] item_sprite;
    public ItemSetting item_setting;

    public string[] box_state { get; private set; }
    public string item_state { get; set; }

    public void InitItem()
    {
        box_state = new string[item_sprite.Length];
        for (int i = 0; i < box_state.Length; i++)
        {
            box_state[i] = string.Empty;
            item_sprite[i].spriteName = string.Empty;
        }
        item_state = string.Empty;
    }

    //空いている最初の枠に入れる(use:取得演出の有無は呼び出し側)
    public void ItemEnable(string item_name, bool use = true)
    {
        for (int i = 0; i < box_state.Length; i++)
        {
            if (box_state[i] == string.Empty)
            {
                box_state[i] = item_name;
                item_sprite[i].spriteName = item_name;
                return;
            }
        }
    }

    //使ったアイテムを外し、後ろの枠を詰める
    public void ItemDisable(string item_name)
    {
        int index = System.Array.IndexOf(box_state, item_name);
        if (index < 0)
        {
            return;
        }
        for (int i = index; i < box_state.Length; i++)
        {
            box_state[i] = i + 1 < box_state.Length ? box_state[i + 1] : string.Empty;
            item_sprite[i].spriteName = box_state[i];
        }
        if (item_state == item_name || item_state == item_name + "_up")
        {
            item_state = string.Empty;
        }
    }

    public bool ItemHaving(string item_name)
    {
        return System.Array.IndexOf(box_state, item_name) >= 0;
    }

    /// <summary>
    /// A press on a slot selects its item; a second press on the selected item zooms it. state, when
    /// given, is set as it is.
    /// </summary>
    public void ChangeItemState(int item_num, string state)
    {
        string slot = box_state[item_num];
        if (state != string.Empty)
        {
            item_state = state;
        }
        else if (slot != string.Empty && (item_state == slot || item_state == slot + "_up"))
        {
            item_state = slot + "_up";
        }
        else
        {
            item_state = slot;
        }
    }

    //イベント最終行以外はアイテム欄を押せない
    public void ItemBtnActive(bool active)
    {
        for (int i = 0; i < item_sprite.Length; i++)
        {
            item_sprite[i].GetComponent<Collider>().enabled = active;
        }
    }
}
