/*
 * Tracks unlock progress for cars and for their body and roof colors. ACar and AColor parse a
 * condition string of the form type|target|price and keep a counter persisted in PlayerPrefs. An
 * item counts as owned once its counter reaches the target or its type is None. PropertyManager is
 * a lazy singleton that builds one entry per CarUnlock table row from the UnlockTable objects, so
 * TableManager.Load must have run first, because TableManager.Instance is null until then. Its
 * lookups throw KeyNotFoundException for an unknown car or color index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ACar : AProperty {
	public ACar(string unlockCondition,int _id):base()
	{
		string[] ss = unlockCondition.Split (new char[]{ '|' });
		
		// Enum.Parse throws on a name that is not an UnlockType; the price in ss[2] is read only
		// for Gold and PayRMB, so those conditions need three fields.
		unlockType = (UnlockType)Enum.Parse(typeof(UnlockType),ss[0]);
		targetCount = int.Parse (ss[1]);
		if (unlockType == UnlockType.Gold || unlockType == UnlockType.PayRMB) {
			
			goldCount=int.Parse(ss[2]);
		}
		carId = _id;
		base.currentCount = SaveUnlock;
	}
	internal GameEvent OnUnlockOnce;
	internal int carId;
	internal int goldCount;
	internal int SaveUnlock {

		get {
			// Reading also refreshes currentCount, which IsGet compares against targetCount.
			currentCount = PlayerPrefs.GetInt ("Unlock" + carId, 0);
			return currentCount;
		}
		set {
			// Rereads the stored value so PlayerPrefs is written and saved only when the count
			// really changes.
			currentCount = SaveUnlock;
			if (currentCount != value) {
				PlayerPrefs.SetInt ("Unlock" + carId, value);
				PlayerPrefs.Save ();
				currentCount = value;
			}
		}
	}
	public override void UnlockingOnce ()
	{

		// Handlers run before the increment, so they still see the old count.
		if(OnUnlockOnce!=null)
			OnUnlockOnce.Invoke ();

		// The ++ goes through the getter and then the setter, persisting the stored value plus
		// one.
		SaveUnlock++;
	}
	internal UnlockType GetUnlockType{
		get{ return unlockType;}
	}
}
public class AColor : AProperty{
	public AColor(int _carid,int index,string unlockCondition,string _type):base()
	{
		colortype = _type;
		indexid = index;
		string[] ss = unlockCondition.Split (new char[]{ '|' });
		carId = _carid;
		targetCount = int.Parse (ss[1]);
		unlockType = (UnlockType)Enum.Parse(typeof(UnlockType),ss[0]);
		// Unlike ACar, only Gold carries a price here.
		if (unlockType == UnlockType.Gold) {
			UnlockDiamond = int.Parse(ss[2]);
				}
		base.currentCount = SaveUnlock;
	}
	
	internal GameEvent OnUnlockOnce;
	internal int carId;
	internal int indexid;
	private string colortype;
	internal int UnlockDiamond;
	internal int SaveUnlock {
		
		get {
			currentCount = PlayerPrefs.GetInt ("Unlock" + carId + ":" + colortype + ":" + indexid, 0);
			
			// The untyped key is only a read fallback used when the typed key holds 0; writes go
			// to the typed key, so once a count is saved there the fallback stops mattering.
			if (currentCount == 0) {
				currentCount = PlayerPrefs.GetInt ("Unlock" + carId + ":" +  indexid, 0);
			}
			return currentCount;
		}
		set {
			currentCount = SaveUnlock;
			if (currentCount != value) {
				PlayerPrefs.SetInt ("Unlock" + carId + ":" + colortype + ":" + indexid, value);
				PlayerPrefs.Save ();
				currentCount = value;
			}
		}
	}
	public override void UnlockingOnce ()
	{
		
		if(OnUnlockOnce!=null)
			OnUnlockOnce.Invoke ();
		
		SaveUnlock++;
	}
	internal UnlockType GetUnlockType{
		get{
			return unlockType;
		}
	}
}
public abstract class AProperty
{
	protected UnlockType unlockType;
	internal int currentCount;
	internal int targetCount;
	protected AProperty(){}
	public virtual void UnlockingOnce (){
		currentCount++;
	}
	public virtual bool IsGet(){
		// Type None counts as owned whatever the counter holds.
		if (currentCount >= targetCount || unlockType==UnlockType.None) {
			
			return true;
		}
		return false;
	}


}
public class PropertyManager
{
	class AUnlockInfo
	{
		public ACar car;
		public Dictionary<int,AColor> bodycolors = new Dictionary<int,AColor>();
		public Dictionary<int,AColor> roofcolors = new Dictionary<int,AColor>();
	}
	private static PropertyManager _instance;
	Dictionary<int,AUnlockInfo> AllCarinfo = new Dictionary<int, AUnlockInfo>();
	public PropertyManager()
	{
		TextInit ();
	}
	public static PropertyManager Instance
	{
		get{
			if(_instance==null)
			{
				_instance = new PropertyManager();
			}
			return _instance;
		}
	}
	public int GetUnlockCarCount()
	{
		int a = 0;
		foreach (int i in AllCarinfo.Keys)
		{
			if(AllCarinfo[i].car.IsGet())
			{
				a++;
			}
		}
		return a;
	}
	private void TextInit()
	{
		// The first pass creates one entry per row so that the second pass can index AllCarinfo by
		// the same IDs.
		foreach(int i in TableManager.Instance .GetTableIDs(Tables.CarUnlock))
		{
		
			AUnlockInfo tempinfo = new AUnlockInfo()
			{
				
			
				car = ((UnlockTable)TableManager.Instance .GetTableItem(Tables.CarUnlock,i)).Car
			};
			AllCarinfo.Add(i,tempinfo);
		}
		foreach(int i in TableManager.Instance .GetTableIDs(Tables.CarUnlock))
		{
		
			foreach(AColor ac in ((UnlockTable)TableManager.Instance .GetTableItem(Tables.CarUnlock,i)).BodyColors)
			{
			
				AllCarinfo[i].bodycolors.Add(ac.indexid,ac);								
			}
			foreach(AColor ac in ((UnlockTable)TableManager.Instance .GetTableItem(Tables.CarUnlock,i)).RoofColors)
			{
			
				AllCarinfo[i].roofcolors.Add(ac.indexid,ac);								
			}
			
		}
	}
	
	public void UnlockCarOnce(int _carid)
	{
		
		AllCarinfo[_carid].car.UnlockingOnce ();
	}
	public void UnlockBodyColorOnce(int _carid,int index)
	{		
		AllCarinfo[_carid].bodycolors[index].UnlockingOnce ();
	}
	public void UnlockRoofColorOnce(int _carid,int index)
	{		
		AllCarinfo[_carid].roofcolors[index].UnlockingOnce ();
	}
	public ACar GetCarInfo(int id)
	{
		return AllCarinfo [id].car;
	}
	public Dictionary<int,int> GetAllCarUnlockNeedGoldCount()
	{
		Dictionary<int,int> temp = new Dictionary<int, int>() ;
		foreach(KeyValuePair<int,AUnlockInfo> ab in AllCarinfo)
		{
			// Only cars that are still locked and priced in gold appear, mapped from car ID to
			// price.
			if( !ab.Value.car.IsGet() && ab.Value.car.GetUnlockType==UnlockType.Gold )
			{
				temp.Add(ab.Key,ab.Value.car.goldCount);
			}
		}
		return temp;
	}
	public AColor GetBodyColorInfo(int id,int index)
	{
		return AllCarinfo [id].bodycolors [index];
	}
	public AColor GetRoofColorInfo(int id,int index)
	{
		return AllCarinfo [id].roofcolors [index];
	}
	public bool IsGetThisCar(int id)
	{
		if(AllCarinfo[id].car.IsGet())
		{
			return true;
		}
		return false;
	}
	public bool IsGetBodyColor(int id,int index)
	{
		if(AllCarinfo[id].bodycolors[index].IsGet())
		{
			return true;
		}
		return false;
	}
	public bool IsGetRoofColor(int id,int index)
	{
		if(AllCarinfo[id].roofcolors[index].IsGet())
		{
			return true;
		}
		return false;
	}
}
