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
            Engine.Frame(Player.FrameSeconds);
        }
        finally { Console.SetError(error); }

        Assert.DoesNotContain("Error", log.ToString());
        Assert.Null(Application.openedURL);
        Assert.Equal("MainMenu", Player.Scene);
    }

    [Fact]
    public void CrossPromotionShowsAPromotedAppAndOpensItsLink()
    {
        var entries = new[] { "Alpha", "Beta", "Gamma" };
        var titles = string.Join("^", Array.ConvertAll(entries, t =>
            $"{Array.IndexOf(entries, t)}|{t}|https://apps.example/{t}|http://www.promo-host.example/{t}.png"));
        using var host = new PromoHost("3", titles);
        Player.Open("MainMenu");
        var promo = Scenes.Promo;
        Player.WaitFor(() => promo.btnObject1.GetComponent<Image>().sprite != null);

        var picked = entries[promo.rndNumber];
        Assert.Equal(picked, promo.appTitle);
        Assert.Equal("https://apps.example/" + picked, promo.linkURL);
        Assert.Equal($"http://www.promo-host.example/{picked}.png", promo.iconURL);
        foreach (var button in new[] { promo.btnObject, promo.btnObject1 })
        {
            Assert.True(button.activeSelf);
            var icon = button.GetComponent<Image>().sprite.texture;
            Assert.Equal((4, 3), (icon.width, icon.height));
        }
        promo.onClickLink();
        Assert.Equal("https://apps.example/" + picked, Application.openedURL);
    }

    [Fact]
    public void CrossPromotionHidesItsButtonsWhenThePromoHostIsUnreachable()
    {
        Player.Open("MainMenu");
        Player.WaitFor(() => !Scenes.Promo.btnObject.activeSelf);
        Assert.False(Scenes.Promo.btnObject1.activeSelf);
    }
}
