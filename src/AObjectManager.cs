using System.Collections.Generic;

/// <summary>
/// 对象池：归还的对象留在池中，下次创建时复用
/// </summary>
abstract class AObjectManager<T> where T : class
{
    /// <summary>
    /// 正在使用的对象
    /// </summary>
    internal List<T> inUse = new List<T>();
    private Stack<T> unUse = new Stack<T>();

    /// <summary>
    /// 取出一个对象，池空时新建
    /// </summary>
    internal T Creat()
    {
        T obj = unUse.Count > 0 ? unUse.Pop() : CreatNew();
        inUse.Add(obj);
        OnCreatObject(obj);
        return obj;
    }

    /// <summary>
    /// Only an object in use goes back to the pool, so returning one twice pools it once.
    /// </summary>
    internal void DestoryObject(T obj)
    {
        if (inUse.Remove(obj))
        {
            unUse.Push(obj);
            OnDestoryObject(obj);
        }
    }

    protected abstract T CreatNew();

    protected abstract void OnCreatObject(T obj);

    protected abstract void OnDestoryObject(T obj);
}
