/*
 * Combo task: each combo notification copies PlayerInfo's ScoreTimes into currentCount instead of
 * adding to it, so progress follows that value and finishes once it reaches targetCount. Higher
 * ratios replace TaskBest; text follows the system language.
 */
using UnityEngine;
/// <summary>
/// 连击
/// </summary>
public class ComboTask : ATask
{
    public ComboTask() : base()
    {

    }
    public override bool IsFinshed()
    {

        if (currentCount >=targetCount)
        {
            return true;
        }
        return false;
    }

    public override void OnComboOnce()
    {
        currentCount=PlayerInfo.Instance.ScoreTimes;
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
