/*
 * Each test boots the lobby from chosen saved prefs, language or remote parameter file, then
 * checks the sign-in panel, mode and control choices, settings and mixer, missions and their
 * rewards, parameter parsing, ad and leaderboard buttons, and key handling. Fresh saves start at
 * 40 diamonds, the figure most balances here are measured from. Boot gives each test a clean
 * start, so a test may boot twice, as ControlModeIsSavedAndShownByTheNextLobby does.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Yesterday's date as a long date string in the current culture, used for the saved sign-in
    /// and reward times.
    /// </summary>
    private static string Yesterday
    {
        get { return DateTime.Today.AddDays(-1).ToLongDateString(); }
    }

    [Fact]
    public void SignInOnALaterDayContinuesTheCountAndEscapeClosesIt()
    {
        // A sign-in count of 1 from yesterday opens the sign-in panel at boot, and the balance is
        // 100, which is 60 above a fresh save's 40. Escape then closes the panel without paying
        // again.
        Harness.Boot("int CheckCount=1\nstring LastCheckTime=" + Yesterday + "\nstring LastRewardTime=" + Yesterday + "\n");
        Assert.True(UIManager.Instance.IsOpend("UI_Sign"));
        Assert.Equal(100, GameSave.Instance.DiamondCount);
        Assert.True(Harness.Find<UnityEngine.UI.Image>("Canvas/UI_Sign/SignList/Day3/Finshed").gameObject.activeSelf);
        Harness.Key(KeyCode.Escape);
        Assert.False(UIManager.Instance.IsOpend("UI_Sign"));
        Assert.Equal(100, GameSave.Instance.DiamondCount);
    }

    [Fact]
    public void SignInCloseButtonsClose()
    {
        Harness.Boot();
        Harness.Click("Canvas/UI_Sign/SignList/Close");
        Assert.False(UIManager.Instance.IsOpend("UI_Sign"));
    }

    [Fact]
    public void PlayModeButtonSwitchesModeLabelAndLobbyCar()
    {
        Harness.Boot();
        // Snake mode saves PlayGameModel=1 and gives the lobby car five bodies; switching back to
        // normal mode leaves it with none.
        Harness.Click("Canvas/UI_GameStart/PlayMode");
        Assert.Equal("贪吃蛇模式", Harness.TextOf("Canvas/UI_GameStart/PlayMode/Text"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayGameModel"));
        Assert.Equal(5, PlayerInfo.Instance.CurretPlayer.GetBodyCount());
        Harness.Run(1);
        Harness.Click("Canvas/UI_GameStart/PlayMode");
        Assert.Equal("普通模式", Harness.TextOf("Canvas/UI_GameStart/PlayMode/Text"));
        Assert.Equal(0, PlayerInfo.Instance.CurretPlayer.GetBodyCount());
    }

    [Fact]
    public void ControlModeIsSavedAndShownByTheNextLobby()
    {
        Harness.Boot();
        // The second control toggle saves ScreenClick. SavedPrefs is read before the second Boot
        // runs, because Fresh deletes the previous data folder.
        Harness.Click("Canvas/UI_GameStart/Control/choice_02");
        Assert.Equal(GameModel.ScreenClick, GameSave.Instance.GameModel);
        Harness.Boot(Harness.SavedPrefs());
        Assert.True(Harness.Find<UnityEngine.UI.Toggle>("Canvas/UI_GameStart/Control/choice_02").isOn);
        Assert.False(Harness.Find<UnityEngine.UI.Toggle>("Canvas/UI_GameStart/Control/choice_01").isOn);
    }

    [Fact]
    public void SettingsSwitchSavedValuesAndTheMixer()
    {
        Harness.Boot();
        Harness.Click("Canvas/UI_GameStart/Setting");
        Assert.True(UIManager.Instance.IsOpend("UI_Setting"));
        Harness.Run(0.1f);
        // Each On button turns its setting off and shows its Off twin. Voice and music set their
        // mixer groups to -80, the mixer's silent floor.
        Harness.Click("Canvas/UI_Setting/Voice/On");
        Harness.Click("Canvas/UI_Setting/Music/On");
        Harness.Click("Canvas/UI_Setting/Shock/On");
        Assert.True(Harness.Find<UnityEngine.UI.Button>("Canvas/UI_Setting/Voice/Off").gameObject.activeSelf);
        Assert.False(Harness.Find<UnityEngine.UI.Button>("Canvas/UI_Setting/Voice/On").gameObject.activeSelf);
        Assert.False(GameSave.Instance.GameVoice);
        Assert.False(GameSave.Instance.GameShock);
        float volume;
        AudioMixer mixer = Resources.Load<AudioMixer>("Audio/MainMixer");
        Assert.True(mixer.GetFloat("SFXVolume", out volume));
        Assert.Equal(-80, volume);
        mixer.GetFloat("MusicVolume", out volume);
        Assert.Equal(-80, volume);
        Harness.Click("Canvas/UI_Setting/Exit");
        Assert.False(UIManager.Instance.IsOpend("UI_Setting"));

        // Reopening the panel shows the saved Off state; Off sets the effects volume back to 0.
        Harness.Click("Canvas/UI_GameStart/Setting");
        Harness.Run(0.1f);
        Assert.True(Harness.Find<UnityEngine.UI.Button>("Canvas/UI_Setting/Voice/Off").gameObject.activeSelf);
        Harness.Click("Canvas/UI_Setting/Voice/Off");
        mixer.GetFloat("SFXVolume", out volume);
        Assert.Equal(0, volume);
        // Escape closes the settings panel but, unlike Escape in the bare lobby, does not quit.
        Harness.Key(KeyCode.Escape);
        Assert.False(UIManager.Instance.IsOpend("UI_Setting"));
        Assert.False(Engine.quitRequested);
    }

    [Fact]
    public void ADoneMissionCompletesOnEnteringTheLobbyAndGrantsItsCar()
    {
        // The save starts on mission level 2. Pressing Start leaves the lobby open, and within 2.2
        // s the mission completes, level 3 with its diamond target is shown, car 1 is granted and
        // the new-car tip appears.
        Harness.Boot("int TaskIndex=2\n");
        Assert.Equal("LEVEL  2", Harness.TextOf("Canvas/UI_GameStart/Task/Level"));
        Harness.Click("Canvas/UI_GameStart/Start");
        Assert.True(UIManager.Instance.IsOpend("UI_GameStart"));
        Harness.Run(2.2f);
        Assert.Equal("LEVEL  3", Harness.TextOf("Canvas/UI_GameStart/Task/Level"));
        Assert.Equal("Collect 5 diamonds", Harness.TextOf("Canvas/UI_GameStart/Task/Text"));
        Assert.True(PropertyManager.Instance.IsGetThisCar(1));
        Assert.True(Harness.Find<UnityEngine.UI.Text>("Canvas/UI_GameStart/GetTips/NewCarEU").gameObject.activeSelf);
    }

    [Fact]
    public void AMissionDoneInARoundIsRewardedWithDiamondsInTheNextLobby()
    {
        // The language is forced, so the mission texts come in that language.
        Harness.Boot(language: "ChineseSimplified");
        Assert.Equal("坚持20秒", Harness.TextOf("Canvas/UI_GameStart/Task/Text"));
        Harness.Click("Canvas/UI_Sign/Exit");
        // Twenty seconds of play meet mission 1. Going to the showroom and back re-enters the
        // lobby, which pays 50 (40 to 90) and moves to level 2.
        TaskManager.Instance.OnActiveTime(20);
        Harness.Click("Canvas/UI_GameStart/Choice");
        Harness.Run(0.1f);
        Harness.Click("Canvas/UI_ChoiceCar/Close");
        Harness.Run(2.1f);
        Assert.Equal(90, GameSave.Instance.DiamondCount);
        Assert.Equal("LEVEL  2", Harness.TextOf("Canvas/UI_GameStart/Task/Level"));
        Assert.Equal("拥有1辆车", Harness.TextOf("Canvas/UI_GameStart/Task/Text"));
    }

    [Fact]
    public void TheLastMissionCountsAgainAfterAPickupOnceItIsRewarded()
    {
        // Level 100 is the last mission. 110 s of play plus one pickup are rewarded with 250 and
        // the level stays at 100; afterwards 110 s of play alone count it as done again.
        Harness.Boot("int TaskIndex=100\n");
        Harness.Click("Canvas/UI_Sign/Exit");
        TaskManager.Instance.OnActiveTime(110);
        TaskManager.Instance.OnGetAItem();
        Harness.Click("Canvas/UI_GameStart/Choice");
        Harness.Run(0.1f);
        Harness.Click("Canvas/UI_ChoiceCar/Close");
        Harness.Run(2.1f);
        Assert.Equal(40 + 250, GameSave.Instance.DiamondCount);
        Assert.Equal("LEVEL  100", Harness.TextOf("Canvas/UI_GameStart/Task/Level"));
        TaskManager.Instance.OnActiveTime(110);
        Assert.True(TaskManager.Instance.IsCurrentDone());
    }

    [Fact]
    public void RemoteParametersReachGameDefineAndAndroidSdkInAnyLocale()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The parameters are parsed under a culture whose decimal separator is a comma, and the
        // culture is restored in finally even when Boot fails. The asserts then show that values
        // such as 1.5 and 12.5 still parse with a dot.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Harness.Boot(parameters: "PLAYER_MAX_HP=150\nInterstitial=1\nENEMY_CONFIG_0=0,0,5,2\nItem_Speed_Weight=3\nItem_total_Weight=0.5\nEnemyDeathReward=4\nCameraFocalLength=1.5\nBannerIntervalTime=12.5\n");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(1.5f, GameDefine.CameraFocalLength);
        Assert.Equal(12.5f, AndroidSDK.bannernexttime);
        Assert.Equal(150, GameDefine.PLAYER_MAX_HP);
        Assert.Equal("1", GameDefine.Interstitial);
        Assert.Equal("1", AndroidSDK.INTERSTITIAL);
        // "0,0,5,2" yields exactly one enemy rule, whose MaxCount is 2.
        Assert.Single(GameDefine.ENEMY_CONFIGs);
        Assert.Equal(2, GameDefine.ENEMY_CONFIGs[0].MaxCount);
        Assert.Equal(3, GameDefine.Item_Speed_Weight);
        Assert.Equal(0.5f, GameDefine.Item_total_Weight);
        Assert.Equal(4, GameDefine.EnemyDeathReward);
        // Item_Gold_Weight is not in the file, yet it is checked as 50.
        Assert.Equal(50, GameDefine.Item_Gold_Weight);
    }

    [Fact]
    public void AMalformedRemoteNumberStopsTheLaterKeys()
    {
        // 1.5 cannot be read as the integer Car_PayCountRate, so parsing stops there.
        // Interstitial, read earlier, is kept, while the rate stays 1 and HEAL_POINT, read later,
        // stays 25.
        Harness.Boot(parameters: "Interstitial=1\nCar_PayCountRate=1.5\nHEAL_POINT=99\n");
        Assert.Equal("1", GameDefine.Interstitial);
        Assert.Equal(1, GameDefine.Car_PayCountRate);
        Assert.Equal(25, GameDefine.HEAL_POINT);
    }

    [Fact]
    public void AdRewardButtonShowsTheInterstitialAndAddsTwentyDiamonds()
    {
        Harness.Boot(parameters: "Interstitial=1\n");
        Harness.Run(0.5f);
        // With interstitials on, this button shows one and adds 20 (40 to 60), and the gold panel
        // shows "+20".
        Harness.Click("Canvas/UI_GameStart/ADAddMoney");
        Harness.Run(0.1f);
        Assert.Equal(60, GameSave.Instance.DiamondCount);
        Assert.Equal("+20", Harness.TextOf("Canvas/UI_Gold/Add"));
        Assert.Contains("Platform: interstitial ad shown", Harness.Output);
    }

    [Fact]
    public void LeaderboardAnswersNotSignedInAndNothingBreaks()
    {
        Harness.Boot();
        // Game Center answers "not signed in"; the lobby stays open and nothing is printed with
        // "Error:".
        Harness.Click("Canvas/UI_GameStart/Rank");
        Harness.Run(0.1f);
        Assert.Contains("Game Center: not signed in", Harness.Output);
        Assert.True(UIManager.Instance.IsOpend("UI_GameStart"));
        Harness.AssertNoErrors();
    }

    [Fact]
    public void OutsideTheEditorOnlyEscapeOfTheKeysActsAndItQuits()
    {
        Harness.Boot();
        // Space adds nothing and Delete clears no saved keys outside the editor. Escape quits only
        // once the sign-in panel is closed, and the quit request is also printed.
        Harness.Key(KeyCode.Space);
        Assert.Equal(40, GameSave.Instance.DiamondCount);
        Harness.Key(KeyCode.Delete);
        Assert.True(PlayerPrefs.HasKey("DiamondCount"));
        Harness.Click("Canvas/UI_Sign/Exit");
        Harness.Key(KeyCode.Escape);
        Assert.True(Engine.quitRequested);
        Assert.Contains("Application.Quit", Harness.Output);
    }
}
