/// <summary>
/// 移动与转向指令的来源：玩家的摇杆、点击屏幕，或AI
/// </summary>
internal interface IController
{
    float GetMoveThrottle();
    float GetRotateY();
}
