/*
 * Tests the main menu through MainMenu.instance. They cover its state on opening, the delayed move
 * to the shop, the settings panel and steering choice, the Escape flow through the rating and exit
 * prompts, the links it opens, and the sound toggle. Opened links and quitting are read from
 * Application.openedURL and Application.quitRequested, which GameTest resets before each test.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    MainMenu menu => MainMenu.instance;

    [Fact]
    public void OpeningTheMenuHidesItsDialogsAndShowsTheSavedScore()
    {
        PlayerPrefs.SetInt("PlayerScore", 2500);
        // Time is stopped beforehand, so the test shows that opening the menu sets timeScale back
        // to 1.
        Time.timeScale = 0;
        Player.Open("MainMenu");

        Assert.True(menu.MainPanel.activeSelf);
        Assert.False(menu.Settings.activeSelf || menu.Rate.activeSelf || menu.Exit.activeSelf);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("2500", menu.Score.text);
    }

    [Fact]
    public void PlayLoadsTheCarShopTwoSecondsLater()
    {
        Player.Open("MainMenu");
        menu.play();
        Player.Wait(1.9f);
        Assert.Equal("MainMenu", Player.Scene);
        Player.Wait(0.2f);
        Assert.Equal("InApp", Player.Scene);
    }

    [Fact]
    public void SettingsSaveTheSteeringChoice()
    {
        Player.Open("MainMenu");
        // The rating dialog is opened first so the test shows that settings() hides it.
        menu.RateWin();
        menu.settings();
        Assert.True(menu.Settings.activeSelf);
        Assert.False(menu.Rate.activeSelf || menu.Exit.activeSelf);
        menu.Ok();
        Assert.False(menu.Settings.activeSelf);

        foreach (var (choose, steering) in new (System.Action, string)[] { (menu.optTilt, "Tilt"), (menu.optTouch, "Touch"), (menu.optSteer, "Steer") })
        {
            // The main panel is hidden before each choice, so each steering option must bring it
            // back as well as save the choice.
            menu.MainPanel.SetActive(false);
            menu.settings();
            choose();
            Assert.Equal(steering, PlayerPrefs.GetString("optSteering"));
            Assert.True(menu.MainPanel.activeSelf);
            Assert.False(menu.Settings.activeSelf);
        }
    }

    [Fact]
    public void EscapeAsksForARatingThenTheExitPrompt()
    {
        Player.Open("MainMenu");
        menu.settings();
        // Holding Escape for one frame does nothing; the rating prompt only appears once the key
        // is released.
        Input.held.Add(KeyCode.Escape);
        Engine.Frame(Player.FrameSeconds);
        Assert.False(menu.Rate.activeSelf);

        Input.held.Remove(KeyCode.Escape);
        Input.released.Add(KeyCode.Escape);
        Engine.Frame(Player.FrameSeconds);
        Assert.True(menu.Rate.activeSelf);
        Assert.False(menu.Exit.activeSelf || menu.Settings.activeSelf);
        menu.later();
        Assert.True(menu.Exit.activeSelf);
        Assert.False(menu.Rate.activeSelf);
        menu.MainPanel.SetActive(false);
        menu.Nopressed();
        Assert.True(menu.MainPanel.activeSelf);
        Assert.False(menu.Exit.activeSelf);

        // exit() opens the rating prompt, not the exit prompt.
        menu.exit();
        Assert.True(menu.Rate.activeSelf);
        menu.Now();
        Assert.Equal("market://details?id=com.example.carapp", Application.openedURL);
        Assert.False(menu.Rate.activeSelf);
        // The URL is cleared so that rateUrl() has to open it again on its own.
        Application.openedURL = null;
        menu.rateUrl();
        Assert.Equal("market://details?id=com.example.carapp", Application.openedURL);
        menu.RateWin();
        Assert.True(menu.Rate.activeSelf);
        menu.yespressed();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MoreGamesOpensTheDeveloperPage()
    {
        Player.Open("MainMenu");
        menu.moregames();
        Assert.Equal(allAds.MORE_APPS_URL, Application.openedURL);
    }

    [Fact]
    public void SoundButtonMutesAndUnmutes()
    {
        Player.Open("MainMenu");
        var button = menu.volumeBtn.GetComponent<UnityEngine.UI.Image>();
        // Each call flips the volume between 0 and 1 and swaps the button sprite to match.
        menu.triggerAudio();
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("off", button.sprite.name);
        menu.triggerAudio();
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("on", button.sprite.name);
    }
}
