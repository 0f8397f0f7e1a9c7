/*
 * Holds at most one item spawned at this spot. It creates one only while none exists and item
 * creation is on. It lets go by destroying the item (Clean) or by just forgetting it (Disconnect).
 */
using UnityEngine;

public class EntitySpawner : MonoBehaviour {
    [SerializeField]
    private AEntity aEntity;

    internal void Show(int id) {
        if(aEntity == null && ItemManager.Instance.IsCanCreat) {
            aEntity = ItemManager.Instance.Creat(id,transform.position, Vector3.zero);
            // Links the new item back to this spawner.
            aEntity.mySpawner = this;
        }
    }

    internal void Clean() {
        if(aEntity != null) {
            aEntity.DestroyEntity();
            aEntity = null;
        }
    } 

    internal void Disconnect() {
        if (aEntity != null) {
            aEntity = null;
        }

    }
}
