/*
 * Drives a car rigidbody from an IController. Throttle becomes a forward-only move order, and the
 * controller's Y rotation becomes a yaw order; both are zero while no controller is set. The base
 * class's local velocity change is mapped back to world axes and applied as acceleration. Yaw is
 * scaled by forward speed, so a stopped car does not turn and a reversing car turns the other way.
 */
using UnityEngine;

/// <summary>
/// 车的位置控制组件
/// </summary>
public class CarMovement : AMovement
{
    public class Wheel
    {
        /// <summary>
        /// 车轮线速度
        /// </summary>
        public float lintVelocity;
        bool havePower;
        float grip = 0.9f;

        internal float GetWheelGrip(float velocity)
        {
            return 1;
        }

        internal float SpeedUp(float accelerate)
        {
            return lintVelocity;
        }

        /// <summary>
        /// 得到当速度角度变化时前进方向
        /// </summary>
        /// <param name="velocity">speed.</param>
        /// <param name="angle">Angle change</param>
        internal float SpeedFit(float velocity, float angle)
        {
            return lintVelocity;
        }
    }

    internal override Vector3 TurnOrder
    {
        get
        {
            if (controller == null)
            {
                return Vector3.zero;
            }
            var result = Vector3.up * controller.GetRotateY();
            if (GetComponent<AGameRole>() == PlayerInfo.Instance.CurretPlayer)
            {

            }
            return result;
        }
    }

    internal override Vector3 MoveOrder
    {
        get
        {
            if (controller == null)
            {
                return Vector3.zero;
            }
            return Vector3.forward * controller.GetMoveThrottle();
        }
    }

    internal float GetFrontWheelGrip()
    {
        return 1f;
    }

    internal override Vector3 GetTurnAccelerate()
    {
        var result = Vector3.zero;

        if (TurnOrder.y > 0)
        {
            result += Vector3.up * maxTurnAngularVelocity.yUp * TurnOrder.y;
        }
        else if (TurnOrder.y < 0)
        {
            result += Vector3.up * maxTurnAngularVelocity.yDown * TurnOrder.y;
        }

        // The factor is forward speed divided by 8.333333. At that speed, turn acceleration equals
        // maxTurnAngularVelocity times the order. At half that speed, with order 1 and yUp 90, it
        // gives 45.
        var factor = LocalVelocity.z / 8.333333f;
        result *= factor;

        return result;
    }

    internal override void Init()
    {

    }

    internal override void UpdateTurn(float deltaTime)
    {
        // Applied as acceleration, so the rigidbody's mass does not matter. The value is scaled by
        // the frame delta first.
        Rigidbody.AddTorque(GetTurnAccelerate() * deltaTime, ForceMode.Acceleration);
    }

    internal override void UpdateVelocity(float deltaTime)
    {
        // The local change is rebuilt along the current right, up and forward axes, because
        // AddForce expects world space.
        var velocityChange = GetAllLocalVelocityChange();
        var velocityDir = Vector3.zero;
        velocityDir += transform.right * velocityChange.x;
        velocityDir += transform.up * velocityChange.y;
        velocityDir += transform.forward * velocityChange.z;
        Rigidbody.AddForce(velocityDir, ForceMode.Acceleration);
    }
}
