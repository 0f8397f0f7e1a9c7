/*
 * A pickup that heals only the player; an enemy that touches it just uses it up.
 */
using UnityEngine;

internal class ARecovery : AItem
{
    internal override void ItemEffect(AGameRole player)

    {
        if (player.MyType == PlayerType.Player)
        {
            player.RecoveryHp();
        }
    }
    internal override float GetDropWeight()
    {
        return GameDefine.Item_Repair_Weight;
    }
}
