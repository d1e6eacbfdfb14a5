/*
 * Fetches a comma-separated list from a fixed web address and keeps its non-empty entries in a
 * static list that Data exposes. IRequestWWW must run as a coroutine, and callers should wait for
 * it to finish before reading Data or IsError. IsError is set on a network failure, a status other
 * than 200, an empty body or an exception while parsing. On those failures the list keeps its
 * earlier contents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using AdExtension;

public class JsonCheck
{
    /// <summary>
    /// Shared by all callers; Data hands out this same instance, so holders see each later refresh.
    /// </summary>
    private static List<string> jsonreads = new List<string>();

    public static List<string> Data
    {
        get { return jsonreads; }
    }

    /// <summary>
    /// 通信に失敗したらエラー
    /// </summary>
    public static bool IsError
        { get; private set; }


    /// <summary>
    /// 広告表示情報のエラー
    /// </summary>
    public static IEnumerator IRequestWWW()
    {
        // Reset first so a success after an earlier failure clears the flag.
        IsError = false;
        string adcheck_url = AdExtensions.StringBuild("https://game-studio.example/", "sisters", "/json/jsoncheck.php?version=", "101", "&os=", "android");

        using (UnityWebRequest request = UnityWebRequest.Get(adcheck_url))
        {
            // Suspends the coroutine until the request completes.
            yield return request.Send();

            //エラー処理
            if (request.isNetworkError)
            {
                IsError = true;
                string message = AdExtensions.StringBuild(adcheck_url, "\n", request.responseCode, " :", request.error);
                AdDebug.LogWarning(message);
            }
            else if(request.responseCode == 200)
            {
                var result = request.downloadHandler.text;
                // A 200 response with an empty body still counts as an error.
                if(string.IsNullOrEmpty(result) == false)
                {
                    try
                    {
                        AdDebug.LogFormat("CheckAds: {0}", result);
                        StringShaping(result);
                    }
                    catch (System.Exception e)
                    {
                        IsError = true;
                        AdDebug.LogException(e);
                    }
                }
                else
                {
                    IsError = true;
                    string message = AdExtensions.StringBuild(adcheck_url, ": File To Empty!!");
                    AdDebug.LogError(message);
                }
            }
            else
            {
                IsError = true;
                string message = AdExtensions.StringBuild(adcheck_url, "----->", request.responseCode);
                AdDebug.LogError(message);
            }
        }
        // Waits one more frame after the request is disposed before the coroutine ends.
        yield return null;
    }

    static void StringShaping(string value)
    {
        List<string> result = new List<string>();
        // For example, "a,,b," becomes "a" and "b"; entries are not trimmed, so " b" keeps its
        // space.
        string[] splits = value.Split(',');
        for (int cnt = 0; cnt < splits.Length; cnt++)
        {
            if (!string.IsNullOrEmpty(splits[cnt]))
            {
                result.Add(splits[cnt]);
            }
        }
        // Cleared only after splitting, so the list is replaced as a whole; because it starts
        // empty, index cnt lines up with result.
        jsonreads.Clear();
        for (int cnt = 0; cnt < result.Count; cnt++)
        {
            jsonreads.Add(result[cnt]);
            AdDebug.LogFormat("JsonCheck Ads: {0}", jsonreads[cnt]);
        }
    }
}
