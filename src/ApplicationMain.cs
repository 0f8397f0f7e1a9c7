/*
 * Boots the application: when IsStart is set it creates the application state machine and ticks it
 * every frame, and it registers callbacks with the Game Center and SDK singletons. When the SDK
 * callback fires, it copies remote parameters into the static GameDefine settings. Each parameter
 * is read by key, skipped when it comes back empty, and parsed to the type of its GameDefine
 * field. Enemy configs are read last because their loop is bounded by ENEMY_Set_Count, which the
 * same callback may have just replaced. In the editor, Update also listens for hotkeys that wipe
 * PlayerPrefs or add diamonds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using StateMachines.Application;
using UnityEngine.UI;

public class ApplicationMain : MonoBehaviour {
    /// <summary>
    /// Created only in Start; Update passes it each frame's delta time.
    /// </summary>
    ApplicationStateMachine stateMachine;
    public bool IsStart;
    /// <summary>
    /// Without IsStart no state machine is created and Update skips ticking, but the Game Center
    /// and remote-parameter callbacks are registered either way.
    /// </summary>
    private void Start () {
        if (IsStart)
        {
            stateMachine = new StateMachines.Application.ApplicationStateMachine();
        }
        GameCenterManager.Instance.SetGameCenterInitCallBack(GameCenterSignBack);
        SDKTool.Instance.SetZYInfCallBack(ZYSDKCALLBACK);

    }
	private void Update () {
        if (stateMachine != null)
        {
            stateMachine.Update(Time.deltaTime);
        }
        // The keys that clear the save and add diamonds work in the editor only.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
        }
        if (Application.isEditor && Input.GetKeyDown(KeyCode.Space))
        {
            GameSave.Instance.DiamondCount += 500;
        }
    }

    /// <summary>
    /// Runs when the SDK reports its parameters. Each key is fetched and compared to string.Empty,
    /// then fetched again to be assigned, so a blank value leaves the GameDefine default in place.
    /// All parsing sits in one outer try whose catch is empty. If a value fails to parse, for
    /// example "abc" for PLAYER_MAX_HP, the method stops at that key and every key after it keeps
    /// its previous value.
    /// </summary>
    void ZYSDKCALLBACK()
    {
        try
        {
            if (SDKTool.Instance.ZyTools.GetParamOf("Banner") != string.Empty)
            {
                GameDefine.Banner = SDKTool.Instance.ZyTools.GetParamOf("Banner");//重新加载Banner参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("TimeInterval") != string.Empty)
            {
                // TIME_INTERVAL is held as text, so the remote string is stored as it is, without
                // parsing.
                GameDefine.TIME_INTERVAL = SDKTool.Instance.ZyTools.GetParamOf("TimeInterval");//重新加载广告间隔参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Interstitial") != string.Empty)
            {
                GameDefine.Interstitial = SDKTool.Instance.ZyTools.GetParamOf("Interstitial");//重新加载插屏广告参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("RateTitleCN") != string.Empty)
            {
                GameDefine.RateTitleCN = SDKTool.Instance.ZyTools.GetParamOf("RateTitleCN");//重新加载评分标题中文参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("RateTextCN") != string.Empty)
            {
                GameDefine.RateTextCN = SDKTool.Instance.ZyTools.GetParamOf("RateTextCN");//重新加载评分内容中文参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("RateTitleEN") != string.Empty)
            {
                GameDefine.RateTitleEN = SDKTool.Instance.ZyTools.GetParamOf("RateTitleEN");//重新加载评分标题英文参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("RateTextEN") != string.Empty)
            {
                GameDefine.RateTextEN = SDKTool.Instance.ZyTools.GetParamOf("RateTextEN");//重新加载评分内容英文参数
            }
            // Decimal numbers are read in the invariant culture, whatever the device's culture.
            if (SDKTool.Instance.ZyTools.GetParamOf("CameraFocalLength") != string.Empty)
            {
                GameDefine.CameraFocalLength = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("CameraFocalLength"), CultureInfo.InvariantCulture);//重新加载相机焦距参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Magnetic_radius") != string.Empty)
            {
                GameDefine.Magnetic_radius = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("Magnetic_radius"), CultureInfo.InvariantCulture);//重新加载硬币吸引范围
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("ItemLerpSpeed") != string.Empty)
            {
                GameDefine.ItemLerpSpeed = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("ItemLerpSpeed"), CultureInfo.InvariantCulture);//重新加载硬币吸引速度参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("ComboForwardSecond") != string.Empty)
            {
                GameDefine.ComboForwardSecond = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("ComboForwardSecond"), CultureInfo.InvariantCulture);//重新加载连接击杀时间
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("ComboBackSecond") != string.Empty)
            {
                GameDefine.ComboBackSecond = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("ComboBackSecond"), CultureInfo.InvariantCulture);//重新加载连击次数为0的时间
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("GodLikeTimeCount") != string.Empty)
            {
                GameDefine.GodLikeTimeCount = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("GodLikeTimeCount"), CultureInfo.InvariantCulture);//重新加载God效果时长
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Car_PayCountRate") != string.Empty)
            {
                // Integer keys use int.Parse with no culture argument, so they follow the current
                // culture's rules. A value like "2.5" throws here and ends the callback.
                GameDefine.Car_PayCountRate = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("Car_PayCountRate"));//重新加载汽车的付费参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Corlor_PayCountRate") != string.Empty)
            {
                GameDefine.Corlor_PayCountRate = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("Corlor_PayCountRate"));//重新加载颜色的付费参数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Damage_Impulse") != string.Empty)
            {
                GameDefine.Damage_Impulse = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("Damage_Impulse"), CultureInfo.InvariantCulture);//重新加载碰撞伤害临界力
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("DAMAGE_POINT") != string.Empty)
            {
                GameDefine.DAMAGE_POINT = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("DAMAGE_POINT"));//重新加载用户默认伤害点数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("HEAL_POINT") != string.Empty)
            {
                GameDefine.HEAL_POINT = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("HEAL_POINT"));//重新加载用户默认治疗点数
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Score_Probe_Size") != string.Empty)
            {
                // The setter accepts any value; the clamp to at least 1 happens only when
                // Score_Probe_Size is read.
                GameDefine.Score_Probe_Size = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("Score_Probe_Size"), CultureInfo.InvariantCulture);//重新加载分数UI图标速度
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("PLAYER_MAX_HP") != string.Empty)
            {
                GameDefine.PLAYER_MAX_HP = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("PLAYER_MAX_HP"));//重新加载玩家最大生命值
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("ENEMY_MAX_HP") != string.Empty)
            {
                GameDefine.ENEMY_MAX_HP = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("ENEMY_MAX_HP"));//重新加载敌人最大生命值
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("ENEMY_SPAWN_AHEAD_RATE") != string.Empty)
            {
                GameDefine.ENEMY_SPAWN_AHEAD_RATE = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("ENEMY_SPAWN_AHEAD_RATE"), CultureInfo.InvariantCulture);//重新加载敌人提前生成
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("ENEMY_Set_Count") != string.Empty)
            {
                // ENEMY_Set_Count is assigned before the enemy loop below reads it, so a remote
                // count takes effect in this same call.
                GameDefine.ENEMY_Set_Count = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("ENEMY_Set_Count"));//重新加载 敌人种类
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Item_Gold_Weight") != string.Empty)
            {
                GameDefine.Item_Gold_Weight = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("Item_Gold_Weight"), CultureInfo.InvariantCulture);//重新加载道具权重
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Item_Speed_Weight") != string.Empty)
            {
                GameDefine.Item_Speed_Weight = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("Item_Speed_Weight"), CultureInfo.InvariantCulture);//重新加载道具权重
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Item_Repair_Weight") != string.Empty)
            {
                GameDefine.Item_Repair_Weight = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("Item_Repair_Weight"), CultureInfo.InvariantCulture);//重新加载道具权重
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("Item_total_Weight") != string.Empty)
            {
                GameDefine.Item_total_Weight = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("Item_total_Weight"), CultureInfo.InvariantCulture);//重新加载道具权重
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("PlayerSpeedUpCD") != string.Empty)
            {
                GameDefine.PlayerSpeedUpCD = float.Parse(SDKTool.Instance.ZyTools.GetParamOf("PlayerSpeedUpCD"), CultureInfo.InvariantCulture);//重新加载加速冷却
            }
            if (SDKTool.Instance.ZyTools.GetParamOf("EnemyDeathReward") != string.Empty)
            {
                GameDefine.EnemyDeathReward = int.Parse(SDKTool.Instance.ZyTools.GetParamOf("EnemyDeathReward"));//重新加载普通怪掉落的奖金倍率
            }
            // Entries are collected here first and only replace GameDefine.ENEMY_CONFIGs after the
            // loop. Because of this, a remote set with nothing usable never leaves the table
            // empty.
            List<GameDefine.ENEMY_CONFIG> templist = new List<GameDefine.ENEMY_CONFIG>();
            try
            {
                // Keys ENEMY_CONFIG_0, ENEMY_CONFIG_1 and so on are read in order up to
                // ENEMY_Set_Count. The first blank key ends the loop, so the numbering must run
                // without gaps from 0.
                for (int i = 0; i < GameDefine.ENEMY_Set_Count; i++)
                {
                    if (SDKTool.Instance.ZyTools.GetParamOf("ENEMY_CONFIG_" + i) != string.Empty)
                    {
                        string list1 = SDKTool.Instance.ZyTools.GetParamOf("ENEMY_CONFIG_" + i);
                        // A value such as "1,30,100,3" splits into four fields, passed in order as
                        // ID, spawn point, added spawn point and max count. Empty pieces from
                        // doubled commas are dropped before indexing.
                        string[] list2 = list1.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // Fewer than four fields, or a non-integer field, throws. The inner catch
                        // then keeps the entries already added, and those still replace the table
                        // below.
                        templist.Add(new GameDefine.ENEMY_CONFIG(int.Parse(list2[0]), int.Parse(list2[1]), int.Parse(list2[2]), int.Parse(list2[3])));
                    }
                    else
                        break;
                }
            }
            catch { }
            // If nothing was parsed, the compiled-in table stays. If, say, two entries were
            // parsed, the table becomes just those two, whatever ENEMY_Set_Count says.
            if (templist.Count > 0)
            {
                GameDefine.ENEMY_CONFIGs = templist.ToArray();
            }
        }
        catch { }
    }
    void GameCenterSignBack(bool isbool)
    {
    }

    void OnApplicationFocus(bool focus)
    {
       
    }
}
