/// <summary>
/// 动画特性，BasicTween以0判断Once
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
