/*
 * Pools copies of one template GameObject. New copies are instantiated from it, handed-out copies
 * are activated, and returned ones are deactivated so they can be handed out again.
 */
using UnityEngine;

/// <summary>
/// GameObject管理器
/// </summary>
class GameObjectManager : AObjectManager<GameObject>
{
    internal int id;
    private static int indexManager = 0;
    private int index;
    protected GameObject template;
    public GameObjectManager(GameObject template) 
    {
        // The static counter gives each manager a distinct id in construction order, starting at
        // 0.
        id = indexManager++;
        this.template = template;
    }

    internal GameObject Creat(Transform parent) {
        GameObject temp = Creat();
        // Reparents whatever the base Creat returns, whether new or reused.
        temp.transform.parent = parent;
        return temp;
    }
    /// <summary>
    /// 创建
    /// </summary>
    /// <returns></returns>
    protected override GameObject CreatNew()
    {
        return MonoBehaviour.Instantiate(template);
    }

    /// <param name="obj"></param>
    protected override void OnCreatObject(GameObject obj)
    {
        obj.SetActive(true);
        
    }

    /// <param name="obj"></param>
    protected override void OnDestoryObject(GameObject obj)
    {
        obj.SetActive(false);

    }
}
