/*
 * Task measured by the number of unlocked cars that PropertyManager reports, not by counted
 * events. IsFinshed and GetText both refresh currentCount and TaskBest through OnGetACar before
 * answering, and ClearZero does nothing because progress comes from that live count.
 */
using UnityEngine;

/// <summary>
/// 财富类
/// </summary>
public class WealthTask : ATask
{
    public WealthTask() : base()
    {
    }
    public override bool IsFinshed()
    {
        OnGetACar();
        Debug.Log("PropertyManager.Instance.GetUnlockCarCount() :" + PropertyManager.Instance.GetUnlockCarCount()+"  "+targetCount);
        // Compares the live unlocked count, so cars unlocked before this task began also count
        // toward it.
        if (PropertyManager.Instance.GetUnlockCarCount() >=targetCount)
        {
            return true;
        }
        return false;
    }

    public override void OnGetACar()
    {
        currentCount = PropertyManager.Instance.GetUnlockCarCount();
        if (currentCount / targetCount > GameSave.Instance.TaskBest)
        {
            GameSave.Instance.TaskBest = currentCount / targetCount;
        }
    }

    public override void ClearZero()
    {
    }

    public override string GetText()
    {
        OnGetACar();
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
