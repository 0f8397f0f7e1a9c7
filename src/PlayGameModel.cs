/// <summary>
/// 游戏玩法，保存为整数，默认0为普通模式
/// </summary>
public enum PlayGameModel
{
    Normal = 0,
    Snake = 1
}
