internal class ACarriage : AItem
{
    internal override float GetDropWeight()
    {
        return GameDefine.Item_Carriage_Weight;
    }
    internal override void ItemEffect(AGameRole player)
    {
        player.ADDBody();
    }
}
