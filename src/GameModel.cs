/// <summary>
/// 操作方式，GameSave以2为默认值读取，所以摇杆为2
/// </summary>
public enum GameModel
{
    ScreenClick = 1,
    ScreenJoystick = 2
}
