/*
 * Checks the menu scene that Program.Install builds. Each test reinstalls the game, then runs
 * commands through Program.Run and asserts on the UIManager's objects, the shop panels' positions,
 * sounds and the printed log. The tests share static state (the build list, the object list,
 * Console output), so parallel runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using SgLib;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The menu scene as the start builds and drives it.
public class MenuTests
{
    readonly UIManager ui;

    public MenuTests()
    {
        Program.Install();
        ui = UIManager.Instance;
    }

    // Runs commands through the start and returns what they printed.
    internal static string Play(params string[] lines)
    {
        // Console output is left redirected; each call installs a fresh writer, so the returned
        // text holds only that call's output.
        var log = new StringWriter();
        Console.SetOut(log);
        foreach (var line in lines) Program.Run(line);
        return log.ToString();
    }

    [Fact]
    public void StartScreen()
    {
        Assert.True(ui.mainCanvas.activeSelf && ui.backGround.activeSelf && ui.menuButton.activeSelf && ui.title.activeSelf);
        Assert.False(ui.listCardUI.activeSelf || ui.cameraUI.activeSelf);
    }

    [Fact]
    public void CardListAndEscape()
    {
        Play("ShowListCard");
        Assert.True(ui.backGround.activeSelf && ui.listCardUI.activeSelf && !ui.title.activeSelf);
        Play("key Escape");
        Assert.True(ui.menuButton.activeSelf && !ui.listCardUI.activeSelf);
        // A second Escape, from the main menu itself, must not load a scene.
        Assert.DoesNotContain("loaded", Play("key Escape"));
    }

    [Fact]
    public void CameraScreenAndEscape()
    {
        Play("ShowCameraAR");
        Assert.True(ui.cameraUI.activeSelf && !ui.title.activeSelf);
        Play("ShowListCard");
        Assert.False(ui.cameraUI.activeSelf);
        Assert.Contains("Scene 1.Menu loaded", Play("ShowCameraAR", "key Escape"));
        // Escape from the camera screen reloads the menu, so UIManager.Instance is a new object,
        // and its title is shown again.
        Assert.True(UIManager.Instance != ui && UIManager.Instance.title.activeSelf);
    }

    [Fact]
    public void CameraFocusAndModes() =>
        Assert.Contains("CONTINUOUSAUTO\n> OptimizeQualityMode\nCamera device mode MODE_OPTIMIZE_QUALITY\n> DefaultMode\nCamera device mode MODE_DEFAULT",
            Play("TrackCamera", "OptimizeQualityMode", "DefaultMode"));

    [Fact]
    public void EachPictureIsANewPng()
    {
        var folder = Directory.CreateDirectory(Application.persistentDataPath);
        // The folder lies under the system temp path and keeps files from earlier runs, so only
        // the increase is checked.
        int before = folder.GetFiles("*.png").Length;
        Play("TakePictureClick", "TakePictureClick");
        Assert.Equal(before + 2, folder.GetFiles("*.png").Length);
    }

    [Fact]
    public void ShopTabsSwapPanelsWithOneSecondLock()
    {
        var panels = new[] { ui.cardAnim, ui.inappAnim, ui.itemAnim };
        // A panel counts as on screen when its last clip left it at local x 0, i.e. after MoveIn.
        string onScreen() => string.Join(",", panels.Where(a => a.GetComponent<RectTransform>().localPosition.x == 0).Select(a => a.gameObject.name));
        Play("PressShopBtn", "PressBtnCard");
        Assert.True(ui.shopUI.activeSelf && !ui.btnInApp.interactable && ui.btnCard.interactable && ui.btnItem.interactable);
        Assert.Equal("InAppPanel", onScreen());
        foreach (var tab in new[] { "Item", "Card", "Item", "InApp" })
        {
            // "wait 1" is 20 frames, enough for the one-second lock on the tab buttons to lapse
            // before the next press.
            Play("wait 1", "PressBtn" + tab);
            Assert.Equal(tab + "Panel", onScreen());
        }
    }

    [Fact]
    public void ClickSoundPlaysAndMusicStops()
    {
        Assert.Contains("Sound click played", Play("ButtonClickSound"));
        Assert.True(SoundManager.Instance.bgmSource.isPlaying);
        Play("StopMusicBackGround");
        Assert.False(SoundManager.Instance.bgmSource.isPlaying);
    }

    [Fact]
    public void RateOpensStoreUrl() => Assert.Contains("Open URL " + ui.androidAppStoreUrl, Play("PressRateButton"));

    [Fact]
    public void ARCameraLoadsWithProgressBar()
    {
        var log = Play("PressARCamera");
        Assert.True(ui.loadingUI.activeSelf && !SoundManager.Instance.bgmSource.isPlaying);
        log += Play("wait 0.2");
        // The async load climbs 0.3 per frame up to 0.9, so the bar shows an intermediate value
        // before it reaches 1, just ahead of the scene swap.
        Assert.Contains("ImgSlide filled to 0.67", log);
        Assert.Contains("ImgSlide filled to 1\nScene 2.CameraAR loaded", log);
        // Find returns only active objects; AnimationDragon comes from the CameraAR builder, so
        // finding it shows that the new scene was built.
        Assert.NotNull(GameObject.Find("AnimationDragon"));
    }
}
