/*
 * Tests GameSave's check-in counter, per-mode best scores and diamond change event against what it
 * keeps in PlayerPrefs; xUnit builds a new instance for each test, so Harness.Fresh() runs before
 * every one.
 */
using System;
using UnityEngine;
using Xunit;

public class GameSaveTests
{
    public GameSaveTests()
    {
        Harness.Fresh();
    }

    private static int CheckCountAfter(int saved, int daysAgo)
    {
        PlayerPrefs.SetInt("CheckCount", saved);
        GameSave.Instance.LastCheckTime = DateTime.Today.AddDays(-daysAgo);
        return GameSave.Instance.CheckCount;
    }

    [Fact]
    public void CheckCountFollowsTheDayRules()
    {
        Assert.Equal(0, GameSave.Instance.CheckCount);
        // As asserted: 2 checked yesterday gives 3; 3 checked three days back gives 1 and four
        // days back gives 0; 5 checked yesterday gives 0; 2 checked today stays 2.
        Assert.Equal(3, CheckCountAfter(2, 1));
        Assert.Equal(3, GameSave.Instance.CheckCount);
        Assert.Equal(0, CheckCountAfter(3, 4));
        Assert.Equal(1, CheckCountAfter(3, 3));
        Assert.Equal(0, CheckCountAfter(5, 1));
        Assert.Equal(2, CheckCountAfter(2, 0));
    }

    [Fact]
    public void EachModeKeepsItsOwnBestScore()
    {
        GameSave.Instance.CurrentScore = 30;
        // A lower score leaves the best alone, so 30 then 20 keeps 30; the Snake mode then starts
        // from its own best of 0.
        GameSave.Instance.CurrentScore = 20;
        Assert.Equal(30, GameSave.Instance.BestScore);
        GameSave.Instance.PlayGameModel = PlayGameModel.Snake;
        Assert.Equal(0, GameSave.Instance.BestScore);
        GameSave.Instance.CurrentScore = 25;
        Assert.Equal(25, PlayerPrefs.GetInt("SnakeBestScore"));
        Assert.Equal(30, PlayerPrefs.GetInt("NormalBestScore"));
    }

    [Fact]
    public void DiamondShowFiresOnlyOnAChange()
    {
        int shown = 0;
        GameSave.Instance.DiamondShow += () => shown++;
        // Setting the value it already has raises nothing; adding 5 raises the event once.
        GameSave.Instance.DiamondCount = 0;
        Assert.Equal(0, shown);
        GameSave.Instance.DiamondCount += 5;
        Assert.Equal(1, shown);
        Assert.Equal(5, PlayerPrefs.GetInt("DiamondCount"));
    }
}
