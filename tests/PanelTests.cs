using System;
using System.IO;
using UnityEngine;
using Xunit;

// The cross-promotion panel, the help menu and the text export.
public class PanelTests
{
    public PanelTests()
    {
        Engine.Reset();
        AdUtility.IsAd = true;
        AdInterstitial.IsExclusion = false;
        Application.opened_urls.Clear();
    }

    private static NGUIActPackage Panel(int rate, out GameObject frame, out Collider2D area)
    {
        NGUIActPackage panel = null;
        GameObject made_frame = null;
        Collider2D made_area = null;
        PlayerPrefs.SetInt("actadrate", rate);
        PlayerPrefs.SetString("actadpackage", "com.example.other");
        PlayerPrefs.SetString("クッキー", "user01");
        Engine.Load("Test", () =>
        {
            Scene.Add<Camera>("Camera");
            made_frame = new GameObject("Frame");
            UIBasicSprite sprite = Scene.Add<UIBasicSprite>("Sprite");
            sprite.transform.position = new Vector3(540, 960);
            made_area = sprite.gameObject.AddComponent<Collider2D>();
            made_area.size = new Vector3(880, 400);
            panel = Scene.Add<NGUIActPackage>("Panel");
            Scene.Set(panel, "frame", made_frame);
            Scene.Set(panel, "sprite", sprite);
        });
        frame = made_frame;
        area = made_area;
        return panel;
    }

    [Fact]
    public void Panel_loads_the_promotion_over_the_sprite_and_shows_only_after_the_load()
    {
        GameObject frame;
        Collider2D area;
        NGUIActPackage panel = Panel(10, out frame, out area);
        WebViewObject web = panel.GetComponent<WebViewObject>();
        Assert.False(frame.activeSelf);
        panel.Display();
        Assert.False(panel.ViewStat);

        Assert.True(panel.EnableDisplay());
        Assert.Equal(new[] { 100, 760, 100, 760 }, web.margins);
        Assert.Equal("https://game-studio.example/api/escape/actpackage.php?fid=YOUR_FID&os=android&version=101&unique_id=user01", web.loaded_url);
        Assert.False(area.enabled);
        panel.Display();
        Assert.True(frame.activeSelf && web.visible);
        panel.Close();
        Assert.False(frame.activeSelf || web.visible);
    }

    [Fact]
    public void Panel_is_not_shown_at_rate_1_or_with_ads_off()
    {
        GameObject frame;
        Collider2D area;
        Assert.False(Panel(1, out frame, out area).EnableDisplay());
        Assert.False(area.enabled);

        AdUtility.IsAd = false;
        NGUIActPackage panel = Panel(10, out frame, out area);
        Assert.False(panel.EnableDisplay());
        Assert.Null(panel.GetComponent<WebViewObject>().loaded_url);
    }

    [Fact]
    public void Help_menu_opens_the_review_address_more_games_and_the_report_mail()
    {
        Review review = null;
        Engine.Load("Test", () => review = Scene.Add<Review>("Help"));
        Engine.Frame();

        review.PreReview();
        Assert.True(AdInterstitial.IsExclusion);
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
        review.PreAsobi();
        Assert.Equal(new[] { "https://store.example/app", "http://more-games.example/apps" }, Application.opened_urls);

        AdUtility.IsAd = false;
        AdInterstitial.IsExclusion = false;
        review.PreReport();
        Assert.False(AdInterstitial.IsExclusion);
        string mail = Application.opened_urls[2];
        string prefix = "mailto:support@mail.example?subject=";
        Assert.StartsWith(prefix, mail);
        Assert.EndsWith("verandroid_101", mail);
        string subject = mail.Substring(prefix.Length, mail.Length - prefix.Length - "verandroid_101".Length);
        Assert.DoesNotContain("+", subject);
        Assert.Equal("姉妹の思い出：不具合報告", Uri.UnescapeDataString(subject));
    }

    [Fact]
    public void Text_export_writes_each_line_and_empty_lines_as_spacing()
    {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        TextEvent text = ScriptableObject.CreateInstance<TextEvent>();
        text.event_name = "Intro";
        text.parameters.Add(new TextParameter { character = SelectCharacter.Ane, text = "one" });
        text.parameters.Add(new TextParameter { character = SelectCharacter.EMPTY });
        text.parameters.Add(new TextParameter { character = SelectCharacter.System, text = "two" });
        text.TextExport();
        Assert.Equal("Ane:\none\n\n\n\n\n\nSystem:\ntwo\n\n\n", File.ReadAllText(Path.Combine(Application.dataPath, "Intro.txt")));
    }
}
