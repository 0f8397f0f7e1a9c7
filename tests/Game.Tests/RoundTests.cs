using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a round from the lobby and drives it frame by frame with pointer input, spawned
/// items and enemies, direct collisions and HP changes. It then checks score, spawning, steering,
/// pickups and missions, damage and stun, combos, the boost button, snake bodies, death with its
/// revive offer, the end screen's rewards and rating, and pause-driven ads. Output from one round
/// carries over to the next, because ReStart does not call Harness.Fresh.
/// </summary>
public class RoundTests
{
    private static ACarPlayer Player
    {
        get { return PlayerInfo.Instance.CurretPlayer; }
    }

    /// <summary>
    /// This boots, closes the sign-in panel, presses Start and gives the round 0.1 s to open.
    /// </summary>
    private static void StartRound(string prefs = null, string parameters = null)
    {
        Harness.Boot(prefs, null, parameters);
        Harness.Click("Canvas/UI_Sign/Exit");
        Harness.Click("Canvas/UI_GameStart/Start");
        Harness.Run(0.1f);
    }

    /// <summary>The rule's own spawn, as the score reaching a value brings it, placed ahead of the player and facing it.</summary>
    private static ACarEnemy EnemyAhead(float distance)
    {
        // Setting the score to 3 triggers the spawn for enemy rule 0; its first car is then moved
        // `distance` ahead of the player and turned to face it.
        GameSave.Instance.CurrentScore = 3;
        ACarEnemy enemy = EnemyManager.Instance.InUseCars(0)[0];
        enemy.transform.position = Player.transform.position + Player.transform.forward * distance;
        enemy.transform.rotation = Quaternion.LookRotation(-Player.transform.forward);
        return enemy;
    }

    [Fact]
    public void ANormalRoundScoresDrivesSpawnsTilesItemsAndChasingEnemies()
    {
        // With Item_total_Weight=1, items spawn during 3.5 s of driving. By then the score reads
        // 3, the player has moved over 50 on z, and a floor tile already exists 50 ahead.
        StartRound(parameters: "Item_total_Weight=1\n");
        Assert.True(UIManager.Instance.IsOpend("UI_Rounding"));
        float startZ = Player.transform.position.z;
        Harness.Run(3.5f);
        Assert.Equal("3", Harness.TextOf("Canvas/UI_Rounding/Score"));
        Assert.True(Player.transform.position.z > startZ + 50);
        Assert.True(Floor.Instance.GetFloorForPos(Player.transform.position + new Vector3(0, 0, 50)) != null);
        Assert.True(ItemManager.Instance.GetActiveCount(0) + ItemManager.Instance.GetActiveCount(1) > 0);
        // The first rule-0 enemy chases the player with positive throttle, and with no target its
        // throttle drops to 0.
        ACarEnemy enemy = EnemyManager.Instance.InUseCars(0)[0];
        Assert.Equal(Player.transform, enemy.GetComponent<AIController>().target);
        Assert.True(enemy.GetComponent<AIController>().GetMoveThrottle() > 0);
        enemy.GetComponent<AIController>().target = null;
        Assert.Equal(0, enemy.GetComponent<AIController>().GetMoveThrottle());
    }

    [Fact]
    public void LaterEnemiesSpawnOnBothSidesOfThePlayersHeading()
    {
        // The rule "0,0,1,8" adds a car at each score from 1 to 8. The sign of the newest car's x
        // in the player's local space tells its side, and from the second car on both sides must
        // occur.
        StartRound(parameters: "ENEMY_CONFIG_0=0,0,1,8\n");
        bool left = false, right = false;
        for (int score = 1; score <= 8; score++)
        {
            GameSave.Instance.CurrentScore = score;
            List<ACarEnemy> cars = EnemyManager.Instance.InUseCars(0);
            float side = Player.transform.InverseTransformPoint(cars[cars.Count - 1].transform.position).x;
            left |= cars.Count > 1 && side < 0;
            right |= cars.Count > 1 && side > 0;
        }
        Assert.True(left && right);
    }

    [Fact]
    public void TheJoystickTurnsTheCarTowardTheHeldDirection()
    {
        StartRound();
        // The pointer goes down at x 540, moves 260 right and is held for 1 s, so the car turns
        // right to a yaw between 10 and 180.
        Input.mousePosition = new Vector3(540, 900, 0);
        Input.Press(KeyCode.Mouse0);
        Harness.Run(0.1f);
        Input.mousePosition = new Vector3(800, 900, 0);
        Harness.Run(1);
        Input.Release(KeyCode.Mouse0);
        float yaw = Player.transform.eulerAngles.y;
        Assert.InRange(yaw, 10, 180);
    }

    [Fact]
    public void ScreenClickTurnsByTheHalfOfTheScreenHeld()
    {
        // GameModel=1 selects the ScreenClick controller. Holding at x 100, on the left side,
        // turns the car left, so the yaw wraps to between 180 and 350.
        StartRound("int GameModel=1\n");
        Assert.IsType<ScreenClick>(Player.CarMovement.controller);
        Input.mousePosition = new Vector3(100, 900, 0);
        Input.Press(KeyCode.Mouse0);
        Harness.Run(1);
        Input.Release(KeyCode.Mouse0);
        Assert.InRange(Player.transform.eulerAngles.y, 180, 350);
    }

    [Fact]
    public void PickupsAddADiamondHealAndDriftToThePlayer()
    {
        // Mission 3 asks for five diamonds. A diamond placed 20 ahead and 12 to the side still
        // reaches the player within 2 s, which gives 41 diamonds, progress 1/5 = 0.2 and one
        // effect.
        StartRound("int TaskIndex=3\n");
        int effects = 0;
        EffectManager.Instance.OnCreatAEffect += () => effects++;
        Vector3 ahead = Player.transform.position + Player.transform.forward * 20;
        ItemManager.Instance.Creat(0, ahead + Player.transform.right * 12, Vector3.zero);
        Harness.Run(2);
        Assert.Equal(41, GameSave.Instance.DiamondCount);
        Assert.Equal("41", Harness.TextOf("Canvas/UI_Gold/Gold"));
        Assert.Equal(0.2f, GameSave.Instance.TaskBest, 3);
        Assert.Equal(1, effects);

        // A heal item placed 10 ahead at 50 HP raises HP by exactly HEAL_POINT.
        Player.HP = 50;
        Harness.Run(0.6f);
        ItemManager.Instance.Creat(1, Player.transform.position + Player.transform.forward * 10, Vector3.zero);
        Harness.Run(0.5f);
        Assert.Equal(50 + GameDefine.HEAL_POINT, Player.HP);

        // After SetTween the item's first child bobs: at 1.1 s it is between 0.7 and 0.9 high, and
        // a second later it is back at 0.
        AItem drop = ItemManager.Instance.Creat(0, Player.transform.position + Player.transform.right * 40, Vector3.zero);
        drop.SetTween();
        Harness.Run(1.1f);
        Assert.InRange(drop.transform.GetChild(0).localPosition.y, 0.7f, 0.9f);
        Harness.Run(1);
        Assert.Equal(0, drop.transform.GetChild(0).localPosition.y);
    }

    [Fact]
    public void OnlyACarsPickupStopsTheMissionWithoutPickups()
    {
        // Mission 100 counts play time without pickups. An item triggered by the probe collider
        // does not stop it, since TaskBest keeps rising; a real pickup, driven into 10 ahead,
        // freezes it.
        StartRound("int TaskIndex=100\n");
        AItem item = ItemManager.Instance.Creat(0, Player.transform.position + Player.transform.right * 40, Vector3.zero);
        item.gameObject.SendMessage("OnTriggerEnter", Player.GetComponentInChildren<ProbeTrigger>().GetComponent<Collider>());
        float best = GameSave.Instance.TaskBest;
        Harness.Run(1);
        Assert.True(GameSave.Instance.TaskBest > best);
        ItemManager.Instance.Creat(0, Player.transform.position + Player.transform.forward * 10, Vector3.zero);
        Harness.Run(1);
        best = GameSave.Instance.TaskBest;
        Harness.Run(1);
        Assert.Equal(best, GameSave.Instance.TaskBest);
    }

    [Fact]
    public void AHitCostsHealthByTheFormulaAndStuns()
    {
        StartRound();
        ACarEnemy enemy = EnemyAhead(10);
        enemy.CarMovement.Rigidbody.mass = 3;
        // The hit is built by hand with impulse 30 and a 3-mass enemy, then delivered straight to
        // the player's collision handler.
        Collision hit = new Collision { rigidbody = enemy.CarMovement.Rigidbody, collider = enemy.GetComponent<Collider>(), impulse = new Vector3(0, 0, 30), contacts = new ContactPoint[1] };
        Player.OnCollisionEnter(hit);
        // 50 damage x (1 - 0.1 defence) x 30/15 impulse x 3/4 mass share
        Assert.Equal(100 - 68, Player.HP);
        Assert.True(Player.IsStun);
        Assert.False(Player.CarMovement.enabled);
        // A second hit during the stun costs nothing. After 0.6 s the stun ends, and the HP bar,
        // at 32 of 100, fills between 0.3 and 0.4.
        Player.OnCollisionEnter(hit);
        Assert.Equal(32, Player.HP);
        Harness.Run(0.6f);
        Assert.False(Player.IsStun);
        Assert.InRange(Harness.Find<Image>("Canvas/UI_Rounding/Hp/HP_img").fillAmount, 0.3f, 0.4f);
    }

    [Fact]
    public void ACrashWrecksAnEnemyWhichExplodesDropsDiamondsAndScores()
    {
        StartRound();
        ACarEnemy enemy = EnemyAhead(20);
        int score = GameSave.Instance.CurrentScore;
        // An enemy with 1 HP, 20 ahead, is wrecked by the crash. The player loses some HP and an
        // explosion of effect type 2 is active. Diamonds dropped or already collected reach at
        // least EnemyDeathReward, and the score rises by 10, or 11 if a time point also falls
        // within the 1.5 s.
        enemy.HP = 1;
        Harness.Run(1.5f);
        Assert.True(Player.HP < 100);
        Assert.NotEmpty(EffectManager.Instance.InUseEffect(2));
        Assert.True(ItemManager.Instance.GetActiveCount(0) + GameSave.Instance.DiamondCount - 40 >= GameDefine.EnemyDeathReward);
        Assert.InRange(GameSave.Instance.CurrentScore, score + 10, score + 11);
    }

    [Fact]
    public void AFullProbeMakesThePlayerInvulnerableAndKillsCountAsACombo()
    {
        // ComboForwardSecond=0.2: within 0.3 s of the enemy appearing 20 ahead, the player becomes
        // invulnerable, combo timing is on and its mass is 10000. The kill then costs no HP and
        // counts as combo x1.
        StartRound(parameters: "ComboForwardSecond=0.2\n");
        EnemyAhead(20);
        int score = GameSave.Instance.CurrentScore;
        Harness.Run(0.3f);
        Assert.True(Player.UnDamaged);
        Assert.True(PlayerInfo.Instance.IsTimes);
        Assert.Equal(10000, Player.CarMovement.Rigidbody.mass);
        Harness.Run(1.2f);
        Assert.Equal(100, Player.HP);
        Assert.InRange(GameSave.Instance.CurrentScore, score + 10, score + 11);
        Assert.Equal(1, PlayerInfo.Instance.ScoreTimes);
        Assert.Equal("x1", Harness.TextOf("Canvas/UI_Rounding/Combo/Count"));
    }

    [Fact]
    public void SpeedUpBoostsForASecondAndTheButtonRefillsOverTheCooldown()
    {
        StartRound();
        // The boost adds 30 to the top forward speed for about a second and empties the button,
        // which refuses a second click. The fill is about half at 2.5 s and full by 5.1 s, when
        // the button is enabled again.
        float top = Player.CarMovement.maxVelocity.zUp;
        Harness.Click("Canvas/UI_Rounding/exButton");
        Assert.Equal(top + 30, Player.CarMovement.maxVelocity.zUp);
        Image fill = Harness.Find<Image>("Canvas/UI_Rounding/exButton");
        Assert.Equal(0, fill.fillAmount, 2);
        Assert.False(Harness.Find<Button>("Canvas/UI_Rounding/exButton").Click());
        Harness.Run(1.2f);
        Assert.Equal(top, Player.CarMovement.maxVelocity.zUp);
        Harness.Run(1.3f);
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
        Harness.Run(2.6f);
        Assert.Equal(1, fill.fillAmount);
        Assert.True(Harness.Find<Button>("Canvas/UI_Rounding/exButton").enabled);
    }

    [Fact]
    public void ASnakeRoundGrowsOnCarriagesAndDiesOnAnotherBody()
    {
        // A snake round starts with five bodies and 1 HP, and a carriage item (type 2) placed 10
        // ahead adds a sixth.
        StartRound("int PlayGameModel=1\n");
        Assert.Equal(5, Player.GetBodyCount());
        Assert.Equal(1, Player.HP);
        ItemManager.Instance.Creat(2, Player.transform.position + Player.transform.forward * 10, Vector3.zero);
        Harness.Run(0.5f);
        Assert.Equal(6, Player.GetBodyCount());
        Harness.Run(1);
        AIController ai = null;
        // Every enemy snake has 5 to 7 bodies; the last AI found turns 0 once its target is
        // cleared.
        foreach (int id in EnemyManager.Instance.SnakeManagers.Keys)
        {
            foreach (ACarEnemy enemy in EnemyManager.Instance.InUseCars(id))
            {
                Assert.InRange(enemy.GetBodyCount(), 5, 7);
                ai = enemy.GetComponent<AIController>();
            }
        }
        ai.target = null;
        Assert.Equal(0, ai.GetRotateY());
        // The first active body under "Bodys" that is not the player's belongs to another snake.
        // Driving onto it kills the player: the object is disabled, the bodies are cleared and at
        // least five more carriages lie on the ground.
        Transform bodys = GameObject.Find("Bodys").transform;
        Body theirs = null;
        for (int i = 0; i < bodys.childCount && theirs == null; i++)
        {
            Body body = bodys.GetChild(i).GetComponent<Body>();
            if (body.gameObject.activeSelf && !Player.ContainBody(body))
            {
                theirs = body;
            }
        }
        int carriages = ItemManager.Instance.GetActiveCount(2);
        Player.transform.position = theirs.transform.position;
        Harness.Run(0.1f);
        Assert.False(Player.gameObject.activeSelf);
        Assert.Equal(0, Player.GetBodyCount());
        Assert.True(ItemManager.Instance.GetActiveCount(2) >= carriages + 5);
    }

    private static void Die()
    {
        // HP 0 starts death, and 0.6 s gives the death handling time to open the next panel.
        Player.HP = 0;
        Harness.Run(0.6f);
    }

    [Fact]
    public void WithoutInterstitialsDeathOpensTheEndScreen()
    {
        // Without the Interstitial parameter no revive is offered, and death goes straight to the
        // end screen.
        StartRound();
        Die();
        Assert.True(UIManager.Instance.IsOpend("UI_GameEnd"));
        Assert.False(UIManager.Instance.IsOpend("UI_Reborn"));
    }

    [Fact]
    public void RevivingPlacesThePlayerAwayFromTheOriginOnceAndTheRoundGoesOn()
    {
        StartRound(parameters: "Interstitial=1\n");
        Die();
        Assert.True(UIManager.Instance.IsOpend("UI_Reborn"));
        // Reviving shows an interstitial and puts the player back 180 from the origin on the
        // ground plane, rounded to whole units. The round resumes, and a second death skips the
        // offer.
        Harness.Click("Canvas/UI_Reborn/RebornYes");
        Harness.Run(0.1f);
        Assert.Contains("Platform: interstitial ad shown", Harness.Output);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(180, new Vector3(Player.transform.position.x, 0, Player.transform.position.z).magnitude, 0);
        Harness.Run(0.6f);
        Assert.True(UIManager.Instance.IsOpend("UI_Rounding"));
        Assert.False(UIManager.Instance.IsOpend("UI_Reborn"));
        Die();
        Assert.True(UIManager.Instance.IsOpend("UI_GameEnd"));
    }

    [Fact]
    public void DecliningOrLettingTheCountdownEndOpensTheEndScreen()
    {
        StartRound(parameters: "Interstitial=1\n");
        Die();
        // Declining opens the end screen. On the second run the offer is still open after 5 s and
        // gone by 6.5 s, when the countdown ends.
        Harness.Click("Canvas/UI_Reborn/RebornNo");
        Harness.Run(0.1f);
        Assert.True(UIManager.Instance.IsOpend("UI_GameEnd"));

        StartRound(parameters: "Interstitial=1\n");
        Die();
        Harness.Run(5);
        Assert.True(UIManager.Instance.IsOpend("UI_Reborn"));
        Harness.Run(1.5f);
        Assert.True(UIManager.Instance.IsOpend("UI_GameEnd"));
    }

    [Fact]
    public void TheEndScreenShowsTheScoresCountsTheGameAndRestartClearsTheRound()
    {
        string fortyMinutesAgo = DateTime.Now.AddMinutes(-40).ToString();
        // The save records a first start forty minutes ago and a normal best of 7. The round
        // scores 3, so the best shown stays 7, this is counted as game 2, and the automatic rating
        // dialog appears and stores IsRated.
        StartRound("string FirstStartTime=" + fortyMinutesAgo + "\nint NormalBestScore=7\n");
        Harness.Run(3.2f);
        Die();
        Assert.Equal("3", Harness.TextOf("Canvas/UI_GameEnd/CurrentScore"));
        Assert.Equal("7", Harness.TextOf("Canvas/UI_GameEnd/BestScore"));
        Assert.Equal(2, GameSave.Instance.GameCount);
        Assert.Contains("Rating dialog", Harness.Output);
        Harness.Run(0.1f);
        Assert.Equal("True", PlayerPrefs.GetString("IsRated"));
        Assert.NotEmpty(EnemyManager.Instance.InUseCars(0));

        // ReStart returns to the lobby and clears the enemies, explosions and items. The Creat
        // overload with a parent then returns null.
        Harness.Click("Canvas/UI_GameEnd/ReStart");
        Harness.Run(0.1f);
        Assert.True(UIManager.Instance.IsOpend("UI_GameStart"));
        Assert.Empty(EnemyManager.Instance.InUseCars(0));
        Assert.Empty(EffectManager.Instance.InUseEffect(2));
        Assert.Equal(0, ItemManager.Instance.GetActiveCount(0) + ItemManager.Instance.GetActiveCount(1));
        Assert.Null(ItemManager.Instance.Creat(0, Player.transform, Player.transform.position, Vector3.zero));
    }

    [Fact]
    public void ABetterScoreIsSavedAsTheModesBestAndTheCarButtonOpensTheGarage()
    {
        // In snake mode a score of 2 becomes SnakeBestScore, and the normal best is not written.
        StartRound("int PlayGameModel=1\n");
        Harness.Run(2.2f);
        Die();
        Assert.Equal("2", Harness.TextOf("Canvas/UI_GameEnd/BestScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("SnakeBestScore"));
        Assert.False(PlayerPrefs.HasKey("NormalBestScore"));
        Harness.Click("Canvas/UI_GameEnd/Choice");
        Harness.Run(0.1f);
        Assert.True(UIManager.Instance.IsOpend("UI_ChoiceCar"));
    }

    [Fact]
    public void EndScreenShareAndVideoEachAddTheirDiamondsOnce()
    {
        // Share saves a screenshot whose PNG width, big-endian in bytes 16 to 19 of the IHDR
        // header, is 540. It adds 10 (40 to 50) only once, while the video adds 20 on each end
        // screen: 70, then 90 after the next round.
        StartRound(parameters: "Video=1\n");
        Die();
        Harness.Run(0.1f);
        Harness.Click("Canvas/UI_GameEnd/Share");
        Harness.Run(0.2f);
        byte[] png = File.ReadAllBytes(Path.Combine(Application.temporaryCachePath, "lastss.png"));
        Assert.Equal(540, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        Assert.Equal(50, GameSave.Instance.DiamondCount);
        Assert.False(Harness.Find<Button>("Canvas/UI_GameEnd/Share").Click());
        Harness.Click("Canvas/UI_GameEnd/Video");
        Harness.Run(0.1f);
        Assert.Equal(70, GameSave.Instance.DiamondCount);

        Harness.Click("Canvas/UI_GameEnd/ReStart");
        Harness.Run(0.1f);
        Harness.Click("Canvas/UI_GameStart/Start");
        Harness.Run(0.1f);
        Die();
        Harness.Click("Canvas/UI_GameEnd/Video");
        Harness.Run(0.1f);
        Assert.Equal(2, Harness.Output.Split("Platform: video ad shown").Length - 1);
        Assert.Equal(90, GameSave.Instance.DiamondCount);
    }

    [Fact]
    public void APlayersRatePressShowsTheDialogThatTheAutomaticPromptWasRefused()
    {
        // With no prior first start recorded, the automatic prompt is refused and only its message
        // is printed. Pressing Rate on the end screen shows the dialog, and Rate in the settings
        // shows it a second time.
        StartRound();
        Die();
        Assert.Contains("评价不能展示", Harness.Output);
        Assert.DoesNotContain("Rating dialog", Harness.Output);
        Harness.Click("Canvas/UI_GameEnd/Rate");
        Harness.Run(0.1f);
        Assert.Equal("True", PlayerPrefs.GetString("IsRated"));

        Harness.Click("Canvas/UI_GameEnd/ReStart");
        Harness.Run(0.1f);
        Harness.Click("Canvas/UI_GameStart/Setting");
        Harness.Run(0.1f);
        Harness.Click("Canvas/UI_Setting/Rate");
        Assert.Equal(2, Harness.Output.Split("Rating dialog: RATE").Length - 1);
    }

    private static void SetAndroidSdkTime(string field, DateTime value)
    {
        // The field is a private DateTime on the AndroidSDK instance, set by reflection so the
        // test can fake elapsed time.
        typeof(AndroidSDK).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(AndroidSDK.Instance, value);
    }

    [Fact]
    public void PauseAddsTheSessionMinutesAndResumingLaterShowsAnAd()
    {
        StartRound(parameters: "Interstitial=1\n");
        // Resuming stamps a start time, which is moved 3 minutes back so that pausing adds 3 to
        // RunTime. The pause stamp is overwritten after each pause: 15 s away leads to an
        // interstitial on resume, 40 s away to the splash ad.
        Engine.Broadcast("OnApplicationPause", false);
        SetAndroidSdkTime("start", DateTime.Now.AddMinutes(-3));
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal(3, PlayerPrefs.GetInt("RunTime"));
        SetAndroidSdkTime("dt", DateTime.Now.AddSeconds(-15));
        Engine.Broadcast("OnApplicationPause", false);
        Assert.Contains("Platform: interstitial ad shown", Harness.Output);

        Engine.Broadcast("OnApplicationPause", true);
        SetAndroidSdkTime("dt", DateTime.Now.AddSeconds(-40));
        Engine.Broadcast("OnApplicationPause", false);
        Assert.Contains("Platform: ShowSplash()", Harness.Output);
    }
}
