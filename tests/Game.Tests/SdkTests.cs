/*
 * Exercises the Android SDK layer, the SDK tool wrapper, screenshot sharing and the debug command
 * parser through Harness. Harness boots the game with seeded saved preferences, remote parameters
 * and a language, drives frames, clicks and keys, and records output text. Most tests assert on
 * substrings of Harness.Output, counted with Count. Each test begins with Harness.Boot or
 * Harness.Fresh.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// Counts overlapping occurrences, since each search restarts one character after the previous
    /// hit: Count("aaa", "aa") is 2, and a part that never appears gives 0.
    /// </summary>
    private static int Count(string text, string part)
    {
        int count = 0;
        for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
        {
            count++;
        }
        return count;
    }

    [Fact]
    public void AnAutomaticRatingWaitsForTheIntervalAndTheRunsLimit()
    {
        // With default boot data, an automatic request (second argument false) shows no dialog and
        // logs the refusal text instead.
        Harness.Boot();
        int answers = 0;
        AndroidSDK.Instance.Rate(ok => answers++, false);
        Assert.DoesNotContain("Rating dialog", Harness.Output);
        Assert.Contains("评价不能展示", Harness.Output);

        // A first start 40 minutes ago with RateNumber=2 lets automatic requests through, but only
        // two of the three calls reach the dialog.
        Harness.Boot("string FirstStartTime=" + DateTime.Now.AddMinutes(-40) + "\n", parameters: "RateNumber=2\n");
        for (int i = 0; i < 3; i++)
        {
            AndroidSDK.Instance.Rate(null, false);
        }
        Assert.Equal(2, Count(Harness.Output, "Rating dialog:"));
        // A forced request (true) shows a third dialog despite the limit. The harness answers RATE
        // after a short run, so only this callback fires and IsRated is saved as "True".
        AndroidSDK.Instance.Rate(ok => answers++, true);
        Harness.Run(0.1f);
        Assert.Equal(3, Count(Harness.Output, "Rating dialog: RATE"));
        Assert.Equal(1, answers);
        Assert.Equal("True", PlayerPrefs.GetString("IsRated"));

        // With 125 minutes since first start and default parameters, an automatic request is shown
        // again.
        Harness.Boot("string FirstStartTime=" + DateTime.Now.AddMinutes(-125) + "\n");
        AndroidSDK.Instance.Rate(null, false);
        Assert.Contains("Rating dialog:", Harness.Output);
    }

    [Fact]
    public void ARefusedRatingShowsAnInterstitialWhenTheSessionCountAllows()
    {
        // The automatic rating is refused as in the first section, and with Interstitial=1 and
        // InterstitialNumber=0 an interstitial is shown in its place.
        Harness.Boot(parameters: "Interstitial=1\nInterstitialNumber=0\n");
        AndroidSDK.Instance.Rate(null, false);
        Assert.Contains("Platform: interstitial ad shown", Harness.Output);
    }

    [Fact]
    public void TimeRangeAndInterstitialSessionRules()
    {
        Harness.Boot();
        int hour = DateTime.Now.Hour;
        AndroidSDK sdk = AndroidSDK.Instance;
        Assert.True(sdk.JudgeTimeRange());
        // Ranges are hour pairs joined by "|", and one matching pair is enough; here the match is
        // the second pair, hour-hour. The modulo keeps hour 23 from becoming 24.
        AndroidSDK.TIME_RANGE = (hour + 1) % 24 + "-" + (hour + 1) % 24 + "|" + hour + "-" + hour;
        Assert.True(sdk.JudgeTimeRange());
        AndroidSDK.TIME_RANGE = (hour + 1) % 24 + "-" + (hour + 1) % 24;
        Assert.False(sdk.JudgeTimeRange());
        // A malformed pair makes the whole check fail, even though 0-24 would cover every hour.
        AndroidSDK.TIME_RANGE = "x-3|0-24";
        Assert.False(sdk.JudgeTimeRange());

        // With the boot defaults no interstitial is allowed. "0" allows one at once, "2" blocks
        // session 1 and allows session 3, and a non-numeric value blocks it.
        Assert.False(sdk.InterstitialIfShow());
        AndroidSDK.InterstitialNumber = "0";
        Assert.True(sdk.InterstitialIfShow());
        AndroidSDK.InterstitialNumber = "2";
        AndroidSDK.TheGameSession = 1;
        Assert.False(sdk.InterstitialIfShow());
        AndroidSDK.TheGameSession = 3;
        Assert.True(sdk.InterstitialIfShow());
        AndroidSDK.InterstitialNumber = "two";
        Assert.False(sdk.InterstitialIfShow());
    }

    [Fact]
    public void TheSavedCountdownTicksOncePerSecondAndStopsAtZero()
    {
        // Seeds a countdown of 185 seconds, shown as 03:05. OnApplicationPause(false) is broadcast
        // before ticking, as on returning to the app.
        Harness.Boot("int timing=185\nint if_timing=1\n");
        AndroidSDK sdk = AndroidSDK.Instance;
        Engine.Broadcast("OnApplicationPause", false);
        Assert.Equal("03:05", sdk.ShowTime());
        // 33 frames of Harness.FrameTime drop exactly one second, so the countdown steps once per
        // elapsed second, not once per frame.
        for (int i = 0; i < 33; i++)
        {
            Engine.Frame(Harness.FrameTime);
            sdk.Update_ThreeMinutes();
        }
        Assert.Equal("03:04", sdk.ShowTime());

        Harness.Boot("int timing=1\nint if_timing=1\n");
        sdk = AndroidSDK.Instance;
        // Once the one remaining second runs out, if_timing turns off and the display shows 6000
        // seconds as 100:00. Minutes therefore go past two digits and are not folded into hours.
        sdk.starttime = 6000;
        Engine.Broadcast("OnApplicationPause", false);
        for (int i = 0; i < 40; i++)
        {
            Engine.Frame(Harness.FrameTime);
            sdk.Update_ThreeMinutes();
        }
        Assert.False(sdk.if_timing);
        Assert.Equal("100:00", sdk.ShowTime());
    }

    [Fact]
    public void TheBannerIsAskedUntilThePlatformShowsIt()
    {
        // After leaving the sign screen and starting the game, 12 seconds of frames log the banner
        // exactly once, so requests stop after the platform reports it shown.
        Harness.Boot(parameters: "Banner=1\n");
        Harness.Click("Canvas/UI_Sign/Exit");
        Harness.Click("Canvas/UI_GameStart/Start");
        Harness.Run(12);
        Assert.Equal(1, Count(Harness.Output, "Platform: banner ad shown"));
    }

    [Fact]
    public void TheFirstStartTimeIsSavedOnce()
    {
        // A saved first start time is kept as it is. A fresh boot stores the current time and
        // starts with if_timing true.
        Harness.Boot("string FirstStartTime=1/2/2026 3:04:05 AM\n");
        Assert.Equal("1/2/2026 3:04:05 AM", PlayerPrefs.GetString("FirstStartTime"));
        Assert.True(PlayerPrefs.HasKey("FirstStartTime"));
        Harness.Boot();
        Assert.True(AndroidSDK.Instance.if_timing);
        Assert.True(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("FirstStartTime")) < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void SdkToolRateHangsTheGameUpUntilTheRatingAnswers()
    {
        Harness.Boot();
        bool? answer = null;
        // While the rating dialog is open the game is hung up: time scale is 0, master mixer
        // volume is -80 dB and the HangUp overlay is shown. Answering restores scale 1 and volume
        // 0 and hides the overlay.
        SDKTool.Rate("thanks", ok => answer = ok);
        AudioMixer mixer = Resources.Load<AudioMixer>("Audio/MainMixer");
        float volume;
        mixer.GetFloat("MasterVolume", out volume);
        Assert.True(TimeScale.HangUp);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(-80, volume);
        Assert.True(Harness.Find<Transform>("SDKCanvas/HangUp").gameObject.activeSelf);
        Assert.Null(answer);
        Harness.Run(0.1f);
        Assert.True(answer);
        Assert.False(TimeScale.HangUp);
        Assert.Equal(1, Time.timeScale);
        mixer.GetFloat("MasterVolume", out volume);
        Assert.Equal(0, volume);
        Assert.False(Harness.Find<Transform>("SDKCanvas/HangUp").gameObject.activeSelf);

        // After a rating within this boot, a second request neither calls back nor hangs the game
        // up.
        answer = null;
        SDKTool.Rate("thanks", ok => answer = ok);
        Harness.Run(0.1f);
        Assert.Null(answer);
        Assert.False(TimeScale.HangUp);
    }

    [Fact]
    public void SdkToolTranslatesForEveryLanguageButChinese()
    {
        Harness.Boot();
        // The default boot language translates. ChineseTraditional does not, and the loading text
        // keeps its source string.
        Assert.True(SDKTool.Instance.IsTranslate());
        Harness.Boot(language: "ChineseTraditional");
        Assert.False(SDKTool.Instance.IsTranslate());
        Assert.Equal("载入中···", Harness.TextOf("Canvas/UI_GameInit/LoadText"));
    }

    [Fact]
    public void SharingWritesAPngAndTheResultCallsOneCallback()
    {
        Harness.Boot();
        int ok = 0, fail = 0;
        // Byte 19 of a PNG is the low byte of the big-endian image width in the IHDR header, so
        // these checks compare screenshot widths.
        string file = Path.Combine(Application.temporaryCachePath, "lastss.png");
        GALRALOR_Share.Instance.StartShotScreen(() => ok++, () => fail++, () => { });
        Harness.Run(0.2f);
        Assert.Equal(0x1C, File.ReadAllBytes(file)[19]);
        // For two replies to one share, the test expects one success call and one failure call in
        // total.
        GALRALOR_Share.Instance.ShareCallBack("Success");
        GALRALOR_Share.Instance.ShareCallBack("Success");
        Assert.Equal(1, ok);
        Assert.Equal(1, fail);

        File.Delete(file);
        // Key R writes the screenshot again without a share request.
        Harness.Key(KeyCode.R);
        Harness.Run(0.1f);
        Assert.True(File.Exists(file));

        // Without the third callback the shot has a different width and goes to the platform share
        // with its path. "Cancel" then calls the failure callback.
        GALRALOR_Share.Instance.StartShotScreen(() => ok++, () => fail++);
        Harness.Run(0.2f);
        Assert.Equal(16, File.ReadAllBytes(file)[19]);
        Assert.Contains("Platform: shared " + file, Harness.Output);
        GALRALOR_Share.Instance.ShareCallBack("Cancel");
        Assert.Equal(2, ok);
        Assert.Equal(2, fail);
        Harness.Key(KeyCode.R);
        Harness.Run(0.1f);
        Assert.Equal(0x1C, File.ReadAllBytes(file)[19]);
    }

    [Fact]
    public void DebugCommandsLogHelpAndUnknownCommands()
    {
        // Uses Fresh instead of Boot and builds the command manager directly. "HELP me" logs the
        // command and the help listing, while "fly" is logged as unknown.
        Harness.Fresh();
        AssemblyCSharp.DebugCmdMgr commands = new AssemblyCSharp.DebugCmdMgr();
        commands.EvalInputString("HELP me");
        commands.EvalInputString("fly");
        Assert.Contains("[Command] HELP me", Harness.Output);
        Assert.Contains("[Log] showCollid: 显示碰撞", Harness.Output);
        Assert.Contains("[Asserts] ***Unknown Command***", Harness.Output);
    }
}
