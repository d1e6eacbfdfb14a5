using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The close-ups, found by name. now_up is the one on show (empty when none); prev_up the one that
/// Change left, to which Back returns. blocker covers the close-up while a text runs.
/// </summary>
public class UpscreenManager : MonoBehaviour
{
    public List<GameObject> objects;
    public GameObject blocker;
    public GameObject[] sc00_cabinet;           // 0:閉 1:開 (以下同じ)
    public GameObject[] sc00_box;
    public GameObject[] sc00_can;
    public GameObject[] sc00_shelf;
    public GameObject[] sc05_case;
    public GameObject[] sc05_bucket;
    public GameObject[] sc06_track;

    public string now_up { get; private set; }
    public string prev_up { get; private set; }

    public void InitUpscreen()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(false);
        }
        blocker.SetActive(false);
        now_up = string.Empty;
        prev_up = string.Empty;
    }

    public void Show(string upscreen_name)
    {
        SetUp(now_up, false);
        now_up = upscreen_name;
        prev_up = string.Empty;
        SetUp(now_up, true);
    }

    public void Change(string upscreen_name)
    {
        SetUp(now_up, false);
        prev_up = now_up;
        now_up = upscreen_name;
        SetUp(now_up, true);
    }

    public void Back()
    {
        SetUp(now_up, false);
        now_up = prev_up;
        prev_up = string.Empty;
        SetUp(now_up, true);
    }

    public void Close()
    {
        SetUp(now_up, false);
        now_up = string.Empty;
        prev_up = string.Empty;
    }

    private void SetUp(string upscreen_name, bool active)
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i].name == upscreen_name)
            {
                objects[i].SetActive(active);
            }
        }
    }
}
