/*
 * Base for pooled scene objects. Each object knows the EntityManager that owns it. When destroyed,
 * it is deactivated, detached from its spawner and parent, and handed back to that manager, so
 * SetManager must come before DestroyEntity.
 */
using UnityEngine;

internal abstract class AEntity : MonoBehaviour
{
    internal abstract void Init();

    private EntityManager entityManager;
    internal EntitySpawner mySpawner;
    internal void DestroyEntity()
    {
        gameObject.SetActive(false);
        if (mySpawner != null)
        {
            mySpawner.Disconnect();
            mySpawner = null;
        }
        transform.parent = null;
        GetManager().Destory(this);
    }
    internal void SetManager(EntityManager manager)
    {
        entityManager = manager;
    }
    protected EntityManager GetManager()
    {
        return entityManager;
    }
}
