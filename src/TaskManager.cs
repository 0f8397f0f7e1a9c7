/*
 * Lazily created singleton that loads every task from the task table keyed by table ID and tracks
 * the one at GameSave's TaskIndex. Gameplay events go to that current task, each followed by a
 * completion check that fires OnFinshedEvent at most once per task. FinishJob grants the reward,
 * advances TaskIndex and loads the next task.
 */
using System.Collections.Generic;
using UnityEngine;
public class TaskManager
{
	private static TaskManager _instance;

    private Dictionary<int, ATask> AllTask;
    private ATask currentTask;
    internal GameEvent OnFinshedEvent;
	private TaskManager()
	{
        AllTask = new Dictionary<int, ATask>();
        // Dictionary.Add throws if a table ID repeats.
        foreach (int item in TableManager.Instance.GetTableIDs(Tables.Task))
        {
            ATask task= ((TaskTable)TableManager.Instance.GetTableItem(Tables.Task, item)).Task;
            AllTask.Add(item, task);
        }
        LoadCurrentTask();
    }
	public static TaskManager Instance 
	{
		get 
		{
			if (_instance == null) {
				_instance = new TaskManager ();
			}
			return _instance;
		}
	}
    public void LoadCurrentTask()
    {
        // Throws KeyNotFoundException when TaskIndex matches no table ID.
        currentTask = AllTask[GameSave.Instance.TaskIndex];
        currentTask.ClearZero();
    }

    internal void UpdateUI(int id, GameEvent<string> gameEvent)
    {
        gameEvent(AllTask[id].GetText());
    }

    public void OnActiveTime(float delayTime)
    {
        currentTask.OnActiveTime(delayTime);
        CheckTaskFinish(currentTask);
    }

    private void CheckTaskFinish(ATask item)
    {
        // Fires only when the task is done, a listener is attached, and the task has not fired
        // before; afterwards the flag and listener are both cleared, so a new listener must be
        // attached for any later notice.
        if (item.IsFinshed()&&OnFinshedEvent!=null&&item.isFirstFinshed)
        {
            OnFinshedEvent();
            item.isFirstFinshed = false;
            OnFinshedEvent = null;
        }
    }

    public void OnComboOnce()
    {
        Debug.Log("连击一次");
        currentTask.OnComboOnce();
        CheckTaskFinish(currentTask);
    }

    public void OnGetAItem()
    {
        currentTask.OnGetAItem();
        CheckTaskFinish(currentTask);
    }
    public void OnGetACar()
    {
        currentTask.OnGetACar();
        CheckTaskFinish(currentTask);
    }
    public void OnGetADiamond()
    {
        currentTask.OnGetADiamond();
        CheckTaskFinish(currentTask);
    }

    public bool IsCurrentDone()
    {
        if (currentTask.IsFinshed())
        {
            return true;
        }
        return false;
    }
    public void FinishJob()
    {
        // Read before TaskIndex is incremented, so the reward belongs to the task just completed.
        switch (AllTask[GameSave.Instance.TaskIndex].taskReward)
        {
            case TaskRewardType.RewardCar:
                GameInfo.isGetANewCar = true;
                PropertyManager.Instance.UnlockCarOnce(AllTask[GameSave.Instance.TaskIndex].rewardCount);
                break;
            case TaskRewardType.RewardDiamound:
                GameSave.Instance.DiamondCount += AllTask[GameSave.Instance.TaskIndex].rewardCount;
                break;
            default:
                break;
        }
        GameSave.Instance.TaskIndex++;
        LoadCurrentTask();
    }
}
