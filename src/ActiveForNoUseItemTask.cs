using UnityEngine;
/// <summary>
/// 在一定时间内，不获取任意buff
/// </summary>
public class ActiveForNoUseItemTask : ActiveTask
{
    /// <summary>
    /// Set to false by the first item pickup; time stops counting until ClearZero.
    /// </summary>
    bool isGoNext = true;
    public ActiveForNoUseItemTask() : base()
    {
    }
    public override void OnActiveTime(float delayTime)
    {
        if (isGoNext)
        {
            currentCount += delayTime;
            // TaskBest keeps the best progress ratio, e.g. 15 of 60 seconds records 0.25.
            if (currentCount / targetCount > GameSave.Instance.TaskBest)
            {
                GameSave.Instance.TaskBest = currentCount / targetCount;
            }
        }
    }
    public override void OnGetAItem()
    {
        isGoNext = false;
    }
    public override void ClearZero()
    {
        base.ClearZero();
        isGoNext = true;
    }
}
