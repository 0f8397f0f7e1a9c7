/*
 * Keeps enemy numbers in step with the score and awards points. CreatEnemy branches on the saved
 * play mode. Normal adds at most one enemy of each configured type per call. Snake counts all
 * snake enemies together and spawns the whole shortfall at once. Every spawned car targets the
 * player and calls AddScoreForEnemy when it dies.
 */
using UnityEngine;
using System.Collections.Generic;
using StateMachines.Game;

public class GameRule {
	public GameRule(){}
	private int scoreCount = 10; 
	private int diamondCount = 10;
	public void CreatEnemy(int score)
	{
		switch(GameSave.Instance.PlayGameModel)
		{
		case PlayGameModel.Normal:
			float spliter=0;
			foreach(GameDefine.ENEMY_CONFIG ef in GameDefine.ENEMY_CONFIGs)
			{		
				spliter = GameDefine.ENEMY_SPAWN_AHEAD_RATE;
				int createEnemyCount=0;
				if(score>=ef.SpawnPoint)
				{
					// The target grows by one per AddSpawnPoint of score past SpawnPoint and is
					// capped at MaxCount; e.g. score 250, SpawnPoint 100, AddSpawnPoint 50,
					// MaxCount 5 gives round(3.0) = 3.
					createEnemyCount = Mathf.Min(ef.MaxCount,Mathf.RoundToInt((score-ef.SpawnPoint)*1.0f/ef.AddSpawnPoint));

				}
				int exsistEnemyCount=EnemyManager.Instance.NormalManagers[ef.ID].inUse.Count;
				if(exsistEnemyCount<createEnemyCount)
				{
					Transform cc = PlayerInfo.Instance.CurretPlayer.transform;
					float ran = Random.Range(-1.0f,1.0f);
					// Raising |ran| to the power spliter keeps its sign; with an exponent above 1
					// the values cluster near 0, so spawns lean toward the player's forward, e.g.
					// 0.5 squared gives 0.25, which is 45 degrees.
					float ran2 = Mathf.Sign(ran)*Mathf.Pow(Mathf.Abs(ran),spliter);
					Vector3 pos=Vector3.zero;
					if(exsistEnemyCount==0 && ef.ID==0)
					{
						// Integer Random.Range yields -1 or 0 and Mathf.Sign(0) is 1, so the first
						// type-0 enemy appears 30 units to the left or right.
						pos=Mathf.Sign(Random.Range(-1,1))*Vector3.right*30;
					}else
					{
						pos=(Quaternion.Euler(0,ran2*180,0))*cc.forward*130;
					}
					ACarEnemy car = EnemyManager.Instance.Creat(ef.ID,cc.position+pos,Quaternion.LookRotation(-pos).eulerAngles);
					car.GetComponent<AIController>().target = cc;
					car.OnDeath = AddScoreForEnemy;
					car.target = cc;
				}
			}
		break;
		case PlayGameModel.Snake:
			int needCreatCount=0;
			int HaveCreatCount=0;
			if(score<50)
			{
				needCreatCount = 2;
			}else if(score<200)
			{
				needCreatCount = 3;
			}else if(score <500)
			{
				needCreatCount = 4;
			}else if(score <1200)
			{
				needCreatCount = 6;
			}else if(score<3600)
			{
				needCreatCount = 7;
			}else if(score <10800)
			{
				needCreatCount = 9;
			}else 
			{
				needCreatCount = 12;
			}
			float onePosDistance=180f;
			List<int> enemyTypeList = new List<int>(EnemyManager.Instance.SnakeManagers.Keys);

			foreach(EntityManager em in EnemyManager.Instance.SnakeManagers.Values)
			{
				HaveCreatCount+=em.inUse.Count;
			}
			if(HaveCreatCount<needCreatCount)
			{
				for(int m=0;m<needCreatCount-HaveCreatCount;m++)
				{
					float radom = UnityEngine.Random.Range(0,180);
					int starType=enemyTypeList[UnityEngine.Random.Range(0,enemyTypeList.Count)];
					// An integer angle from 0 to 179 degrees at radius 180 puts snake enemies on
					// the half circle whose z is not below the player's, at height 0.
					float pointx = PlayerInfo.Instance.CurretPlayer.transform.position.x + onePosDistance * Mathf.Cos(radom * Mathf.Deg2Rad);
					float pointz = PlayerInfo.Instance.CurretPlayer.transform.position.z + onePosDistance * Mathf.Sin(radom * Mathf.Deg2Rad);
					Debug.Log(PlayerInfo.Instance.CurretPlayer.transform.position+"---------"+new Vector2(pointx,pointz)+Vector3.Distance(PlayerInfo.Instance.CurretPlayer.transform.position,new Vector3(pointx,0,pointz)));
					ACarEnemy car = EnemyManager.Instance.Creat(starType,new Vector3(pointx,0,pointz),Vector3.zero);
					car.GetComponent<AIController>().target = PlayerInfo.Instance.CurretPlayer.transform;
					car.OnDeath = AddScoreForEnemy;
					car.target=PlayerInfo.Instance.CurretPlayer.transform;
				}
			}
		break;
		}
	}
	private void AddScoreForEnemy()
	{
		if(PlayerInfo.Instance.IsTimes)
		{
			PlayerInfo.Instance.ScoreTimes++;
			TaskManager.Instance.OnComboOnce();
		}
		// Each kill adds 10 times the combo multiplier, which is at least 1; e.g. ScoreTimes 3
		// gives 30.
		GameSave.Instance.CurrentScore += scoreCount*Mathf.Max(1,PlayerInfo.Instance.ScoreTimes);
	}
	public void AddScoreForTime()
	{
		GameSave.Instance.CurrentScore++;
	}
}
