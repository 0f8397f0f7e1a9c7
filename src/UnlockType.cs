/// <summary>
/// 车与颜色的解锁方式，配置表里以名字书写
/// </summary>
public enum UnlockType
{
    None,
    Gold,
    PayRMB,
    LookVideo,
    PayDiamond,
    RateApp,
    ShareInternet
}
