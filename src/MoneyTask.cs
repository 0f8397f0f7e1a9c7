/*
 * Counting task: each OnGetADiamond call adds one to currentCount, finishing once the count
 * reaches targetCount, and any ratio above GameSave's TaskBest replaces it. ClearZero restarts the
 * count; GetText picks Chinese text for any Chinese system language, English otherwise.
 */
using UnityEngine;
/// <summary>
/// 吃够一定数量的金币
/// </summary>
public class MoneyTask : ATask
{
    public MoneyTask() : base()
    {
    }
    public override bool IsFinshed()
    {
        if (currentCount>=targetCount)
        {
            return true;
        }
        return false;
    }

    public override void OnGetADiamond()
    {
        currentCount ++;
        if (currentCount / targetCount > GameSave.Instance.TaskBest)
        {
            GameSave.Instance.TaskBest = currentCount / targetCount;
        }
    }

    public override void ClearZero()
    {
        currentCount = 0;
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
}
