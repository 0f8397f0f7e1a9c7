/*
 * Pools boom effects by prefab. Awake registers one EntityManager for each entry of the serialized
 * effect array, keyed by array index. Creat, Destory and DestoryAll take effects from and return
 * them to those pools while raising the create and destroy events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    private static EffectManager _instance;
    private Dictionary<int, EntityManager> managers;
    [SerializeField]
    private ABoomEffect[] effect;

    /// <summary>
    /// 销毁的时候调用的事件
    /// </summary>
    internal GameEvent OnDestroyAEffect;
    /// <summary>
    /// 创建的时候调用的函数
    /// </summary>
    internal GameEvent OnCreatAEffect;

    public EffectManager()
    {

    }

    public static EffectManager Instance
    {
        get
        {
            return _instance;
        }
    }
    private void Awake()
    {
        // Only the first instance to wake becomes the singleton, but every instance still builds
        // its own pools.
        if (_instance == null)
        {
            _instance = this;
        }
        managers = new Dictionary<int, EntityManager>();
        for (int i = 0; i < effect.Length; i++)
        {
            managers.Add(i, new EntityManager(effect[i]));
        }
    }
    internal ABoomEffect Creat(int id, Vector3 position, Vector3 angles)
    {
        // The id is the index into the effect array; an id outside it throws KeyNotFoundException.
        ABoomEffect entity = (ABoomEffect)managers[id].Creat(transform, position, angles);
        entity.id = id;
        if (OnCreatAEffect != null) 
        {
            OnCreatAEffect();
        }
        return entity;
    }
    internal ABoomEffect Creat(int id, Vector3 position, Vector3 angles, Vector3 velocity)
    {
        return Creat(id, position, angles);
    }
    internal void Destory(ABoomEffect entity)
    {
        if (OnDestroyAEffect !=null) 
        {
            OnDestroyAEffect();
        }
        entity.DestroyEntity();
    }

    internal void DestoryAll()
    {
        foreach (var item in managers.Keys)
        {
            // InUseEffect returns a new converted list, so destroying entries does not change the
            // collection being iterated.
            foreach (var each in InUseEffect(item))
            {
                Destory(each);
            }
        }
    }
    internal List<ABoomEffect> InUseEffect(int id)
    {
        return managers[id].inUse.ConvertAll(new Converter<AEntity, ABoomEffect>((AEntity aEntity) => (ABoomEffect)aEntity));
    }
}
