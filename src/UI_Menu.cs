using UnityEngine;

/// <summary>
/// The menu screen (the help menu and the scene buttons).
/// </summary>
public class UI_Menu : MonoBehaviour
{
    public GameObject obj;

    public void MenuChange(bool show)
    {
        obj.SetActive(show);
    }
}
