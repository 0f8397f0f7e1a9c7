/*
 * Steers by screen half: while the primary button or a touch is held, the left half gives yaw -1
 * and the right half +1, and zero otherwise. Throttle is always full.
 */
using UnityEngine;

/// <summary>
/// 点击屏幕控制组件
/// </summary>
public class ScreenClick : MonoBehaviour, IController
{


    float rotateSpeed;
    Vector3 lastRotation;
    Vector3 nowRotate;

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
        // An inactive object gives no steering, whatever Update set last.
        if (gameObject.activeInHierarchy == false)
            return 0;
        lastRotation = nowRotate;
        nowRotate.y = rotateSpeed;
        return nowRotate.y;
    }
    public float GetRotateZ()
    {
        return 0;
    }


    void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
        {
            // The comparison uses integer division, and the exact middle counts as the right half.
            if (Input.mousePosition.x < Screen.width / 2)
            {
                rotateSpeed = -1;
            }
            else
            {
                rotateSpeed = 1;
            }

        }
        else
        {
            rotateSpeed = 0;
        }
    }
}
