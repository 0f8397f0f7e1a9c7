/*
 * Fills a scene section's item spawners with random items and clears them again.
 */
using System;
using UnityEngine;

public class ScenePart : MonoBehaviour
{
    public void Init() {
        var spawners = GetComponentsInChildren<EntitySpawner>();
        foreach (var tp in spawners) {
            // Each spawner rolls on its own. With Item_total_Weight at 0.3, about 30% of spawners
            // get an item.
            if (UnityEngine.Random.value < GameDefine.Item_total_Weight) {
               int id = ItemManager.Instance.GetRoundItemID();
                tp.Show(id);
            }
        }
    }

    public void Clean() {
        var spawners = GetComponentsInChildren<EntitySpawner>();
        foreach (var tp in spawners) {
             tp.Clean();
        }
        // Also destroys active items under this part that no spawner holds.
        var items = GetComponentsInChildren<AItem>();
        foreach (var item in items) {
            item.DestroyEntity();
        }
    }
}
