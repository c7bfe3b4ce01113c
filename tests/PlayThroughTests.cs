/*
 * Runs the scripted PlayThrough from the menu. It expects the run to end in GamePlay on Level 2
 * with 1000 score saved, and its output to report the Success popup.
 */
using System.IO;
using MadLevelManager;
using UnityEngine;
using Xunit;

public class PlayThroughTests : GameTest
{
    [Fact]
    public void PlaysFromTheMenuToLevelTwoEarningTheReward()
    {
        var output = new StringWriter();
        PlayThrough.Run(output);

        Assert.Equal("GamePlay", Player.Scene);
        Assert.Equal("Level 2", MadLevel.currentLevelName);
        Assert.Equal(1, LevelManger.ins.argument);
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerScore"));
        Assert.Contains("shown: Success; score 1000", output.ToString());
    }
}
