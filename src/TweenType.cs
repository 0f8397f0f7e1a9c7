/// <summary>
/// 动画特性
/// </summary>
public enum TweenType
{
    Once = 0,
    Loop,
    PingPong
}

/// <summary>
/// 动画类型
/// </summary>
public enum TweenObjType
{
    Position,
    Rotation,
    Scale
}
