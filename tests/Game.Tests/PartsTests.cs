/*
 * Each test builds a single game component by hand on bare GameObjects after Harness.Fresh, or
 * takes one from a booted scene, and checks its behaviour in isolation. Covered are localization
 * switching, score and diamond labels with their unsubscription on destroy, the car table lookup,
 * log formatting, the time-scale factors and body following. Fresh runs before the objects are
 * built, so the language and the statics they read are already reset.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// The root stays inactive while the private configs field is set by reflection, so that the
    /// component's activation code sees configs for English (child EU) and ChineseSimplified (child
    /// CN). A child "Other" has no config.
    /// </summary>
    private static GameObject LocalizedObject()
    {
        GameObject root = new GameObject("Title");
        root.SetActive(false);
        Localization localization = root.AddComponent<Localization>();
        List<Localization.Config> configs = new List<Localization.Config>();
        foreach (var (language, name) in new[] { (SystemLanguage.English, "EU"), (SystemLanguage.ChineseSimplified, "CN") })
        {
            configs.Add(new Localization.Config { language = language, activeGameObject = Child(root, name) });
        }
        Child(root, "Other");
        typeof(Localization).GetField("configs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(localization, configs.ToArray());
        root.SetActive(true);
        return root;
    }

    [Fact]
    public void LocalizationShowsTheObjectOfTheSystemLanguageElseTheFallback()
    {
        // With the language set to ChineseSimplified, only CN is active. With Japanese, which has
        // no config, both configured children are hidden and the unconfigured child is shown.
        Harness.Fresh("ChineseSimplified");
        GameObject shown = LocalizedObject();
        Assert.True(shown.transform.Find("CN").gameObject.activeSelf);
        Assert.False(shown.transform.Find("EU").gameObject.activeSelf);
        Assert.False(shown.transform.Find("Other").gameObject.activeSelf);

        Harness.Fresh("Japanese");
        GameObject fallback = LocalizedObject();
        Assert.False(fallback.transform.Find("CN").gameObject.activeSelf);
        Assert.False(fallback.transform.Find("EU").gameObject.activeSelf);
        Assert.True(fallback.transform.Find("Other").gameObject.activeSelf);
    }

    [Fact]
    public void ShootUIShowsAndFollowsDiamondsAndScores()
    {
        Harness.Fresh();
        // The diamond count is set before the panel is built, and one frame lets ShootUI show it.
        // Later changes reach the labels at once, and the current score fills both Score and
        // Result.
        GameSave.Instance.DiamondCount = 12;
        GameObject panel = new GameObject("Shoot");
        foreach (string name in new[] { "Gold", "Result", "Score" })
        {
            Child(Child(panel, name), "Text").AddComponent<Text>();
        }
        panel.AddComponent<ShootUI>();
        Engine.Frame(Harness.FrameTime);
        Assert.Equal("12", panel.transform.Find("Gold/Text").GetComponent<Text>().text);
        GameSave.Instance.CurrentScore = 9;
        GameSave.Instance.DiamondCount = 13;
        Assert.Equal("13", panel.transform.Find("Gold/Text").GetComponent<Text>().text);
        Assert.Equal("9", panel.transform.Find("Score/Text").GetComponent<Text>().text);
        Assert.Equal("9", panel.transform.Find("Result/Text").GetComponent<Text>().text);
        // After the panel is destroyed and a frame runs, all three change events are null, so
        // ShootUI removed its handlers and no others were left.
        Object.Destroy(panel);
        Engine.Frame(Harness.FrameTime);
        Assert.Null(GameSave.Instance.DiamondShow);
        Assert.Null(GameSave.Instance.BestScoreShow);
        Assert.Null(GameSave.Instance.CurrentScoreShow);
    }

    [Fact]
    public void TheGoldPanelLetsGoOfTheDiamondCountWhenDestroyed()
    {
        Harness.Boot();
        UI_Gold gold = Harness.Find<UI_Gold>("Canvas/UI_Gold");
        Object.Destroy(gold.gameObject);
        Engine.Frame(Harness.FrameTime);
        // Boot leaves other DiamondShow handlers in place, so the list is not null, but none of
        // them may still belong to the destroyed gold panel.
        foreach (System.Delegate handler in GameSave.Instance.DiamondShow.GetInvocationList())
        {
            Assert.NotSame(gold, handler.Target);
        }
    }

    [Fact]
    public void CarManagerReadsTheCarTable()
    {
        Harness.Fresh();
        // Car id 0 has no player car and yields null. Id 99 is missing from the table and throws
        // KeyNotFoundException; the car prefab path also appears in the output.
        Assert.Null(CarManager.Instance.GetAPlayerCar(0));
        Assert.Throws<KeyNotFoundException>(() => CarManager.Instance.GetAPlayerCar(99));
        Assert.Contains("Car/Car01", Harness.Output);
    }

    [Fact]
    public void LogInfoFormatsContentAndTrace()
    {
        // A LogInfo built without arguments prints empty brackets for both content and trace.
        Assert.Equal("LogContent[x]\nStackTrack[y]", new LogInfo("x", "y", LogType.Log).LogToString());
        Assert.Equal("LogContent[]\nStackTrack[]", new LogInfo().LogToString());
    }

    [Fact]
    public void TimeScaleFactorsMultiply()
    {
        Harness.Fresh();
        // The time scale is the product of TimeZoom, the pause factor and the hang-up factor. 0.5
        // alone gives 0.5, either flag gives 0, and clearing both gives 0.5 again.
        TimeScale.TimeZoom = 0.5f;
        Assert.Equal(0.5f, Time.timeScale);
        TimeScale.Pasue = true;
        Assert.Equal(0, Time.timeScale);
        Assert.True(TimeScale.Pasue);
        TimeScale.Pasue = false;
        TimeScale.HangUp = true;
        Assert.Equal(0, Time.timeScale);
        TimeScale.HangUp = false;
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void BodyControllerFollowsItsTargetFasterFromFarther()
    {
        Harness.Fresh();
        // The target sits 10 ahead on z with distance 2. After two frames the body must stand at z
        // 7.5 and face along +z.
        GameObject target = new GameObject("Head");
        target.transform.position = new Vector3(0, 0, 10);
        BodyController body = new GameObject("Body").AddComponent<BodyController>();
        body.SetTarget(target.transform, 2);
        Engine.Frame(Harness.FrameTime);
        Engine.Frame(Harness.FrameTime);
        Assert.Equal(new Vector3(0, 0, 5 + 2.5f), body.transform.position);
        Assert.Equal(Vector3.forward, body.transform.forward);
    }
}
