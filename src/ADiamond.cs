internal class ADiamond : AItem
{
    internal override float GetDropWeight()
    {
        return GameDefine.Item_Gold_Weight;
    }
    internal override void ItemEffect(AGameRole player)
    {
        // Only the human player is credited. AI pickups just consume the item.
        if (player.MyType == PlayerType.Player)
        {
            GameSave.Instance.DiamondCount++;
            TaskManager.Instance.OnGetADiamond();
        }
    }
}
