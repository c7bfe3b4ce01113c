/*
 * Tests the game outside level play: the ad helpers called while no ad is ready, and the
 * cross-promotion panel on the main menu. The promo tests serve it from a local PromoHost, or
 * leave it unreachable through the unused proxy port that GameTest sets. The first test catches
 * standard error and fails on any logged "Error". It also checks that no URL was opened and that
 * the scene stays on the menu. The promo tests run frames until the panel's icons arrive or its
 * buttons go inactive, then compare what it shows with the entry it picked.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AroundTheGameTests : GameTest
{
    [Fact]
    public void AdsSetUpAndEveryHelperRunsWithNothingReady()
    {
        var log = new StringWriter();
        var error = Console.Error;
        // Standard error is sent to log so anything the helpers report can be checked; the finally
        // block puts the real stream back so later tests still write to it.
        Console.SetError(log);
        try
        {
            Player.Open("MainMenu");
            allAds.adMobInt();
            allAds.adMobIntWithUnity();
            allAds.appLovinAd();
            allAds.leadboltAds();
            allAds.leadboltVideoAds();
            allAds.unityAds();
            allAds.unityAdsWLeadbolt();
            allAds.chartboostAdsInter();
            allAds.CBMoreAppsAds();
            Scenes.Ads.ShowAd();
            // One frame also runs, so anything the calls started during an update is covered by
            // the log check.
            Engine.Frame(Player.FrameSeconds);
        }
        finally { Console.SetError(error); }

        Assert.DoesNotContain("Error", log.ToString());
        Assert.Null(Application.openedURL);
        Assert.Equal("MainMenu", Player.Scene);
    }

    // links.txt comes 300 ms after titles.txt is asked for: the entry is picked by the random number all the same.
    [Fact]
    public void CrossPromotionShowsAPromotedAppAndOpensItsLink()
    {
        var entries = new string[1000];
        for (int i = 0; i < entries.Length; i++) entries[i] = $"{i}|App {i}|https://apps.example/{i}|http://www.promo-host.example/{i}.png";
        using var host = new PromoHost("1000", string.Join("^", entries));
        Player.Open("MainMenu");
        var promo = Scenes.Promo;
        // The test waits for both signs that loading finished: the second button's sprite is set
        // and rnd is positive.
        Player.WaitFor(() => promo.btnObject1.GetComponent<Image>().sprite != null && promo.rnd > 0);

        var picked = promo.rndNumber;
        Assert.Equal("App " + picked, promo.appTitle);
        Assert.Equal("https://apps.example/" + picked, promo.linkURL);
        Assert.Equal($"http://www.promo-host.example/{picked}.png", promo.iconURL);
        foreach (var button in new[] { promo.btnObject, promo.btnObject1 })
        {
            Assert.True(button.activeSelf);
            var icon = button.GetComponent<Image>().sprite.texture;
            // Both buttons are expected to use the icon served by PromoHost, so their sprite size
            // matches that image.
            Assert.Equal((4, 3), (icon.width, icon.height));
        }
        promo.onClickLink();
        Assert.Equal("https://apps.example/" + picked, Application.openedURL);
    }

    [Theory]
    [InlineData(false, true, true, true)]
    [InlineData(true, false, true, true)]
    [InlineData(true, true, false, true)]
    [InlineData(true, true, true, false)]
    public void CrossPromotionHidesItsButtonsWhenADownloadFails(bool reachable, bool links, bool titles, bool icon)
    {
        // Each case breaks one step: no host at all, a 404 for links.txt, a 404 for titles.txt, or
        // a 404 for the icon. A null in a using declaration is allowed, and nothing is disposed.
        using var host = reachable ? new PromoHost(links ? "1" : null, titles ? "0|App|https://apps.example/0|http://www.promo-host.example/0.png" : null, icon) : null;
        Player.Open("MainMenu");
        Player.WaitFor(() => !Scenes.Promo.btnObject.activeSelf);
        Assert.False(Scenes.Promo.btnObject1.activeSelf);
    }
}
