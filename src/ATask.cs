/*
 * Base for progress-tracked tasks: subclasses override the event hooks to move currentCount toward
 * targetCount and decide completion, while SetTask loads texts, target and reward. Hooks left
 * unoverridden do nothing, so a task reacts only to the events it overrides.
 */
using System;
using UnityEngine;
public abstract class ATask
{
    public TaskRewardType taskReward;
    public int rewardCount;

    public float currentCount;
    public float targetCount;
    public string ChineseText;
    public string EnglishText;

    public abstract bool IsFinshed();
    public abstract string GetText();
    public bool isFirstFinshed = true;
    protected ATask()
    {
        
    }
    public virtual void OnActiveTime(float delayTime)
    {
    }
    public virtual void OnComboOnce()
    {
    }
    public virtual void OnGetACar()
    {
    }
    public virtual void OnGetADiamond()
    {
    }
    public virtual void OnGetAItem()
    {
    }
    public virtual void ClearZero()
    {
    }
    public virtual void SetTask(string CN_text,string EU_text,int target, string reward)
    {
        this.ChineseText = CN_text;
        this.EnglishText = EU_text;
        targetCount = target;
        // The reward string is "Type|count", e.g. "RewardDiamound|50" gives RewardDiamound and 50;
        // an unknown type name, a non-numeric count or a missing count part throws.
        string[] rewards=reward.Split('|');
        taskReward = (TaskRewardType)Enum.Parse(typeof(TaskRewardType), rewards[0]);
        this.rewardCount = int.Parse(rewards[1]);
    }

}
