/*
 * Tests level play in the GamePlay scene. Each test enters a level through StartLevel as a player
 * would, then drives the car with Player helpers such as DriveThrough, Stand, EnterTrigger, Hit
 * and Wait. It reads results from the singletons GameController.ins, LevelManger.ins and
 * Popwindows.instance, and the score from PlayerPrefs. GameTest clears PlayerPrefs first, so each
 * expected score is what that test alone earned. The tests cover level setup, the settings panel,
 * checkpoints, forward then reverse parking, the clock, collisions, pause, restart and moving to
 * the next level.
 */
using System.Linq;
using MadLevelManager;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    GameController car => GameController.ins;
    LevelManger manager => LevelManger.ins;
    Popwindows popups => Popwindows.instance;
    /// <summary>
    /// Read from PlayerPrefs on every access, so it reflects the latest saved reward.
    /// </summary>
    int score => PlayerPrefs.GetInt("PlayerScore");

    // As the player gets there: the level select screen, then a level's button.
    void StartLevel(int number, int selectedCar = 1, bool pressOk = true)
    {
        PlayerPrefs.SetInt("SelectedCar", selectedCar);
        Player.Open("LevelSelect");
        // The two frames after loading let the level start up before manager and car are used.
        MadLevel.LoadLevelByName("Level " + number);
        Engine.Frame(Player.FrameSeconds);
        Engine.Frame(Player.FrameSeconds);
        // ok() closes the settings panel that a level opens with; pressOk: false leaves it open
        // for tests that check it.
        if (pressOk) manager.ok();
    }

    /// <summary>
    /// The full success path: every forward checkpoint, the forward park, the reverse checkpoints,
    /// then reversing into the second bay.
    /// </summary>
    void ParkBothWays()
    {
        Player.DriveThrough(car, car.checkPoints);
        Player.ParkForward(car);
        Player.DriveThrough(car, Player.ReverseCheckpoints(car));
        Player.ReverseIn(car);
    }

    [Fact]
    public void LevelStartsWithTheChosenCarAtTheLevelsPlace()
    {
        StartLevel(3, selectedCar: 2, pressOk: false);

        // Level 3 and car 2 both give index 2 here, so every per-level and per-car array is
        // checked at that index.
        var player = manager.players[2];
        Assert.Same(player, car.gameObject);
        Assert.True(player.activeSelf);
        Assert.Equal(manager.carsPosition[2].transform.position, player.transform.position);
        Assert.Same(player.transform, manager.cam.playerCar);
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 20).Where(i => manager.Levels[i].activeSelf));
        Assert.Equal(new[] { true, true, true, false }, manager.City.Select(c => c.activeSelf));
        Assert.Equal(new[] { true, false, false }, car.check.Select(c => c.active));
        Assert.Equal(75, car.startTime);
        Assert.True(car.Parking1[2].activeSelf);
        Assert.False(car.Parking2[2].activeSelf);
        Assert.True(manager.settings.activeSelf);
        Assert.DoesNotContain(true, new[] { popups.success, popups.fail, popups.pause, popups.panelErr, popups.panelErrLessCheck, popups.panelFirstSuccess }.Select(p => p.activeSelf));
    }

    [Fact]
    public void LevelSettingsSaveSteeringAndReloadTheLevel()
    {
        StartLevel(4, pressOk: false);
        // Picking a steering option reloads the level. The two frames let the reload finish, and
        // argument 3 shows Level 4 is still loaded.
        manager.optTouch();
        Engine.Frame(Player.FrameSeconds);
        Engine.Frame(Player.FrameSeconds);
        Assert.Equal("Touch", PlayerPrefs.GetString("optSteering"));
        Assert.Equal(3, manager.argument);
        Assert.True(manager.settings.activeSelf);
        manager.optSteer();
        Assert.Equal("Steer", PlayerPrefs.GetString("optSteering"));

        StartLevel(4, pressOk: false);
        // With settings still open, a second passes and startTime stays 75, so the clock only
        // starts after ok(). One second after ok() the display reads "74".
        Player.Wait(1);
        Assert.Equal(75, car.startTime);
        manager.ok();
        Assert.False(manager.settings.activeSelf);
        Player.Wait(1);
        Assert.Equal("74", car.time.text);
        manager.Setting();
        Assert.True(manager.settings.activeSelf);
    }

    [Fact]
    public void CheckpointsCountFlagTheNextAndVanish()
    {
        StartLevel(1);
        var first = car.checkPoints[0];
        // Touching the traffic stop trigger must not count as a checkpoint.
        Player.EnterTrigger(car.gameObject, Scenes.AiStop.gameObject);
        Assert.Equal(0, car.points);

        Player.EnterTrigger(car.gameObject, first);
        Engine.Frame(Player.FrameSeconds);
        Assert.Equal(1, car.points);
        // A destroyed Unity object compares equal to null through Unity's == overload, so == is
        // used here rather than Assert.Null.
        Assert.True(first == null);
        Assert.True(car.check[1].active);
        Assert.False(car.checkPoints[1].GetComponent<MeshRenderer>().enabled);
        Assert.False(car.check[2].active);
    }

    [Fact]
    public void ForwardParkNeedsEveryCheckpointAndAllFourWheels()
    {
        StartLevel(1);
        var bay = car.Parking1[0];
        Player.DriveThrough(car, car.checkPoints.Take(2));
        // With only two of the checkpoints passed, putting all wheels in the bay shows the
        // missing-checkpoint panel instead of filling the bar.
        Player.Stand(car.wheels, bay, bay);
        Engine.Frame(Player.FrameSeconds);
        Assert.True(popups.panelErrLessCheck.activeSelf);
        Assert.Equal(0, car.bar.fillAmount);
        // Moving part of the car out of the bay and waiting just over 2 s lets that panel close.
        Player.Stand(car.wheels, bay, Scenes.Road.gameObject);
        Player.Wait(2.1f);
        Assert.False(popups.panelErrLessCheck.activeSelf);

        Player.DriveThrough(car, car.checkPoints.Skip(2));
        Player.Stand(car.wheels, bay, bay);
        Engine.Frame(Player.FrameSeconds);
        // The bar starts filling on the first frame with all wheels in the bay. On the next frame
        // the popup image shows the same amount, and leaving the bay resets it to 0.
        Assert.True(car.bar.fillAmount > 0);
        Engine.Frame(Player.FrameSeconds);
        Assert.True(popups.Image.activeSelf);
        Assert.Equal(car.bar.fillAmount, popups.bar.fillAmount);
        Player.Stand(car.wheels, bay, Scenes.Road.gameObject);
        Engine.Frame(Player.FrameSeconds);
        Assert.Equal(0, car.bar.fillAmount);

        // A finished forward park switches to the reverse stage. The first bay hides, the second
        // bay and parkguide turn on, and the first-success panel is expected to close within 2.1
        // s.
        Player.ParkForward(car);
        Assert.True(car.reverse);
        Assert.False(bay.activeSelf);
        Assert.True(car.Parking2[0].activeSelf);
        Assert.True(car.parkguide.enabled);
        Player.Wait(2.1f);
        Assert.False(popups.panelFirstSuccess.activeSelf);
    }

    [Fact]
    public void ReverseParkPaysTheRewardOnce()
    {
        StartLevel(3);
        ParkBothWays();
        Player.Wait(1);

        // Level 3 pays 2000. The test expects that amount once, not twice, after the full run and
        // an extra second.
        Assert.Equal(2000, score);
        Assert.Equal(RigidbodyConstraints.FreezeAll, car.GetComponent<Rigidbody>().constraints);
        Assert.True(car.partical.activeSelf);
        Assert.True(popups.success.activeSelf);
        Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
        Assert.Equal("2000", popups.TotalScore.text);
    }

    [Fact]
    public void ReverseParkNeedsRearWheelsFirstAndEveryCheckpoint()
    {
        StartLevel(1);
        Player.DriveThrough(car, car.checkPoints);
        Player.ParkForward(car);
        var bay = car.Parking2[0];
        Player.DriveThrough(car, Player.ReverseCheckpoints(car).Take(2));
        // The car is put in reverse gear. Landing all wheels in the bay at once still leaves the
        // bar empty.
        car.GetComponent<RCCCarControllerV2>().reverseGear = true;
        Player.Stand(car.wheels, bay, bay);
        Player.Wait(1);
        Assert.Equal(0, car.bar.fillAmount);

        // When the second surface reaches the bay before all wheels do, the checkpoint count is
        // checked. With reverse checkpoints missing, the error panel shows, back stays false and
        // no score is paid.
        Player.Stand(car.wheels, Scenes.Road.gameObject, bay);
        Engine.Frame(Player.FrameSeconds);
        Player.Stand(car.wheels, bay, bay);
        Engine.Frame(Player.FrameSeconds);
        Assert.True(popups.panelErrLessCheck.activeSelf);
        Assert.False(car.back);
        Assert.Equal(0, car.bar.fillAmount);
        Assert.Equal(0, score);
    }

    [Fact]
    public void TheLevelFailsWhenTheClockRunsOut()
    {
        StartLevel(1, pressOk: false);
        // The clock does not run while settings are open: 60 s pass without failing. After ok(),
        // Level 1 fails between 54 and 56 s.
        Player.Wait(60);
        Assert.False(popups.fail.activeSelf);

        manager.ok();
        Player.Wait(54);
        Assert.False(popups.fail.activeSelf);
        Player.Wait(2);
        Assert.True(popups.fail.activeSelf);
    }

    [Fact]
    public void TheFourthTrafficHitFailsTheLevel()
    {
        StartLevel(1);
        // Hitting the road does not count. Three traffic hits leave the damage bar at 0.25 without
        // failing, and a fourth hit, from another traffic car, fails the level.
        Player.Hit(car.gameObject, Scenes.Road.gameObject);
        for (int hit = 1; hit <= 3; hit++) Player.Hit(car.gameObject, Scenes.Traffic[0]);
        Assert.Equal(0.25f, car.damage.fillAmount, 3);
        Assert.False(popups.fail.activeSelf);

        Player.Hit(car.gameObject, Scenes.Traffic[1]);
        Assert.True(popups.fail.activeSelf);
        Assert.Equal(RigidbodyConstraints.FreezeAll, car.GetComponent<Rigidbody>().constraints);
    }

    [Fact]
    public void TrafficReachingTheStopFailsTheLevelButThePlayerDoesNot()
    {
        StartLevel(1);
        var stop = Scenes.AiStop.gameObject;
        // When the player enters the stop, only the stop's own body is frozen. A traffic car
        // entering it is frozen and disabled, fails the level and turns the stop off.
        Player.EnterTrigger(stop, car.gameObject);
        Assert.Equal(RigidbodyConstraints.FreezeAll, Scenes.AiStop.rb.constraints);
        Assert.False(popups.fail.activeSelf);

        var enemy = Scenes.Traffic[1];
        Player.EnterTrigger(stop, enemy);
        Assert.Equal(RigidbodyConstraints.FreezeAll, enemy.GetComponent<Rigidbody>().constraints);
        Assert.False(enemy.GetComponent<RCCCarControllerV2>().enabled);
        Assert.True(popups.fail.activeSelf);
        Assert.False(stop.activeSelf);
    }

    [Fact]
    public void FailingAndCompletingPastLevelSixStopTheChosenCar()
    {
        // Car 3 on Level 8 goes through both the fail and the success paths. Each must take
        // control away and hide the driving canvas, and a failure also stops time after about a
        // second.
        StartLevel(8, selectedCar: 3);
        popups.LevelFail();
        Assert.True(popups.fail.activeSelf);
        Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
        Assert.False(popups.pausebtn.interactable);
        Assert.False(popups.RccCanvas.activeSelf);
        Player.Wait(1.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(LevelManger.activate);
        Assert.Equal("0", popups.failScore.text);

        StartLevel(8, selectedCar: 3);
        ParkBothWays();
        Player.Wait(1);
        Assert.Equal(7000, score);
        Assert.False(car.GetComponent<RCCCarControllerV2>().canControl);
        Assert.False(popups.RccCanvas.activeSelf);
    }

    [Fact]
    public void PauseResumeRestartAndMenu()
    {
        StartLevel(5);
        // Pause stops time within 1.1 s; resume restores timeScale 1 and LevelManger.activate.
        popups.Pause();
        Assert.True(popups.pause.activeSelf);
        Assert.False(popups.pausebtn.interactable);
        Player.Wait(1.1f);
        Assert.Equal(0, Time.timeScale);
        popups.resume();
        Assert.False(popups.pause.activeSelf);
        Assert.True(popups.pausebtn.interactable);
        Assert.Equal(1, Time.timeScale);
        Assert.True(LevelManger.activate);

        Player.DriveThrough(car, car.checkPoints.Take(1));
        popups.restart();
        Engine.Frame(Player.FrameSeconds);
        Engine.Frame(Player.FrameSeconds);
        // argument is the level number minus one: Level 5 gives 4, Level 4 gives 3, Level 20 gives
        // 19. A restart keeps it and resets the checkpoint count.
        Assert.Equal(4, manager.argument);
        Assert.Equal(0, car.points);

        popups.menu();
        Engine.Frame(Player.FrameSeconds);
        Assert.Equal("MainMenu", Player.Scene);
        StartLevel(5);
        popups.back();
        Engine.Frame(Player.FrameSeconds);
        Assert.Equal("MainMenu", Player.Scene);
    }

    [Fact]
    public void NextMarksTheLevelCompletedAndLoadsTheFollowingOne()
    {
        StartLevel(19);
        popups.LevelUp();
        Player.Wait(1.1f);
        popups.next();
        // next() switches about 2 s later: at 1.9 s Level 19 is still loaded, and by 2.1 s Level
        // 20 is loaded and "Level 19_completed" is 1.
        Player.Wait(1.9f);
        Assert.Equal("Level 19", MadLevel.currentLevelName);
        Player.Wait(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("Level 19_completed"));
        Assert.Equal("Level 20", MadLevel.currentLevelName);
        Assert.Equal(19, manager.argument);

        // next() from Level 20, the last of the 20 level objects, goes back to the level select.
        popups.next();
        Player.Wait(2.1f);
        Assert.Equal("LevelSelect", Player.Scene);
    }
}
