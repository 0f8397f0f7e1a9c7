/*
 * Holds per-run player state in a lazily created shared instance: the current player and a combo
 * multiplier whose every change is pushed to comboEvent.
 */
using UnityEngine;

public class PlayerInfo
{
    private static PlayerInfo _instance;
    
    public static PlayerInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerInfo();
            }
            return _instance;
        }
    }

    internal ACarPlayer CurretPlayer;
    private int scoreTimes;
    internal GameEvent<int> comboEvent;

    public int ScoreTimes
    {
        get{ return scoreTimes; }
        set { scoreTimes = value; if (comboEvent != null) comboEvent(scoreTimes); }
    }

    private bool isTimes;
    internal bool IsTimes
    {
        get { return isTimes; }
        // Turning the flag off clears the multiplier through ScoreTimes, so comboEvent listeners
        // receive 0.
        set { isTimes = value; if (!isTimes) { ScoreTimes = 0;} }
    }

}
