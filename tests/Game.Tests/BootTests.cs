/*
 * Boots the main scene through Harness and checks the lobby's level, task and mode texts, that
 * UI_Sign is open and UI_GameInit is not, and that after Harness.Run(1) the shown gold and the
 * saved DiamondCount are both 40.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void SceneMainBootsToTheLobbyWithTheFirstSignInRewardOnce()
    {
        Harness.Boot();
        Assert.Equal("LEVEL  1", Harness.TextOf("Canvas/UI_GameStart/Task/Level"));
        Assert.Equal("Survive 20 seconds", Harness.TextOf("Canvas/UI_GameStart/Task/Text"));
        Assert.Equal("普通模式", Harness.TextOf("Canvas/UI_GameStart/PlayMode/Text"));
        Assert.True(UIManager.Instance.IsOpend("UI_Sign"));
        Assert.False(UIManager.Instance.IsOpend("UI_GameInit"));
        Harness.Run(1);
        Assert.Equal("40", Harness.TextOf("Canvas/UI_Gold/Gold"));
        Assert.Equal(40, PlayerPrefs.GetInt("DiamondCount"));
        Harness.AssertNoErrors();
    }
}
