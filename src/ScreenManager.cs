using UnityEngine;

/// <summary>
/// The stage's locations, one object a screen, with their names. blocker covers the room while a
/// close-up or a menu is up.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public GameObject[] screens;
    public string[] location_names;
    public GameObject blocker;
    public GameObject[] sc00_closet;            // 0:閉 1:開
    public GameObject[] sc01_mother_face;       // 0:通常 1:ステージ4以降

    public int now_screen { get; private set; }

    public void InitScreen()
    {
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].SetActive(false);
        }
        blocker.SetActive(false);
    }

    public void ScreenMove(int num)
    {
        screens[now_screen].SetActive(false);
        now_screen = num;
        screens[now_screen].SetActive(true);
    }

    public string GetLocationName()
    {
        return location_names[now_screen];
    }
}
