/// <summary>
/// 可以拾取道具的角色
/// </summary>
internal interface IItemAchieve
{
}
