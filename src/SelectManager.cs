/*
 * Builds a stage-select screen from saved progress. Awake shows the first stage button, then for
 * each of seven stages that has a "ClearStage<n>" key in PlayerPrefs it shows that stage's clear
 * mark and the next stage's button. Start may show an interstitial ad, then plays music and runs
 * the top fade-out. BtnStage turns the pressed button's name into a scene name and disables every
 * button so a second tap cannot start another load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectManager : GameManager
{
    public GameObject btn_home;
    public GameObject[] btn_stages;
    public GameObject[] clear_marks;
    protected override void Awake()
    {
        base.Awake();
        SelectInit();
    }
    protected override IEnumerator Start()
    {
        RandomSelectInst();
        yield return null;
        AudioController.PlayMusic("opening");
        yield return StartCoroutine(ui.top_fade.FadeOut(2f, 1f));
    }

    public void BtnStage(GameObject obj)
    {
        if ( !btn.system_limiter )
        {
            AudioController.Play("btn_start");
            string no = string.Empty;
            // For example, a button named "BtnStage03" gives "03" and the scene "Stage03".
            no = obj.name.Replace("BtnStage", string.Empty);

            AudioController.StopMusic(2f);
            StartCoroutine(SceneMove("Stage" + no, ui.top_fade.FadeIn(2f, 0f)));

            btn_home.GetComponent<Collider2D>().enabled = false;
            // The count is fixed at seven, so btn_stages needs at least seven entries.
            for ( int i = 0; i < 7; i++ )
            {
                btn_stages[i].GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    public void RandomSelectInst()
    {
        int show_rate = PlayerPrefs.GetInt("stselect_showrate", 100);
        // Random.Range with int arguments excludes the maximum, so it returns 1 to 99. A rate of
        // 100 always shows the ad, 0 never does, and 50 shows it for 49 of the 99 values.
        if ( Random.Range(1, 100) < show_rate )
        {
            AdInterstitial.Instance.StageSelectAdShow();
        }
    }

    private void SelectInit()
    {
        btn_stages[0].SetActive(true);
        //クリアの区間線＆ボタン表示
        for ( int i = 0; i < 7; i++ )
        {
            if ( PlayerPrefs.HasKey("ClearStage" + (i + 1)) )
            {
                clear_marks[i].SetActive(true);
                // Each key is checked on its own. For example, a saved ClearStage2 enables
                // clear_marks[1] and btn_stages[2]. The seventh stage has no next button.
                if ( i < 6 )
                {
                    btn_stages[i + 1].SetActive(true);
                }
            }
        }
    }
}
