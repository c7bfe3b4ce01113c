/*
 * Tests the car shop in the InApp scene through Scenes.Shop. Spawn steps through six cars and
 * wraps at both ends. Each car shows a price and either Play or Buy. Buying with enough or too few
 * coins is checked, and so are Play, restart, quit and Escape. Coins and unlocks are read from the
 * PlayerPrefs keys "PlayerScore" and "Car_43".
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    RCC_Demo shop => Scenes.Shop;

    void Show(int index)
    {
        while (shop.selectedCarIndex != index) shop.Spawn(true);
    }

    [Fact]
    public void BrowsingStepsThroughTheSixCarsWithTheirPrices()
    {
        PlayerPrefs.SetInt("PlayerScore", 500);
        // "Car_43" marks the car at index 2 as bought, so it is listed as "Purchazed".
        PlayerPrefs.SetInt("Car_43", 1);
        Player.Open("InApp");
        Assert.Equal("Car5(Clone)", shop.g.name);
        Assert.True(shop.Playbtn.activeSelf);
        Assert.False(shop.Buybtn.activeSelf);
        Assert.Equal("500", shop.PSText.text);

        var shown = shop.g;
        // Spawn(false) steps back and wraps, 1 to 0 to 5, and Spawn(true) wraps 5 to 0. Each step
        // destroys the car object shown before.
        shop.Spawn(false);
        Assert.Equal(0, shop.selectedCarIndex);
        Assert.True(shown == null);
        shop.Spawn(false);
        Assert.Equal(5, shop.selectedCarIndex);
        Assert.Equal("Car_6(Clone)", shop.g.name);
        shop.Spawn(true);
        Assert.Equal(0, shop.selectedCarIndex);

        var prices = new[] { "10000", "0", "Purchazed", "20000", "25000", "30000" };
        for (int i = 0; i < 6; i++)
        {
            Show(i);
            Assert.Equal(prices[i], shop.priceText.text);
            // Index 1 costs "0" and index 2 is already bought, so only those two show Play.
            bool free = i == 1 || i == 2;
            Assert.Equal(free, shop.Playbtn.activeSelf);
            Assert.Equal(!free, shop.Buybtn.activeSelf);
        }
    }

    [Fact]
    public void BuyingTakesThePriceAndUnlocksTheCar()
    {
        PlayerPrefs.SetInt("PlayerScore", 20000);
        Player.Open("InApp");
        Show(2);
        shop.BuyItem();
        Assert.True(shop.BuyWindow.activeSelf);
        shop.BuyLater();
        Assert.False(shop.BuyWindow.activeSelf);
        shop.BuyItem();
        // The car at index 2 costs 15000: 20000 − 15000 leaves 5000, and 14999 in the next test is
        // one coin short.
        shop.BuyNow();

        Assert.Equal(5000, PlayerPrefs.GetInt("PlayerScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Car_43"));
        Assert.True(shop.Playbtn.activeSelf);
        Assert.Equal("Purchazed", shop.priceText.text);
        Assert.False(shop.BuyWindow.activeSelf);
    }

    [Fact]
    public void BuyingShortOfCoinsChangesNothing()
    {
        PlayerPrefs.SetInt("PlayerScore", 14999);
        Player.Open("InApp");
        Show(2);
        shop.BuyItem();
        // One frame passes before the not-enough-coins panel is checked.
        Engine.Frame(Player.FrameSeconds);

        Assert.True(shop.NotEnoughCoins.activeSelf);
        Assert.False(shop.BuyWindow.activeSelf);
        Assert.Equal(14999, PlayerPrefs.GetInt("PlayerScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("Car_43"));
        Assert.True(shop.Buybtn.activeSelf);
        shop.CloseNotEnough();
        Assert.False(shop.NotEnoughCoins.activeSelf);
    }

    [Fact]
    public void PlaySavesTheChosenCarAndOpensTheLevelSelect()
    {
        Player.Open("InApp");
        // Starting from 0 coins, a watched video adds 1000.
        shop.ifVideoWatched();
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerScore"));
        shop.Spawn(true);
        // Reloading the scene resets the shop to index 1, so the earlier step to index 2 is lost.
        shop.RestartScene();
        Engine.Frame(Player.FrameSeconds);
        Engine.Frame(Player.FrameSeconds);
        Assert.Equal("InApp", Player.Scene);
        Assert.Equal(1, shop.selectedCarIndex);

        shop.Spawn(true);
        // The index shown, 2 here, is saved as "SelectedCar", which LevelTests reads to choose the
        // level's car.
        shop.Play();
        Engine.Frame(Player.FrameSeconds);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCar"));
        Assert.Equal("LevelSelect", Player.Scene);

        Player.Open("InApp");
        shop.Quit();
        Assert.True(Application.quitRequested);
        // A single Escape tap in the shop returns to the main menu.
        Tap(KeyCode.Escape);
        Assert.Equal("MainMenu", Player.Scene);
    }
}
