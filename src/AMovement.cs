/*
 * Drives a rigidbody vehicle from per-axis limits. Subclasses supply move and turn orders and
 * apply forces, while this class turns the limits into a local-space velocity change. Each frame,
 * unless TimeScale.HangUp is set, Update calls UpdateTurn and then UpdateVelocity with the frame
 * delta. The velocity change combines Accelerate, which fades out as speed nears the limit in the
 * ordered direction, with Decelerate, which brakes any axis with no order, with motion opposite
 * the order, or with speed beyond the limit.
 */
using UnityEngine;
using System;

/// <summary>
/// Simulates physical movement of a vehicle through space.
/// </summary>
/// inherit from monobehavior
[RequireComponent(typeof(Rigidbody))]
public abstract class AMovement : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// Holds one value for the positive (Up) and one for the negative (Down) direction of each
    /// local axis. Down values are stored as magnitudes and negated where they are used.
    /// </summary>
    [Serializable]
    public class Direction
    {
        public float xDown, xUp, yUp, yDown;
        /// <summary>
        /// 选中物体z轴最大速度
        /// </summary>
        public float zUp = 10;
        /// <summary>
        /// 选中物体z轴最小速度
        /// </summary>
        public float zDown = 10;

        /// <summary>
        /// Arguments go in the order xUp, xDown, yUp, yDown, zUp, zDown, the same order the array
        /// constructor reads.
        /// </summary>
        public Direction(float xUp, float xDown, float yUp, float yDown, float zUp, float zDown)
        {
            this.zUp = zUp;
            this.zDown = zDown;
            this.xDown = xDown;
            this.xUp = xUp;
            this.yUp = yUp;
            this.yDown = yDown;
        }

        /// <summary>
        /// Needs at least six elements in the same order as the other constructor. A shorter array
        /// throws IndexOutOfRangeException.
        /// </summary>
        public Direction(float[] points)
        {
            this.xUp = points[0];
            this.xDown = points[1];

            this.yUp = points[2];
            this.yDown = points[3];

            this.zUp = points[4];
            this.zDown = points[5];
        }
    }

    /// <summary> source of the move and turn orders </summary>
    internal IController controller;

    //maximum velocity in local space
    public Direction maxVelocity = new Direction(0, 0, 0, 0, 20, 10);// the skills of play car

    /// <summary>
    /// acceleration at maximum speed in local space
    /// </summary>
    public Direction accelerate = new Direction(0, 0, 0, 0, 10, 5);

    //deceleration when moving in local space (when no new force is applied)
    public Direction decelerate = new Direction(10, 10, 10, 10, 1, 1);

    //maximum turn angular velocity in local space
    public Direction maxTurnAngularVelocity = new Direction(0, 0, 90, 90, 0, 0);

    //accessors
    // component for rigidbody
    protected Rigidbody mRigidbody;

    /// <summary> rigidbody of the gameobject </summary>
    internal Rigidbody Rigidbody
    {
        get
        {
            // Cached on first access, so GetComponent runs only once. RequireComponent keeps a
            // Rigidbody on the object.
            if (mRigidbody == null)
            {
                mRigidbody = GetComponent<Rigidbody>();
            }
            return mRigidbody;
        }
    }

    /// <summary>
    /// velocity relative to world space (as a direction * speed vector)
    /// </summary>
    public Vector3 Velocity { get { return this.Rigidbody.velocity; } }

    public Vector3 TurnVelocity { get { return this.Rigidbody.angularVelocity; } }

    //accessors
    /// <summary>
    /// 在自身参考系的线速度(x, y, z)
    /// </summary>
    public Vector3 LocalVelocity
    {
        get
        {
            // Projects world velocity onto this object's own axes. Yawed 90 degrees right and
            // moving at world (0, 0, 5), the object gets local (-5, 0, 0).
            return new Vector3(
              Vector3.Dot(this.Velocity, this.transform.right),
              Vector3.Dot(this.Velocity, this.transform.up),
              Vector3.Dot(this.Velocity, this.transform.forward));
        }
    }

    /// <summary> The maximum local line velocity of the vehicle. </summary>
    public Vector3 MaxLocalVelocity
    {
        get
        {
            // For each axis, gives the limit in the ordered direction with its sign: Up for a
            // positive order, minus Down for a negative one, and 0 with no order. A throttle of 1
            // with zUp 20 gives z = 20.
            var moveInput = MoveOrder;

            var result = new Vector3(
              moveInput.x > 0 ? maxVelocity.xUp : moveInput.x < 0 ? -maxVelocity.xDown : 0,
              moveInput.y > 0 ? maxVelocity.yUp : moveInput.y < 0 ? -maxVelocity.yDown : 0,
              moveInput.z > 0 ? maxVelocity.zUp : moveInput.z < 0 ? -maxVelocity.zDown : 0);

            return result;
        }
    }

    /// <summary> The percentage of the velocity relative to the maximum velocity. </summary>
    protected Vector3 VelocityRate
    {
        get
        {
            // Each rate is local speed divided by the limit for that sign, so the rate keeps the
            // velocity's sign. Local z of -5 with zDown 10 gives -0.5.
            var yAxisRate = 0f;
            var XAxisRate = 0f;
            var zAxisRate = 0f;
            var localVelocity = LocalVelocity;

            if (localVelocity.x > 0)
            {
                XAxisRate = localVelocity.x / maxVelocity.xUp;
            }
            else if (localVelocity.x < 0)
            {
                XAxisRate = localVelocity.x / maxVelocity.xDown;
            }

            if (localVelocity.y > 0)
            {
                yAxisRate = localVelocity.y / maxVelocity.yUp;
            }
            else if (localVelocity.y < 0)
            {
                yAxisRate = localVelocity.y / maxVelocity.yDown;
            }

            if (localVelocity.z > 0)
            {
                zAxisRate = localVelocity.z / maxVelocity.zUp;
            }
            else if (localVelocity.z < 0)
            {
                zAxisRate = localVelocity.z / maxVelocity.zDown;
            }

            return new Vector3(XAxisRate, yAxisRate, zAxisRate);
        }
    }

    /// <summary> Acceleration of relative maximum speed. </summary>
    protected virtual Vector3 Accelerate
    {
        get
        {
            // The base acceleration follows the sign of the order. If the velocity already runs
            // that way, it is scaled by 1 minus the speed rate clamped to [0, 1]. With
            // accelerate.zUp 10 at local z 10 of a 20 limit, the rate is 0.5 and the result is 5;
            // at or above the limit it is 0.
            var velocityRate = VelocityRate;

            var localVelocity = LocalVelocity;

            var xAxisAccelerate = 0f;
            var yAxisAccelerate = 0f;
            var zAxisAccelerate = 0f;

            if (MoveOrder.x > 0)
            {
                xAxisAccelerate = accelerate.xUp;
            }
            else if (MoveOrder.x < 0)
            {
                xAxisAccelerate = -accelerate.xDown;
            }
            // A product of zero or less means standing still or moving against the order, and then
            // full acceleration is kept.
            if (localVelocity.x * xAxisAccelerate > 0)
            {
                xAxisAccelerate = xAxisAccelerate * (1 - Mathf.Max(Mathf.Min(Mathf.Abs(velocityRate.x), 1), 0));
            }

            if (MoveOrder.y > 0)
            {
                yAxisAccelerate = accelerate.yUp;
            }
            else if (MoveOrder.y < 0)
            {
                yAxisAccelerate = -accelerate.yDown;
            }
            if (localVelocity.y * yAxisAccelerate > 0)
            {
                yAxisAccelerate = yAxisAccelerate * (1 - Mathf.Max(Mathf.Min(Mathf.Abs(velocityRate.y), 1), 0));
            }

            if (MoveOrder.z > 0)
            {
                zAxisAccelerate = accelerate.zUp;
            }
            else if (MoveOrder.z < 0)
            {
                zAxisAccelerate = -accelerate.zDown;
            }
            if (localVelocity.z * zAxisAccelerate > 0)
            {
                zAxisAccelerate = zAxisAccelerate * (1 - Mathf.Max(Mathf.Min(Mathf.Abs(velocityRate.z), 1), 0));
            }

            return new Vector3(xAxisAccelerate, yAxisAccelerate, zAxisAccelerate);
        }
    }

    /// <summary> Model the system of deceleration in speed (subtracting method should be an analytical method). </summary>
    protected virtual Vector3 Decelerate
    {
        get
        {
            // An axis is braked when (limit - velocity) and -velocity share a sign. With limit 20:
            // velocity 25 or -5 is braked, and 10 is not. With no order the limit is 0, so any
            // nonzero velocity is braked.
            var velocityRate = VelocityRate;

            var xDecelerate = 0f;
            var yDecelerate = 0f;
            var zDecelerate = 0f;

            var localVelocity = LocalVelocity;

            var maxLocalVelocity = MaxLocalVelocity;

            if ((maxLocalVelocity.x - localVelocity.x) * -localVelocity.x > 0)
            {
                // The brake opposes the velocity, using the Up or Down value chosen by the
                // velocity's sign. It is scaled by 0.5 + 0.5 * rate squared, so it runs at half
                // strength near rest and full strength at the limit. decelerate.zUp 1 at rate 0.5
                // gives -0.625.
                if (velocityRate.x > 0)
                {
                    xDecelerate -= decelerate.xUp;
                }
                else if (velocityRate.x < 0)
                {
                    xDecelerate += decelerate.xDown;
                }

                xDecelerate *= 0.5f + 0.5f * Mathf.Pow(velocityRate.x, 2);

                if (velocityRate.x == 0)
                {
                    xDecelerate = -localVelocity.x;
                }
            }

            if ((maxLocalVelocity.y - localVelocity.y) * -localVelocity.y > 0)
            {
                if (velocityRate.y > 0)
                {
                    yDecelerate -= decelerate.yUp;
                }
                else if (velocityRate.y < 0)
                {
                    yDecelerate += decelerate.yDown;
                }

                yDecelerate *= 0.5f + 0.5f * Mathf.Pow(velocityRate.y, 2);

                if (velocityRate.y == 0)
                {
                    yDecelerate = -localVelocity.y;
                }
            }

            if ((maxLocalVelocity.z - localVelocity.z) * -localVelocity.z > 0)
            {
                if (velocityRate.z > 0)
                {
                    zDecelerate -= decelerate.zUp;
                }
                else if (velocityRate.z < 0)
                {
                    zDecelerate += decelerate.zDown;
                }

                zDecelerate *= 0.5f + 0.5f * Mathf.Pow(velocityRate.z, 2);

                if (velocityRate.z == 0)
                {
                    zDecelerate = -localVelocity.z;
                }
            }

            return new Vector3(xDecelerate, yDecelerate, zDecelerate);
        }
    }


    internal abstract Vector3 TurnOrder { get; }

    /// <summary> The yaw, pitch, and roll order values ​​are all (-1, 1). </summary>
    internal abstract Vector3 MoveOrder { get; }

    /// <summary>
    /// 得到线速度变化
    /// </summary>
    /// <returns></returns>
    internal virtual Vector3 GetAllLocalVelocityChange()
    {
        // Per axis, if brake and acceleration have opposite signs, only the brake is used;
        // otherwise they add. Ordering forward while rolling back at -5 (zDown limit 10) gives
        // acceleration 10 plus brake 0.625, which is 10.625.
        var xAxisVelocityChange = 0f;
        var yAxisVelocityChange = 0f;
        var zAxisVelocityChange = 0f;

        var accelerate = Accelerate;
        var decelerate = Decelerate;

        if (decelerate.x * accelerate.x < 0)
        {
            xAxisVelocityChange = decelerate.x;
        }
        else
        {
            xAxisVelocityChange = decelerate.x + accelerate.x;
        }

        if (decelerate.y * accelerate.y < 0)
        {
            yAxisVelocityChange = decelerate.y;
        }
        else
        {
            yAxisVelocityChange = decelerate.y + accelerate.y;
        }

        if (decelerate.z * accelerate.z < 0)
        {
            zAxisVelocityChange = decelerate.z;
        }
        else
        {
            zAxisVelocityChange = decelerate.z + accelerate.z;
        }

        return new Vector3(xAxisVelocityChange, yAxisVelocityChange, zAxisVelocityChange);
    }

    /// <summary>
    /// Returns the angular acceleration obtained at the current rotational angular velocity.
    /// </summary>
    /// <returns></returns>
    internal abstract Vector3 GetTurnAccelerate();

    /// <summary>
    /// Update speed.
    /// </summary>
    /// <param name="deltaTime">Delta time.</param>
    internal abstract void UpdateVelocity(float deltaTime);

    /// <summary>
    /// Update the turn.
    /// </summary>
    /// <param name="deltaTime">Delta time.</param>
    internal abstract void UpdateTurn(float deltaTime);


    /// <summary>
    /// Zeroes both rigidbody velocities before the subclass Init, so the vehicle starts at rest.
    /// </summary>
    internal void InitMovement()
    {
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        Init();
    }

    internal abstract void Init();
    /// <summary>
    /// Turning is applied before velocity. While TimeScale.HangUp is true, neither runs and no
    /// forces are added.
    /// </summary>
    protected virtual void Update()
    {
        if (!TimeScale.HangUp)
        {
            UpdateTurn(Time.deltaTime);
            UpdateVelocity(Time.deltaTime);
        }
    }
}
