/*
 * Returns constant orders: full throttle and zero on every steering and side axis, so a car driven
 * by it goes straight ahead.
 */
using UnityEngine;


/// <summary>
/// 车的自动驾驶控制组件
/// </summary>
public class AutoContrrol : MonoBehaviour, IController
{
    public float GetMoveHorizontal()
    {
        return 0;
    }

    public float GetMoveThrottle()
    {
        return 1;
    }

    public float GetMoveVertical()
    {
        return 0;
    }

    public float GetRotateX()
    {
        return 0;
    }

    public float GetRotateY()
    {
        return 0;
    }

    public float GetRotateZ()
    {
        return 0;
    }
}
