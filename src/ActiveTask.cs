/*
 * Time-limited task: each OnActiveTime call adds the elapsed seconds to currentCount, and the task
 * is done once that sum reaches targetCount; ClearZero restarts the timer.
 */
using UnityEngine;
/// <summary>
/// 在一定时间内
/// </summary>
public class ActiveTask : ATask
{
    public ActiveTask() : base()
    {
    }

    public override string GetText()
    {
        if (Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return ChineseText;
        }
        else
        {
            return EnglishText;
        }
    }
    public override bool IsFinshed()
    {

        if (currentCount >=targetCount)
        {
            return true;
        }
        return false;
    }

    public override void OnActiveTime(float delayTime)
    {
        currentCount +=delayTime;
        // Example: 15 of 60 seconds gives 0.25, written to TaskBest only if it beats the stored
        // ratio.
        if (currentCount / targetCount > GameSave.Instance.TaskBest)
        {
            GameSave.Instance.TaskBest = currentCount / targetCount;
        }
    }

    public override void ClearZero()
    {
        currentCount = 0;
    }

}
