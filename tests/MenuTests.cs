using System;
using System.Linq;
using AdExtension;
using UnityEngine;
using Xunit;

// After the clear, the stage select, the menu, the hints, pause and ads, through the host.
public class MenuTests : IDisposable
{
    private readonly string server = Environment.GetEnvironmentVariable("GAME_SERVER");
    private GameManager game;

    public MenuTests()
    {
        Engine.Reset();
        AdUtility.IsAd = true;
        AdManager.shown.Clear();
        Application.opened_urls.Clear();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", server);
    }

    private void Stage01()
    {
        Program.Start("Stage01");
        game = SceneLoader.manager;
        Scene.Play("wait 6", "press btn_tap", "wait 1", "press btn_back");
    }

    [Theory]
    [InlineData(1, "Joint_Next", "Stage02")]
    [InlineData(1, "Joint_Retry", "Stage01")]
    [InlineData(8, "Joint_Next", "Result")]
    [InlineData(1, "Joint_Select", "Select")]
    [InlineData(1, "Joint_Title", "Title")]
    public void After_the_clear_the_joint_screen_loads_the_next_scene_once(int stage, string button, string scene)
    {
        Stage01();
        game.StartCoroutine(game.StageClear());
        Assert.Contains("CLEAR", Scene.Play("wait 2"));
        Assert.Contains("| joint |", Scene.Play("press Clear_Btn", "wait 1"));
        Assert.DoesNotContain("CLEAR", Scene.Play("wait 0"));
        Assert.Equal(new[] { "レクタングル" }, AdManager.shown);

        game.stage_num = stage;
        Scene.Play("press " + button, "press Joint_Retry");
        Assert.True(game.btn.system_limiter && game.btn.top_limiter);
        Scene.Play("wait 2");
        Assert.Equal(scene, Engine.scene);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Stage_select_opens_each_stage_after_a_kept_clear_and_loads_the_one_pressed()
    {
        PlayerPrefs.SetInt("ClearStage1", 1);
        PlayerPrefs.SetInt("ClearStage3", 1);
        int interstitials = AdInterstitial.shown;
        string status = Program.Start("Select");
        Assert.Contains("pressable [btn_home BtnStage01 BtnStage02 BtnStage04] | shown [ClearMark1 ClearMark3]", status);
        Assert.Equal(interstitials + 1, AdInterstitial.shown);

        Assert.Contains("pressable [] |", Scene.Play("press BtnStage04"));
        Assert.Equal("Select", Engine.scene);
        Scene.Play("wait 2");
        Assert.Equal("Stage04", Engine.scene);

        PlayerPrefs.SetInt("stselect_showrate", 1);
        Program.Start("Select");
        Assert.Equal(interstitials + 1, AdInterstitial.shown);
    }

    [Fact]
    public void A_clear_kept_in_one_run_opens_the_next_stage_in_the_next_run()
    {
        Scene.Begin("Stage01").ui.clear.StageSave();
        PlayerPrefs.file = PlayerPrefs.file;
        Assert.Contains("pressable [btn_home BtnStage01 BtnStage02] | shown [ClearMark1]", Program.Start("Select"));
    }

    [Fact]
    public void Menu_takes_the_banners_blocks_the_screens_and_opens_the_help_menu()
    {
        Stage01();
        Assert.Contains("| menu |", Scene.Play("press btn_menu"));
        Assert.Equal(new[] { "レクタングル" }, AdManager.shown);
        Assert.True(game.screen.blocker.activeSelf && game.up_screen.blocker.activeSelf);
        Scene.Play("press Help_Review", "press Help_More", "press Help_Report");
        Assert.Equal("http://more-games.example/apps", Application.opened_urls[1]);
        Assert.StartsWith("mailto:support@mail.example?subject=", Application.opened_urls[2]);
        Scene.Play("press Menu_Close");
        Assert.False(game.screen.blocker.activeSelf || game.up_screen.blocker.activeSelf);
        Assert.Equal(new[] { "上段バナー", "下段バナー" }, AdManager.shown);

        Scene.Play("tap Sc00_Cabinet", "press btn_menu", "press Menu_Close");
        Assert.True(game.screen.blocker.activeSelf);
    }

    [Fact]
    public void Hint_menu_shows_the_downloaded_hints_on_their_tabs()
    {
        Stage01();
        Assert.Contains("| hint [Stage01 hint01: the compact's keypad takes four digits.]/-/- |", Scene.Play("press btn_hint"));
        Assert.Equal(UIWidget.Pivot.TopLeft, game.ui.hint.labels[2].pivot);
        Assert.Contains("| hint -/-/[Stage01 answer: 3142] |", Scene.Play("press Hint_Tab_2"));
        game.ui.hint.labels[2].pivot = UIWidget.Pivot.Center;
        Scene.Play("press Hint_Close", "press btn_hint");
        Assert.Equal(UIWidget.Pivot.Center, game.ui.hint.labels[2].pivot);
        Scene.Play("press Hint_Close");
        Assert.False(game.screen.blocker.activeSelf || game.ui.hint.obj.activeSelf);

        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
        Stage01();
        Assert.Contains("| hint []/-/- |", Scene.Play("press btn_hint"));
    }

    [Fact]
    public void Pause_stops_the_sound_and_resume_in_a_stage_brings_it_back_with_an_interstitial()
    {
        Stage01();
        int interstitials = AdInterstitial.shown;
        Scene.Play("pause");
        Assert.True(AudioController.paused);
        Scene.Play("resume");
        Assert.False(AudioController.paused);
        Assert.Equal(interstitials + 1, AdInterstitial.shown);

        game.ads_limiter = true;
        Scene.Play("pause", "resume");
        Assert.Equal(interstitials + 1, AdInterstitial.shown);

        Program.Start("Opening");
        Scene.Play("pause", "resume");
        Assert.True(AudioController.paused);
        Assert.Equal(interstitials + 1, AdInterstitial.shown);
    }

    [Fact]
    public void Close_ups_swap_the_lower_banner_and_a_tablet_keeps_no_upper_banner()
    {
        Stage01();
        Scene.Play("tap Sc00_Cabinet");
        Assert.Equal(new[] { "上段バナー", "下段バナーUP" }, AdManager.shown);
        Scene.Play("press btn_back");
        Assert.Equal(new[] { "上段バナー", "下段バナー" }, AdManager.shown);

        Engine.Reset();
        AdManager.shown.Clear();
        PlayerPrefs.SetString("use_terminal", "ios_tablet");
        Stage01();
        Scene.Play("press btn_menu", "press Menu_Close");
        Assert.Equal(new[] { "下段バナー" }, AdManager.shown);
    }
}
