// Stand-in for the ad SDK: no ad network is reached. It records and prints each banner, rectangle
// and interstitial that the game shows or hides. Ads are on (no ad removal was bought): only a
// test's own call sets AdUtility.IsAd false.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdExtension
{
    // Instance: the scene's one, or a new one on an object of its own.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        public static T Instance
        {
            get { return FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>(); }
        }
    }

    public static class AdExtensions
    {
        public static string StringBuild(params object[] parts)
        {
            return string.Concat(parts);
        }
    }

    public static class AdDebug
    {
        public static void LogFormat(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            Debug.LogError(message);
        }

        public static void LogException(Exception e)
        {
            Debug.LogException(e);
        }
    }

    public class AdManager : Singleton<AdManager>
    {
        public static readonly List<string> shown = new List<string>();     // the ads on screen now
        public void Init()
        {
            Debug.Log("Ad: init");
        }

        public void BannerShow(string name)
        {
            Show(name, true);
        }

        public void BannerHide(string name)
        {
            Show(name, false);
        }

        public void RectanShow(string name)
        {
            Show(name, true);
        }

        public void RectangleHide(string name)
        {
            Show(name, false);
        }

        private static void Show(string name, bool show)
        {
            shown.Remove(name);
            if (show) shown.Add(name);
            Debug.Log((show ? "Ad: show " : "Ad: hide ") + name);
        }
    }
}

public static class AdUtility
{
    public static bool IsAd = true;
}

public class AdInterstitial : AdExtension.Singleton<AdInterstitial>
{
    public static bool IsExclusion;
    public static int shown { get; private set; }

    public void InterstitialShow()
    {
        Show("Ad: interstitial");
    }

    public void StageSelectAdShow()
    {
        Show("Ad: stage select interstitial");
    }

    private static void Show(string message)
    {
        shown++;
        Debug.Log(message);
    }
}
