/*
 * Opens external pages from a help menu: a review page whose address is read through Act.ActData,
 * a more-games page, and a mail draft for issue reports. Start fills the addresses and encodes the
 * subject, so it must run before any handler is used. Each public handler sets
 * AdInterstitial.IsExclusion when AdUtility.IsAd is true, then passes a fixed menu name to
 * ReviewAction.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Review : MonoBehaviour {

    public string subject;

    private string review_url = string.Empty;
    private string asobi_url = string.Empty;
    public string email = ("None");
    void Start () {
        review_url = Act.ActData.GetString("reviewurl");
        asobi_url = "http://more-games.example/apps";
        
        email = "support@mail.example";
        subject = "姉妹の思い出：不具合報告";
        subject = WWW.EscapeURL(subject).Replace("+", "%20");
        // Appended after escaping, so this suffix goes into the URL unencoded.
        subject = subject + ("verandroid_101");
    }

    /// <summary>
    /// ヘルプメニュー：Rate Us
    /// </summary>
    public void PreReview () {

        if (AdUtility.IsAd) {
            AdInterstitial.IsExclusion = true;
        }
        ReviewAction("Review");
    }

    /// <summary>
    /// ヘルプメニュー：もっと遊ぶ
    /// </summary>
    public void PreAsobi () {

        if (AdUtility.IsAd) {
            AdInterstitial.IsExclusion = true;
        }
        ReviewAction("Asobi");
    }

    /// <summary>
    /// ヘルプメニュー：Issue Report
    /// </summary>
    public void PreReport () {

        if (AdUtility.IsAd) {
            AdInterstitial.IsExclusion = true;
        }
        ReviewAction("Report");
    }

    private void ReviewAction (string menu) {
        // A name matching no case opens nothing.
        switch (menu) {
        case ("Review"):
            // Both branches open the same page; the first press only also stores ReviewFin as 1.
            if (PlayerPrefs.GetInt("ReviewFin") != 1) {   
                PlayerPrefs.SetInt("ReviewFin",1);
                Application.OpenURL(review_url);
            } else if (PlayerPrefs.GetInt("ReviewFin") == 1) {
                Application.OpenURL(review_url);                
            }
            break;
        case ("Report"):
            Application.OpenURL("mailto:" + email + "?subject=" + subject);
            break;
        case ("Asobi"):
            Application.OpenURL(asobi_url);
            break;
        }
    }
}
