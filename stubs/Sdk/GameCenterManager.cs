// Stand-in for the Game Center sign-in service (not rebuilt): the player is never signed in, so every
// callback gets false and the leaderboard only prints a line.
using System;
using UnityEngine;

public class GameCenterManager
{
    private static GameCenterManager instance;

    public static GameCenterManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameCenterManager();
            }
            return instance;
        }
    }

    public void SetGameCenterInitCallBack(Action<bool> callBack)
    {
        if (callBack != null)
        {
            callBack(false);
        }
    }

    public void ReportScore(long score, Action<bool> callBack)
    {
        if (callBack != null)
        {
            callBack(false);
        }
    }

    public void ShowLeaderboardUI()
    {
        Debug.Log("Game Center: not signed in, no leaderboard");
    }
}
