/*
 * Each test boots a fresh game from the saved prefs and remote parameter text it passes, then
 * opens the car showroom. It presses the panel's buttons, swipes and keys, and checks the diamond
 * balance, the PlayerPrefs keys written, which buttons are shown and the car on display. The
 * diamond figures start from the 40 that a fresh save holds in these tests. OpenGarage must run
 * first, because the panel's objects only exist once the lobby has handed over to it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Through Harness.Boot the prefs text becomes the saved PlayerPrefs file and the parameters
    /// become the remote parameter file. The clicks then close the sign-in panel and press the
    /// lobby's car button, and 0.2 s of frames at 1/30 s lets the showroom open.
    /// </summary>
    private static void OpenGarage(string prefs = null, string parameters = null)
    {
        Harness.Boot(prefs, null, parameters);
        Harness.Click("Canvas/UI_Sign/Exit");
        Harness.Click("Canvas/UI_GameStart/Choice");
        Harness.Run(0.2f);
    }

    /// <summary>
    /// This reads activeSelf, the object's own flag, so a button counts as shown even while a
    /// parent is hidden; Harness.Find returns null for a wrong path, which makes the call throw
    /// instead of answering false.
    /// </summary>
    private static bool Shown(string path)
    {
        return Harness.Find<Transform>("Canvas/UI_ChoiceCar/" + path).gameObject.activeSelf;
    }

    /// <summary>A quick swipe to the left, as a finger on the showroom would.</summary>
    private static void SwipeLeft()
    {
        // The pointer goes down at x 800, moves 540 pixels left to x 260 within one frame, and is
        // released; the two seconds that follow let the showroom finish moving to the next car
        // before the test asserts.
        Input.mousePosition = new Vector3(800, 900, 0);
        Input.Press(KeyCode.Mouse0);
        Engine.Frame(Harness.FrameTime);
        Input.mousePosition = new Vector3(260, 900, 0);
        Engine.Frame(Harness.FrameTime);
        Input.Release(KeyCode.Mouse0);
        Harness.Run(2);
    }

    [Fact]
    public void TheCarButtonOpensTheShowroomAndCloseReturnsWithNothingSaved()
    {
        // Each prefs line has the form "type Key=value", so this save selects car 3 and marks it
        // unlocked.
        OpenGarage("int CurrentCarId=3\nint Unlock3=1\n");
        Assert.True(UIManager.Instance.IsOpend("UI_ChoiceCar"));
        Assert.True(CameraMove.Instance.transform.parent.gameObject.activeSelf);
        Assert.Equal(3, CameraMove.Instance.CurrentCar.id);
        // Camera child 1 is hidden while the showroom is open and returns when it closes, along
        // with the showroom root under CameraMove.
        Assert.False(Camera.main.transform.GetChild(1).gameObject.activeSelf);
        Harness.Click("Canvas/UI_ChoiceCar/Close");
        Harness.Run(0.1f);
        Assert.True(UIManager.Instance.IsOpend("UI_GameStart"));
        Assert.False(CameraMove.Instance.transform.parent.gameObject.activeSelf);
        Assert.True(Camera.main.transform.GetChild(1).gameObject.activeSelf);
        // Closing without Confirm must leave car 3 with no saved skin key.
        Assert.False(PlayerPrefs.HasKey("3CarSkin"));

        // Escape inside the showroom goes back to the lobby and does not quit, unlike Escape in
        // the lobby itself (see LobbyTests).
        Harness.Click("Canvas/UI_GameStart/Choice");
        Harness.Run(0.1f);
        Harness.Key(KeyCode.Escape);
        Assert.True(UIManager.Instance.IsOpend("UI_GameStart"));
        Assert.False(Engine.quitRequested);
    }

    [Fact]
    public void ASwipeBringsTheNextCarWithItsUnlockButton()
    {
        // Car_PayCountRate=2 only changes prices: car 1 costs 300 diamonds in
        // DiamondsBuyACarOnlyWhenThereAreEnough, so its label reads 600 here.
        OpenGarage(parameters: "Car_PayCountRate=2\n");
        // The starting car is owned, so Confirm is offered at once; after the swipe, car 1 shows
        // its diamond price in place of Confirm.
        Assert.True(Shown("Confirm"));
        SwipeLeft();
        Assert.Equal(1, CameraMove.Instance.CurrentCar.id);
        Assert.True(Shown("GoldUnlock"));
        Assert.False(Shown("Confirm"));
        Assert.Equal("600", Harness.TextOf("Canvas/UI_ChoiceCar/GoldUnlock/Text"));
        SwipeLeft();
        // The second swipe reaches car 2, which has a money price in place of a diamond one.
        Assert.Equal("￥ 6", Harness.TextOf("Canvas/UI_ChoiceCar/PayRMB/Text"));
    }

    [Fact]
    public void DiamondsBuyACarOnlyWhenThereAreEnough()
    {
        // With 40 diamonds against a price of 300, the purchase is refused with a toast, and
        // neither the balance nor the ownership changes.
        OpenGarage("int CurrentCarId=1\n");
        Harness.Click("Canvas/UI_ChoiceCar/GoldUnlock");
        Harness.Run(0.1f);
        Assert.Contains("Toast: 金币不足300！", Harness.Output);
        Assert.Equal(40, GameSave.Instance.DiamondCount);
        Assert.False(PropertyManager.Instance.IsGetThisCar(1));

        // 350 - 300 leaves 50. The unlock is saved as Unlock1=1, and Confirm takes the place of
        // the buy button at once.
        GameSave.Instance.DiamondCount = 350;
        Harness.Click("Canvas/UI_ChoiceCar/GoldUnlock");
        Assert.Equal(50, GameSave.Instance.DiamondCount);
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock1"));
        Assert.True(Shown("Confirm"));
        // Once car 1 is owned, its body colour list is filled with four entries.
        Assert.Equal(4, Harness.Find<ScrollRect>("Canvas/UI_ChoiceCar/BodyColors").content.childCount);
    }

    [Fact]
    public void BillingAnswersUnpaidAndTheCarStaysLocked()
    {
        // In this environment billing reports the payment as failed, so the toast appears and the
        // money button stays.
        OpenGarage("int CurrentCarId=2\n");
        Harness.Click("Canvas/UI_ChoiceCar/PayRMB");
        Harness.Run(0.1f);
        Assert.Contains("Toast: 购买失败", Harness.Output);
        Assert.False(PropertyManager.Instance.IsGetThisCar(2));
        Assert.True(Shown("PayRMB"));
    }

    [Fact]
    public void RatingUnlocksTheCarOnceAndIsNotAskedAgain()
    {
        OpenGarage("int CurrentCarId=3\n");
        // The click sets TimeScale.HangUp at once, which freezes game time. The rating answer
        // comes within 0.1 s, clears it again, unlocks car 3 and stores SDK_Evaluated=1.
        Harness.Click("Canvas/UI_ChoiceCar/RateUnlock");
        Assert.True(TimeScale.HangUp);
        Harness.Run(0.1f);
        Assert.False(TimeScale.HangUp);
        Assert.True(PropertyManager.Instance.IsGetThisCar(3));
        Assert.True(SDKTool.Evaluated);
        Assert.Equal(1, PlayerPrefs.GetInt("SDK_Evaluated"));

        string before = Harness.Output;
        // Once SDK_Evaluated is saved, a later Rate call must neither run its callback nor print
        // anything. Assert.Fail inside the callback would throw if it did run.
        SDKTool.Rate("again", result => Assert.Fail("a second rating was asked"));
        Harness.Run(0.1f);
        Assert.Equal(before, Harness.Output);
    }

    [Fact]
    public void ColourListsSwitchAndALockedColourIsBoughtWithDiamonds()
    {
        // 500 diamonds are enough for a paid colour. Entry 1, which the test buys later, shows its
        // fourth child; entry 0 does not.
        OpenGarage("int DiamondCount=500\n");
        ScrollRect body = Harness.Find<ScrollRect>("Canvas/UI_ChoiceCar/BodyColors");
        ScrollRect roof = Harness.Find<ScrollRect>("Canvas/UI_ChoiceCar/RoofColors");
        Assert.True(body.content.GetChild(1).GetChild(3).gameObject.activeSelf);
        Assert.False(body.content.GetChild(0).GetChild(3).gameObject.activeSelf);

        // The content is dragged one step of 530 to the left, and `from` is the position the drag
        // leaves it at. Two frames after the drag ends, it must have covered between 20% and 50%
        // of the way to where it settles, so the snap is gradual rather than a jump.
        float from = body.content.localPosition.x - 530;
        body.content.localPosition += new Vector3(-530, 0, 0);
        body.GetComponent<CenterOnChild>().OnEndDrag(null);
        Engine.Frame(Harness.FrameTime);
        Engine.Frame(Harness.FrameTime);
        float snapping = body.content.localPosition.x;
        Harness.Run(0.1f);
        Assert.InRange((snapping - from) / (body.content.localPosition.x - from), 0.2f, 0.5f);
        // Centring entry 1 at once paints colour 1 of car 0 on the preview car's first material
        // and shows that colour's price of 100.
        Color second = SkinManager.Instance.GetBodyColorId(0, 1);
        Assert.Equal(second, CameraMove.Instance.CurrentCar.mesh.materials[0].color);
        Assert.Equal("100", Harness.TextOf("Canvas/UI_ChoiceCar/GoldUnlock/Text"));
        // Buying marks body colour 1 of car 0 as owned and makes it the car's saved body colour.
        Harness.Click("Canvas/UI_ChoiceCar/GoldUnlock");
        Assert.Equal(440, GameSave.Instance.DiamondCount);
        Assert.True(PropertyManager.Instance.IsGetBodyColor(0, 1));
        Assert.Equal(1, GameSave.Instance.GetBodyColor(0));

        // The second colour toggle swaps the lists: body hidden, roof shown, and the roof list
        // holds three entries.
        Harness.Click("Canvas/UI_ChoiceCar/ColorBtns/Toggle (2)");
        Assert.False(body.gameObject.activeSelf);
        Assert.True(roof.gameObject.activeSelf);
        Assert.Equal(3, roof.content.childCount);
        Assert.True(roof.content.GetChild(2).GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void ConfirmSavesTheCarAndItsColoursForTheLobbyCar()
    {
        // The save already owns car 4 and its body colour 2 (key Unlock4:body:2). Its skin JSON
        // must come back from Confirm unchanged, and the lobby car must be rebuilt as car 4
        // painted with that colour.
        OpenGarage("int CurrentCarId=4\nint Unlock4=1\nint Unlock4:body:2=1\nstring 4CarSkin={\"BodyColorIndex\":2,\"RoofColorIndex\":0}\n");
        Harness.Click("Canvas/UI_ChoiceCar/Confirm");
        Harness.Run(0.1f);
        Assert.True(UIManager.Instance.IsOpend("UI_GameStart"));
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentCarId"));
        Assert.Equal("{\"BodyColorIndex\":2,\"RoofColorIndex\":0}", PlayerPrefs.GetString("4CarSkin"));
        ACarPlayer car = PlayerInfo.Instance.CurretPlayer;
        Assert.Equal(4, car.CarModel.id);
        Assert.Equal(SkinManager.Instance.GetBodyColorId(4, 2), car.CarModel.mesh.materials[0].color);
    }

    [Fact]
    public void KeyLGivesNoVideoRewardOutsideTheEditor()
    {
        OpenGarage();
        // Key L gives no reward outside the editor, so the balance stays at 40.
        Harness.Key(KeyCode.L);
        Assert.Equal(40, GameSave.Instance.DiamondCount);
    }

    [Fact]
    public void AShareUnlocksTheCar()
    {
        // Sharing unlocks car 4 within 0.2 s, and Confirm replaces the unlock buttons.
        OpenGarage("int CurrentCarId=4\n");
        Harness.Click("Canvas/UI_ChoiceCar/ShareUnlock");
        Harness.Run(0.2f);
        Assert.True(PropertyManager.Instance.IsGetThisCar(4));
        Assert.True(Shown("Confirm"));
    }

    [Fact]
    public void TheThirdVideoUnlocksTheCar()
    {
        // Video=1 turns on videos. Car 5 needs three of them, and the label counts them down as "3
        // LEFT" (two spaces), then 2 and 1.
        OpenGarage("int CurrentCarId=5\n", "Video=1\n");
        Assert.Equal("3  LEFT", Harness.TextOf("Canvas/UI_ChoiceCar/VideoUnlock/Text"));
        for (int left = 2; left > 0; left--)
        {
            Harness.Click("Canvas/UI_ChoiceCar/VideoUnlock");
            Harness.Run(0.1f);
            Assert.Equal(left + "  LEFT", Harness.TextOf("Canvas/UI_ChoiceCar/VideoUnlock/Text"));
        }
        // After two videos the car is still locked; the third unlocks it.
        Assert.False(PropertyManager.Instance.IsGetThisCar(5));
        Harness.Click("Canvas/UI_ChoiceCar/VideoUnlock");
        Harness.Run(0.1f);
        Assert.True(PropertyManager.Instance.IsGetThisCar(5));
    }

    [Fact]
    public void TheVideoButtonGivesDiamondsAndThenCountsDown()
    {
        // One video adds 20 (40 to 60), and after 1.2 s the cooldown label has already dropped
        // below two hours.
        OpenGarage(parameters: "Video=1\n");
        Harness.Click("Canvas/UI_ChoiceCar/Video");
        Harness.Run(1.2f);
        Assert.Equal(60, GameSave.Instance.DiamondCount);
        Assert.StartsWith("1:59:", Harness.TextOf("Canvas/UI_ChoiceCar/Video/CD"));
    }

    [Fact]
    public void WithoutTheVideoParameterAVideoGivesNothing()
    {
        // Without the Video parameter the reward callback reports false, and no diamonds are
        // added.
        OpenGarage();
        Harness.Click("Canvas/UI_ChoiceCar/Video");
        Harness.Run(0.1f);
        Assert.Equal(40, GameSave.Instance.DiamondCount);
        Assert.Contains("VideoReWardCallBackFalse", Harness.Output);
    }
}
