/*
 * Holds the game's tunable settings as statics with compiled-in defaults, which ApplicationMain's
 * SDK callback overwrites key by key when remote values arrive. Text settings sit in private
 * backing fields behind plain get/set properties, while most numeric settings are fields read
 * directly. It also defines the ENEMY_CONFIG record, the default enemy table, and the clamping
 * Score_Probe_Size property.
 */
using System.Collections.Generic;

internal class GameDefine
{
    /// <summary>
    /// Stored as a string; TIME_INTERVAL receives remote text without parsing.
    /// </summary>
    private static string time_Interval = "30";//间隔时间
    private static string rate_number = "5";//评定的星星数目

    private static string rate_TitleCN = "玩的开心吗？";//评分标题中文
    private static string rate_TextCN = "给我们一个评价吧，祝你好运！";//评分内容中文

    private static string rate_TitleEN = "RATE US！";//评分标题英文
    private static string rate_TextEN = "Please give us a review.And good luck！";//评分内容英文

    private static string banner = "0";//顶部banner
    private static string interstitial = "0";//插屏广告

    internal static Dictionary<int, int> SignConfig = new Dictionary<int, int>() {{1,40},{2,60},{3,100},{4,150},{5,200},{6,250}};
    ///普通连击时长
    internal static float ComboForwardSecond = 4;
    ///没有连击时，连击次数为0的时间
    internal static float ComboBackSecond = 1;
    ///God持续时间
    internal static float GodLikeTimeCount = 15;
    ///购买汽车金额是价格获得的比率
    internal static int Car_PayCountRate = 1;
    ///购买颜色金额是价格获得的比率
    internal static int Corlor_PayCountRate = 1;
    ///硬币吸引速度
    public static float ItemLerpSpeed = 0.9f;
    ///相机焦距
    public static float CameraFocalLength = 1;
    ///伤害临界力度
    internal static float Damage_Impulse = 15;
    ///默认伤害点数
    internal static int DAMAGE_POINT = 50;
    ///默认治疗点数
    internal static int HEAL_POINT = 25;
    ///分数UI图标速度
    private static float score_Probe_Size = 1.2f;
    ///玩家最大生命值
    internal static int PLAYER_MAX_HP = 100;
    ///敌人最大生命值
    internal static int ENEMY_MAX_HP = 60;
    ///硬币吸引半径
    internal static float Magnetic_radius = 30;
    ///敌人种类
    public static int ENEMY_Set_Count = 5;
    ///道具权重
    public static float Item_Gold_Weight = 50f;
    ///道具权重
    public static float Item_Carriage_Weight = 50;
    ///道具权重
    public static float Item_Speed_Weight = 1f;
    ///道具权重
    public static float Item_Repair_Weight = 2;
    ///道具权重
    public static float Item_total_Weight = 1/50f;
    /// 普通怪掉落的奖金倍率
    public static int EnemyDeathReward = 2;
    /// 加速技能CD
    public static float PlayerSpeedUpCD =5;



    /// <summary>
    /// 倒计时间隔生成时间
    /// </summary>
    public static string TIME_INTERVAL
    {
        set 
        { time_Interval = value; }
        get { return time_Interval; }
        
    }

    /// <summary>
    /// 评价星星数目
    /// </summary>
    public static string RateNumber
    {
        set
        { rate_number = value; }
        get { return rate_number; }

    }

    /// <summary>
    /// 评分标题中文
    /// </summary>
    public static string RateTitleCN
    {
        set
        { rate_TitleCN = value; }
        get { return rate_TitleCN; }

    }

    /// <summary>
    /// 评分内容中文
    /// </summary>
    public static string RateTextCN
    {
        set
        { rate_TextCN = value; }
        get { return rate_TextCN; }

    }

    /// <summary>
    /// 评分标题英文
    /// </summary>
    public static string RateTitleEN
    {
        set
        { rate_TitleEN = value; }
        get { return rate_TitleEN; }

    }

    /// <summary>
    /// 评分内容英文
    /// </summary>
    public static string RateTextEN
    {
        set
        { rate_TextEN = value; }
        get { return rate_TextEN; }

    }

    /// <summary>
     /// banner信息
     /// </summary>
    public static string Banner
    {
        set
        { banner = value; }
        get { return banner; }
    }

    /// <summary>
    /// 插屏广告信息
    /// </summary>
    public static string Interstitial
    {
        set
        { interstitial = value; }
        get { return interstitial; }
    }

    /// <summary>
    /// 分数UI图标速度
    /// </summary>
    internal static float Score_Probe_Size {
        set {
            score_Probe_Size = value;
        }
        get {
            // Reading clamps upward and writes the clamp back. After setting 0.5, a read returns 1
            // and the field now holds 1; a value of 1.2 passes through unchanged.
            if (score_Probe_Size < 1f) {
                score_Probe_Size = 1f;
            }
            return score_Probe_Size;
        }
    }


    /// <summary>
    /// 层次
    /// </summary>
    internal class Layer
    {
        /// <summary>
        /// 默认
        /// </summary>
        internal const string DEFAULT = "Default";
    }

    /// <summary>
    /// Immutable once built: the constructor sets four ints, which are exposed through getters
    /// only. The five default entries in ENEMY_CONFIGs match ENEMY_Set_Count's default of 5.
    /// Changing either one remotely does not adjust the other.
    /// </summary>
    public class ENEMY_CONFIG
    {
        private int _ID;
        private int _spawnPoint;
        private int _addSpawnPoint;
        private int _maxCount;

        public ENEMY_CONFIG(int ID, int spawnPoint, int addSpawnPoint, int maxCount)
        {
            this._ID = ID;
            this._spawnPoint = spawnPoint;
            this._addSpawnPoint = addSpawnPoint;
            this._maxCount = maxCount;
        }

        public int ID
        {
            get { return _ID; }
        }

        public int SpawnPoint
        {
            get { return _spawnPoint; }
        }

        public int AddSpawnPoint
        {
            get { return _addSpawnPoint; }
        }

        public int MaxCount
        {
            get { return _maxCount; }
        }

    }
    /// <summary>
    /// 敌人的属性配置
    /// </summary>
    internal static ENEMY_CONFIG[] ENEMY_CONFIGs = new ENEMY_CONFIG[]{
    new ENEMY_CONFIG(0, 0, 5, 5),
    new ENEMY_CONFIG(1, 30, 100, 3),
    new ENEMY_CONFIG(3, 200, 500, 3),
    new ENEMY_CONFIG(6, 2500, 2500, 3),
    new ENEMY_CONFIG(7, 5000, 5000, 3)
    };

    /// <summary>
    /// 敌人提前生成（提前生成的数量)
    /// </summary>
    internal static float ENEMY_SPAWN_AHEAD_RATE = 3;
    /// <summary>
    /// Has the same default as ENEMY_SPAWN_AHEAD_RATE, but the SDK callback updates only
    /// ENEMY_SPAWN_AHEAD_RATE.
    /// </summary>
    internal static float SNAKE_ENEMY_SPAWN_AHEAD_RATE = 3;
}
