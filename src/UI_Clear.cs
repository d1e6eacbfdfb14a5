using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The clear screen: it keeps the cleared stage for the stage select, tells the game server, and
/// shows and hides itself with a fade.
/// </summary>
public class UI_Clear : MonoBehaviour
{
    public GameObject obj;

    //クリアしたステージを保存(選択画面用)
    public void StageSave()
    {
        PlayerPrefs.SetInt("ClearStage" + GameManager.Instance.stage_num, 1);
    }

    //クリアをサーバーへ送信
    public IEnumerator ServerSend()
    {
        string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "clear.php?stage=", GameManager.Instance.stage_num);
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.Send();
            if (request.isNetworkError || request.responseCode != 200)
            {
                Debug.LogWarning("ClearSend: " + request.responseCode + " " + request.error);
            }
        }
    }

    public IEnumerator ClearShow()
    {
        AudioController.Play("stage_clear");
        obj.SetActive(true);
        yield return StartCoroutine(obj.GetComponent<UI_Fade>().FadeIn(1f, 0f));
    }

    public IEnumerator ClearHide_A()
    {
        yield return StartCoroutine(obj.GetComponent<UI_Fade>().FadeOut(0.5f, 1f));
        obj.SetActive(false);
    }
}
