/*
 * Creates and destroys pickup items through one EntityManager per item prefab, using the prefab's
 * index in the serialized array as its id. Creation can be switched off as a whole, which also
 * destroys every live item. Create and destroy events let other code track items. Spawners ask it
 * for a random item id that suits the current game mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 物品管理器
/// </summary>
public class ItemManager : MonoBehaviour
{
    private static ItemManager _instance;
    /// <summary>
    /// 全局访问入口
    /// </summary>
    internal static ItemManager Instance
    {
        get
        {
            return _instance;
        }
    }


    private Dictionary<int, EntityManager> managers;

    [SerializeField]
    AItem[] items;
   
    /// <summary>
    /// 所有单位重量之和,即出现物品的总和
    /// </summary>
    private float itemAllWeight;
    private bool isCanCreat;

    internal GameEvent OnDestroyADiamonds;
    internal GameEvent OnCreatADiamonds;

    private void Awake()        
    {
        // The first instance becomes the global one; later instances still build their own pools.
        if (_instance == null)
        {
            _instance = this;
        }
       
        managers = new Dictionary<int, EntityManager>();
        itemAllWeight = 0;
        // Sums every item's drop weight while building the pools, so items[i] is served by the
        // manager under key i.
        for (int i = 0; i < items.Length; i++)
        {
            itemAllWeight += items[i].GetDropWeight();
            managers.Add(i, new EntityManager(items[i]));
        }
    }

    /// <summary>
    /// Normal mode yields id 0 or 1 and Snake mode 0 or 2, each with equal chance, since the
    /// integer Random.Range excludes its upper bound.
    /// </summary>
    internal int GetRoundItemID() {
        List<int> ids = null;
        switch (GameSave.Instance.PlayGameModel) {
            case PlayGameModel.Normal:
                ids = new List<int>() { 0, 1 };
                break;
            case PlayGameModel.Snake:
                ids = new List<int>() { 0, 2 };
                break;
        }
        int index = UnityEngine.Random.Range(0, ids.Count);
         
        return ids[index];
    }

    void Start() {
 
    }

    void Update() {
       
    }
    #region public
    internal List<AItem> InUseItems(int id) {
        return managers[id].inUse.ConvertAll((AEntity aEntity) => {
            return (AItem)aEntity;
        });
    }
    /// <summary>
    /// 创建物品
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="rotation"></param>
    internal AItem Creat(int id, Vector3 position, Vector3 angles) 
    {
        // Returns null while creation is off, so callers must check the result.
        if (!IsCanCreat) return null;
        AItem temp = (AItem)managers[id].Creat(transform, position,angles);
        // Stamping the id lets Destory return the item to the right manager.
        temp.id = id;
        if (OnCreatADiamonds != null) {
            OnCreatADiamonds();
        }
        return temp;
    }

    public int ItemTypeCount {
        get {
            return items.Length;
        }
    }

    internal AItem Creat(int id, Transform parent, Vector3 pos, Vector3 angles) {
        AItem temp = Creat(id, pos, angles);
        if (temp != null) temp.transform.parent = parent;
        return temp;
    }
    internal AItem Creat(int id, Vector3 position, Vector3 angles,Vector3 velocity) {
        return Creat(id,position,angles);
    }
    /// <summary>
    /// 销毁物品
    /// </summary>
   internal void Destory(AItem entity)
    {
        if (OnDestroyADiamonds != null) {
            OnDestroyADiamonds();
        }
        managers[entity.id].Destory(entity);
    }
    internal void DestroyAll() {
        foreach(var id in managers.Keys) {
            // Iterates a copy, so items leaving inUse while being destroyed cannot break the
            // enumeration.
            foreach (var item in new List<AEntity>(managers[id].inUse)) {
                item.DestroyEntity();
            }
        }
    }

    private static Converter<AEntity, AItem> de;
    internal int GetActiveCount(int id) {
        int count = 0;
        // Counts only items active in the hierarchy; in-use items under an inactive parent are
        // skipped.
        foreach(var item in InUseItems(id)) {
            if(item.gameObject.activeInHierarchy) {
                count++;
            }
        }
        return count;
    }
    #endregion

    #region set/get
    internal bool IsCanCreat {
        get {
            return isCanCreat;
        }

        set {
            // Acts only on a real change. Switching off destroys all live items before the flag
            // drops.
            if(isCanCreat != value) {
              
                if(!value) DestroyAll();
                isCanCreat = value;
            }
        }
    }
    #endregion
}
