using UnityEngine;

/// <summary>
/// AEntity的对象池，模板的副本在池中复用
/// </summary>
class EntityManager : AObjectManager<AEntity>
{
    private AEntity template;

    public EntityManager(AEntity template)
    {
        this.template = template;
    }

    /// <summary>
    /// Places the entity under parent at the given world pose, then activates it and calls Init.
    /// </summary>
    internal AEntity Creat(Transform parent, Vector3 position, Vector3 angles)
    {
        AEntity entity = Creat();
        entity.transform.parent = parent;
        entity.transform.position = position;
        entity.transform.eulerAngles = angles;
        entity.SetManager(this);
        entity.gameObject.SetActive(true);
        entity.Init();
        return entity;
    }

    internal void Destory(AEntity entity)
    {
        DestoryObject(entity);
    }

    protected override AEntity CreatNew()
    {
        return Object.Instantiate(template);
    }

    protected override void OnCreatObject(AEntity obj)
    {
    }

    protected override void OnDestoryObject(AEntity obj)
    {
        obj.gameObject.SetActive(false);
    }
}
