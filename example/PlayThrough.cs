// The start: opens the main menu and plays as a player would, from the menu through the car shop
// and Level 1 to Level 2, printing after each step what the player sees.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

public static class PlayThrough
{
    public static void Main()
    {
        // The promo host is reached through the proxy, which is on this machine unless http_proxy says otherwise.
        var proxy = Environment.GetEnvironmentVariable("http_proxy");
        HttpClient.DefaultProxy = new WebProxy(string.IsNullOrEmpty(proxy) ? "http://127.0.0.1:8000" : proxy);
        Run(Console.Out);
    }

    public static void Run(TextWriter output)
    {
        void Show(string step)
        {
            var panels = string.Join(", ", Scenes.Panels.Where(p => p.activeInHierarchy).Select(p => p.name));
            var level = Player.Scene == "GamePlay" ? $"; {MadLevel.currentLevelName}, clock {GameController.ins.time.text}, bar {GameController.ins.bar.fillAmount:0.##}" : "";
            output.WriteLine($"{step} -> scene {Player.Scene}; shown: {panels}; score {PlayerPrefs.GetInt("PlayerScore")}{level}");
        }

        Scenes.Register();
        Player.Open("MainMenu");
        var promo = Scenes.Promo;
        Player.WaitFor(() => promo.btnObject.GetComponent<Image>().sprite != null || !promo.btnObject.activeSelf);
        Show($"Main menu opened: promoting {(promo.btnObject.activeSelf ? promo.appTitle : "nothing")}");
        MainMenu.instance.play();
        Player.Until(() => Player.Scene == "InApp");
        Show($"Play pressed: car {Scenes.Shop.g.name}, price {Scenes.Shop.priceText.text}");
        Scenes.Shop.Play();
        Player.Until(() => Player.Scene == "LevelSelect");
        Show("Free car chosen");
        MadLevel.LoadLevelByName("Level 1");
        Player.Until(() => Player.Scene == "GamePlay");
        Show("Level 1 picked");
        LevelManger.ins.ok();
        Player.Wait(1);
        Show("OK pressed");

        var car = GameController.ins;
        Player.DriveThrough(car, car.checkPoints);
        Show($"Drove through the checkpoints: {car.points} points");
        Player.ParkForward(car);
        Show("Parked forward");
        Player.DriveThrough(car, Player.ReverseCheckpoints(car));
        Show($"Drove through the reverse bay's checkpoints: {car.points} points");
        Player.ReverseIn(car);
        Show("Reversed into the bay");
        Popwindows.instance.next();
        Player.Until(() => MadLevel.currentLevelName == "Level 2");
        Show("Next pressed");
    }
}
