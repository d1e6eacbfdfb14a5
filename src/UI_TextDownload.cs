using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Downloads a stage's named texts from the game server (hint/&lt;stage&gt;/&lt;name&gt;.json, each a
/// JSON object of strings) and reads their keys. A text that can't be had reads as empty.
/// </summary>
public class UI_TextDownload : MonoBehaviour
{
    private readonly Dictionary<string, string> data = new Dictionary<string, string>();

    public IEnumerator Init(int stage_num, string[] names)
    {
        data.Clear();
        for (int i = 0; i < names.Length; i++)
        {
            string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "hint/", stage_num, "/", names[i], ".json");
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.Send();
                if (request.isNetworkError || request.responseCode != 200)
                {
                    Debug.LogWarning("TextDownload: " + url + " " + request.responseCode + " " + request.error);
                    continue;
                }
                foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(request.downloadHandler.text))
                {
                    data[pair.Key] = pair.Value;
                }
            }
        }
    }

    public string GetData(string key)
    {
        string value;
        return data.TryGetValue(key, out value) ? value : string.Empty;
    }
}
