/*
 * A pickup that boosts only the player; an enemy that touches it just uses it up.
 */
using UnityEngine;

internal class ASpeedUp : AItem
{
    internal override void ItemEffect(AGameRole player)
    {
        if (player.MyType == PlayerType.Player)
            player.SpeedUp();
    }
    internal override float GetDropWeight()
    {
        return GameDefine.Item_Speed_Weight;
    }
}
