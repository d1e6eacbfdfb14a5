// Stand-ins for the web-view plug-ins and the install check: no page is drawn. WebViewObject records
// what it is told; InstallCheckPlugin answers that no package is installed here.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public bool visible { get; private set; }
    public int[] margins { get; private set; }
    public string loaded_url { get; private set; }

    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
    }

    public void SetVisibility(bool value)
    {
        visible = value;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        margins = new int[] { left, top, right, bottom };
    }

    public void LoadURLWithData(string url)
    {
        loaded_url = url;
        Debug.Log("WebView: " + url);
    }
}

public class UniWebView : MonoBehaviour
{
}

public class UniWebViewEdgeInsets
{
}

public class InstallCheckPlugin : MonoBehaviour
{
    public bool isInstalled(string package)
    {
        return false;
    }
}
