/*
 * Persists game progress and settings in PlayerPrefs behind one lazily created shared instance.
 * Each property reads its key on every get, so the stored value, not the backing field, decides
 * the result. Most setters read the current stored value first, and write and call
 * PlayerPrefs.Save only when the new value differs. Score, diamond and setting changes are
 * announced through the internal GameEvent fields. Best scores are kept per play mode, so
 * PlayGameModel must be set before BestScore is read or written. Car skins are stored as small
 * JSON objects keyed by car id.
 */
using UnityEngine;
using System;
using LitJson;

public class GameSave{

    private static GameSave _instance;
    
    /// <summary>
    /// Invoked with the stored score after every CurrentScore assignment, including ones that leave
    /// it unchanged.
    /// </summary>
    internal GameEvent<int> CurrentScoreShow;
    internal GameEvent DiamondShow;
    internal GameEvent BestScoreShow;

    public static GameSave Instance
    {
        get
        {
            // Created on first access; since nothing else constructs it here, every caller gets
            // this same object.
            if (_instance == null)
            {
                _instance = new GameSave();
            }
            return _instance;
        }
    }

    private string firstStartTime;
    public string FirstStartTime {
        get {
            // Without a stored value this yields an empty string.
            firstStartTime = PlayerPrefs.GetString("FirstStartTime");
            return firstStartTime;
        }
        set {
            firstStartTime = value;
            PlayerPrefs.SetString("FirstStartTime", firstStartTime);
            PlayerPrefs.Save();
        }
    }

    private int isFirstInstall = 1;
    public bool IsFirstInstall
    {
        // A missing key reads as 0, so this is false until something sets it to true; the field's
        // initial 1 is overwritten on each read.
        get { isFirstInstall = PlayerPrefs.GetInt("IsFirstInstall"); return isFirstInstall > 0; }
        set { isFirstInstall = value ? 1 : 0; PlayerPrefs.SetInt("IsFirstInstall", isFirstInstall); PlayerPrefs.Save(); }
    }

    private int id;
    public int CurrentCarId
    {
        get { id = PlayerPrefs.GetInt("CurrentCarId", 0); return id; }
        // Unlike most setters below, this one saves without first comparing against the stored
        // value.
        set { id = value; PlayerPrefs.SetInt("CurrentCarId", value); PlayerPrefs.Save(); } 
    }

    private int boduColorIndex;
    public int CurrentBodyColorIndex 
    {
        get { boduColorIndex = PlayerPrefs.GetInt("CurrentColorIndex", 0); return boduColorIndex; }
        set { boduColorIndex = value; PlayerPrefs.SetInt("CurrentColorIndex", value); PlayerPrefs.Save(); } 
    }

    private int roofColorIndex;
    public int CurrentRoofColorIndex 
    {
        get { roofColorIndex = PlayerPrefs.GetInt("CurrentRoofColorIndex", 0); return roofColorIndex; }
        set { roofColorIndex = value; PlayerPrefs.SetInt("CurrentRoofColorIndex", value); PlayerPrefs.Save(); } 
    }

    private int diamonds;
    /// <summary>
    /// 钻石总数量
    /// </summary>
    public int DiamondCount
    {
        get { diamonds = PlayerPrefs.GetInt("DiamondCount", 0); return diamonds; }
        // Compares against the stored count, and only writes, updates the field and raises
        // DiamondShow when the count actually changes.
        set { diamonds = DiamondCount; if (value != diamonds) { PlayerPrefs.SetInt("DiamondCount", value); PlayerPrefs.Save(); diamonds = value; if (DiamondShow != null)DiamondShow(); } }
    }

    private int score;
    public int CurrentScore
    {
        get { score = PlayerPrefs.GetInt("CurrentScore", 0); return score; }
        // A changed score is saved and then raises the current mode's best score if it is higher:
        // with best 40, setting 55 makes BestScore 55, while setting 30 leaves it at 40.
        // CurrentScoreShow fires with the stored score in every case.
        set { score = CurrentScore; if (score != value) { PlayerPrefs.SetInt("CurrentScore", value); PlayerPrefs.Save(); score = value; BestScore = BestScore > CurrentScore ? BestScore : CurrentScore; } if (CurrentScoreShow != null)CurrentScoreShow(score); }
    }

    private int bestScore;
    public int BestScore
    {
        get
        {
            // Modes other than Normal and Snake match no case, so the getter returns whatever the
            // field last held.
            switch (PlayGameModel)
            {
                case PlayGameModel.Normal:
                    bestScore = PlayerPrefs.GetInt("NormalBestScore", 0);
                    break;
                case PlayGameModel.Snake:
                    bestScore = PlayerPrefs.GetInt("SnakeBestScore", 0);
                    break;
            }
            return bestScore;
        }
        set
        {
            bestScore = BestScore;
            if (bestScore != value)
            {
                // Writes go to the key of the currently stored play mode, and BestScoreShow fires
                // only when the value changes.
                switch (PlayGameModel)
                {
                    case PlayGameModel.Normal:
                        PlayerPrefs.SetInt("NormalBestScore", value);
                        break;
                    case PlayGameModel.Snake:
                        PlayerPrefs.SetInt("SnakeBestScore", value);
                        break;
                }
                PlayerPrefs.Save();
                bestScore = value;
                if (BestScoreShow != null)
                    BestScoreShow();
            }
        }
    }

    private PlayGameModel playGameModel;
    public PlayGameModel PlayGameModel
    {
        get { playGameModel = (PlayGameModel)PlayerPrefs.GetInt("PlayGameModel", 0); return playGameModel; }
        // Switching mode changes which best-score key BestScore reads and writes.
        set { playGameModel = PlayGameModel; if (playGameModel != value) { PlayerPrefs.SetInt("PlayGameModel", (int)value); PlayerPrefs.Save(); playGameModel = value; } }
    }

    private GameModel gameModel;
    public GameModel GameModel
    {
        // Defaults to mode value 2 when nothing has been stored.
        get { gameModel = (GameModel)PlayerPrefs.GetInt("GameModel", 2); return gameModel; }
        set { gameModel = GameModel; if (gameModel != value) { PlayerPrefs.SetInt("GameModel", (int)value); PlayerPrefs.Save(); gameModel = value; } }
    }

    private bool gameVoice;
    internal GameEvent<bool> OnVoiceChange;
    public bool GameVoice
    {
        // Stored as the text of a bool and parsed back, defaulting to true when the key is absent.
        get { gameVoice = bool.Parse(PlayerPrefs.GetString("GameVoice", true.ToString())); return gameVoice; }
        // OnVoiceChange is raised with the assigned value on every assignment, even when nothing
        // was saved; GameShock and GameMusic below follow the same pattern.
        set { gameVoice = GameVoice; if (gameVoice != value) { PlayerPrefs.SetString("GameVoice", value.ToString()); PlayerPrefs.Save(); gameVoice = value; } if (OnVoiceChange != null)OnVoiceChange(value); }
    }

    private bool gameShock;
    internal GameEvent<bool> OnShockChange;
    public bool GameShock
    {
        get { gameShock = bool.Parse(PlayerPrefs.GetString("GameShock", true.ToString())); return gameShock; }
        set { gameShock = GameShock; if (gameShock != value) { PlayerPrefs.SetString("GameShock", value.ToString()); PlayerPrefs.Save(); gameShock = value; } if (OnShockChange != null)OnShockChange(value); }
    }

    private bool gameMusic;
    internal GameEvent<bool> OnMusicChange;
    public bool GameMusic
    {
        get { gameMusic = bool.Parse(PlayerPrefs.GetString("GameMusic", true.ToString())); return gameMusic; }
        set { gameMusic = GameMusic; if (gameMusic != value) { PlayerPrefs.SetString("GameMusic", value.ToString()); PlayerPrefs.Save(); gameMusic = value; } if (OnMusicChange != null)OnMusicChange(value); }
    }
    /// <summary>
    /// 任务系统-关卡数
    /// </summary>
    private int taskIndex;
    public int TaskIndex
    {
        // Starts at 1 and is capped at 100 on read, though larger values can still be stored.
        get { taskIndex = PlayerPrefs.GetInt("TaskIndex", 1); return Mathf.Min(taskIndex, 100); }
        // Moving to a different task resets that task's progress, TaskBest, to 0.
        set { taskIndex = TaskIndex; if (taskIndex != value) { PlayerPrefs.SetInt("TaskIndex", value); PlayerPrefs.Save(); taskIndex = value; TaskBest = 0; } }
    }

    /// <summary>
    /// 任务系统-关卡进度
    /// </summary>
    private float taskBest;
    public float TaskBest
    {
        // Progress reads as a fraction capped at 1.
        get { taskBest = PlayerPrefs.GetFloat("TaskBest", 0); return Mathf.Min(taskBest, 1); }
        set { taskBest = TaskBest; if (taskBest != value) { PlayerPrefs.SetFloat("TaskBest", value); PlayerPrefs.Save(); taskBest = value; } }
    }

    internal DateTime LastLookTime
    {
        // With no stored time this reports two hours before now.
        get { return DateTime.Parse(PlayerPrefs.GetString("LastLookTime", (DateTime.Now - new TimeSpan(2, 0, 0)).ToString())); }
        set { PlayerPrefs.SetString("LastLookTime", value.ToString()); PlayerPrefs.Save(); }
    }

    internal DateTime LastCheckTime
    {
        // Stored only as a date, so any time of day is dropped.
        get { return DateTime.Parse(PlayerPrefs.GetString("LastCheckTime", DateTime.Today.ToLongDateString())); }
        set { PlayerPrefs.SetString("LastCheckTime", value.ToLongDateString()); PlayerPrefs.Save(); }
    }

    internal int CheckCount
    {
        get
        {
            // Reading this property changes state. It adjusts the stored count by the whole days
            // since LastCheckTime, saves it and stamps today, so a second read on the same day
            // returns the same value. A one-day gap adds 1 and a longer gap subtracts the missed
            // days: stored 3, last checked four days ago, gives 3 - 3 = 0.
            int i = PlayerPrefs.GetInt("CheckCount", 0);
            TimeSpan spare = DateTime.Today - LastCheckTime;
            if (spare.Days > 0)
            {
                if (spare.Days > 1)
                {
                    i -= spare.Days - 1;
                }
                else
                    i++;
            }

            // A count past 5 starts over at 0, e.g. stored 5 checked yesterday becomes 6 and then
            // 0; the clamp then keeps negatives from long gaps at 0.
            i = i > 5 ? 0 : i;
            i = Mathf.Max(0, Mathf.Min(i, 6));
            PlayerPrefs.SetInt("CheckCount", i);
            PlayerPrefs.Save();
            LastCheckTime = DateTime.Today;
            return i;
        }
    }

    internal DateTime LastRewardTime
    {
        // Without a stored value this is the default DateTime, its earliest date.
        get { return DateTime.Parse(PlayerPrefs.GetString("LastRewardTime", new DateTime().ToLongDateString())); }
        set { PlayerPrefs.SetString("LastRewardTime", value.ToLongDateString()); PlayerPrefs.Save(); }
    }

    /// <summary>
    /// Both indices for a car are saved together as one JSON object under the id followed by
    /// CarSkin, the same key GetBodyColor and GetRoofColor read.
    /// </summary>
    internal void SetColorSkin(int id, int bodyindex, int roofindex)
    {
        string str = id.ToString() + "CarSkin";

        JsonData data = new JsonData();
        data["BodyColorIndex"] = bodyindex;
        data["RoofColorIndex"] = roofindex;

        PlayerPrefs.SetString(str, data.ToJson());
        PlayerPrefs.Save();
    }

    internal int GetBodyColor(int id)
    {
        string str = id.ToString() + "CarSkin";
        // A car with no saved skin reports index 0.
        if (!PlayerPrefs.HasKey(str))
        {
            JsonData data = new JsonData();
            data["BodyColorIndex"] = 0;
            return (int)data["BodyColorIndex"];
        }

        string json = PlayerPrefs.GetString(str);
        JsonData data1 = JsonMapper.ToObject(json);
        return (int)data1["BodyColorIndex"];
    }

    internal int GetRoofColor(int id)
    {
        string str = id.ToString() + "CarSkin";
        // Same lookup as GetBodyColor, returning the roof index instead.
        if (!PlayerPrefs.HasKey(str))
        {
            JsonData data = new JsonData();
            data["RoofColorIndex"] = 0;
            return (int)data["RoofColorIndex"];
        }

        string json = PlayerPrefs.GetString(str);
        JsonData data1 = JsonMapper.ToObject(json);
        return (int)data1["RoofColorIndex"];
    }

    private int gameCount;
    internal int GameCount
    {
        // The count starts at 1 when nothing is stored.
        get { gameCount = PlayerPrefs.GetInt("GameCount", 1); return gameCount; }
        set { gameCount = GameCount; if (gameCount != value) { PlayerPrefs.SetInt("GameCount", value); PlayerPrefs.Save(); gameCount = value; } }
    }

    private int rateCount;
    internal int RateCountForDay
    {
        get { rateCount = PlayerPrefs.GetInt("RateCountForDay", 0); return rateCount; }
        set { rateCount = RateCountForDay; if (rateCount != value) { PlayerPrefs.SetInt("RateCountForDay", value); PlayerPrefs.Save(); rateCount = value; } }
    }

    private DateTime nowDay;
    internal DateTime NowDays
    {
        // Until a value is stored, each read returns the current time.
        get { nowDay = DateTime.Parse(PlayerPrefs.GetString("NowDays", DateTime.Now.ToString())); return nowDay; }
        set { nowDay = NowDays; if (nowDay != value) { PlayerPrefs.SetString("NowDays", value.ToString()); PlayerPrefs.Save(); nowDay = value; } }
    }

    private int runTime;
    public int RunTime
    {
        // A missing key reads as 0.
        get { runTime = PlayerPrefs.GetInt("RunTime"); return runTime; }
        set { runTime = value; PlayerPrefs.SetInt("RunTime", runTime); PlayerPrefs.Save(); }
    }
}
