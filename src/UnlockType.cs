/// <summary>
/// 车与颜色的解锁方式，配置表里以名字书写
/// </summary>
public enum UnlockType
{
    None,
    Gold,
    PayRMB,
    LookVideo,
    /// <summary>
    /// 用钻石购买：与Gold是同一种解锁，配置表可写任一名字
    /// </summary>
    PayDiamond = Gold,
    RateApp = 4,
    ShareInternet
}
