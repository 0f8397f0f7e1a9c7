/*
 * Steers a computer-driven car by handing steering and throttle values to the CarMovement on the
 * same object. Throttle is full only while the target is active in the hierarchy. Steering is a
 * signed value taken from the horizontal angle to an aim point in this car's local space. In Snake
 * mode, when the target has at least as many body segments as this car, the aim point becomes the
 * nearest in-use item, or a point away from the target once it is within 30 units.
 */
using UnityEngine;


public class AIController : MonoBehaviour, IController
{
    Vector3 owPosition;
    public Transform target;
    // Use this for initialization
    void Start()
    {
        // From here on, CarMovement's TurnOrder and MoveOrder read from this object. Until Start
        // runs, both orders are zero.
        GetComponent<CarMovement>().controller = this;
    }

    public float GetMoveHorizontal()
    {
        return 0;
    }

    public float GetMoveThrottle()
    {
        if (target != null && target.gameObject.activeInHierarchy)
        {
            return 1;
        }
        return 0;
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
        // The result is the horizontal angle divided by 90. Vector3.Angle gives 0 to 180, so the
        // result lies in [-2, 2]: an aim point 45 degrees to the right gives 0.5, and one straight
        // behind gives 2 in magnitude.
        if (GameSave.Instance.PlayGameModel == PlayGameModel.Snake && target != null)
        {
            var items = ItemManager.Instance.InUseItems(2);

            // When the target is as long as this car or longer, this car goes for items instead of
            // the target.
            if (target.GetComponent<AGameRole>().GetBodyCount() >= GetComponent<AGameRole>().GetBodyCount())
            {
                Transform tempTarget = null;

                // The first item is taken whatever its distance. Each later item within 200 units
                // replaces the current pick if it is nearer.
                foreach (var item in items)
                {
                    if (!tempTarget)
                    {
                        tempTarget = item.transform;
                        continue;
                    }

                    float distance = Vector3.Distance(item.transform.position, transform.position);
                    float temp = Vector3.Distance(tempTarget.transform.position, transform.position);
                    if (distance > 200)
                    {
                        continue;
                    }

                    if (temp > distance)
                    {
                        tempTarget = item.transform;
                    }
                }

                // With no items in use, there is no steering.
                if (!tempTarget)
                {
                    return 0;
                }
                Vector3 tempPos = transform.InverseTransformPoint(tempTarget.position);
                if (30 > Vector3.Distance(transform.position, target.position))
                {
                    // Within 30 units of the target, the aim becomes the direction from the target
                    // to this car, in local axes, so the car turns away from the target.
                    tempPos = transform.InverseTransformDirection(transform.position - target.position);
                }

                if (Vector3.Angle(Vector3.forward, tempPos) > 60)
                {

                }

                // Only the XZ part of the aim counts. For example, tempPos (1, 0, 1) gives 45
                // degrees, and its positive x gives 0.5.
                float fangle = Vector3.Angle(Vector3.forward, new Vector3(tempPos.x, 0, tempPos.z));
                return Mathf.Sign(tempPos.x) * fangle / 90;
            }
            else
            {
                //此处坐标系为自身局部坐标系

                Vector3 tempPos = transform.InverseTransformPoint(target.position);
                //距离天意范围内，实现手动操纵
                if (tempPos.magnitude < 30)
                {
                    //混乱预测解决方案
                    if (Vector3.Angle(Vector3.forward, tempPos) > 60)
                    {
                        // The target is close, more than 60 degrees off the nose and farther than
                        // 15 units away, so the aim moves to its position plus its velocity.
                        // Within 15 units the aim stays on its current position.
                        if (tempPos.magnitude > 15)
                        {

                            tempPos = transform.InverseTransformPoint(target.position + target.GetComponent<CarMovement>().Velocity);
                        }
                    }
                    else
                    {
                        // When the target is within 60 degrees of the nose, the car matches the
                        // target's heading instead of steering at its position.
                        tempPos = transform.InverseTransformDirection(target.forward);
                    }
                }
                float fangle = Vector3.Angle(Vector3.forward, new Vector3(tempPos.x, 0, tempPos.z));
                return Mathf.Sign(tempPos.x) * fangle / 90;
            }
        }
        // Reached outside Snake mode, or with no target. This chases the target with the same
        // close-range rules as the Snake branch above.
        if (target != null)
        {
            //此处坐标系为自身局部坐标系
            Vector3 tempPos = transform.InverseTransformPoint(target.position);
            //距离天意范围内，实现手动操纵
            if (tempPos.magnitude < 30)
            {
                //混乱预测解决方案
                if (Vector3.Angle(Vector3.forward, tempPos) > 60)
                {
                    if (tempPos.magnitude > 15)
                    {

                        tempPos = transform.InverseTransformPoint(target.position + target.GetComponent<CarMovement>().Velocity);
                    }
                }
                else
                {
                    tempPos = transform.InverseTransformDirection(target.forward);
                }
            }
            float fangle = Vector3.Angle(Vector3.forward, new Vector3(tempPos.x, 0, tempPos.z));

            return Mathf.Sign(tempPos.x) * fangle / 90;
        }

        // With no target, there is no steering.
        return 0;
    }

    public float GetRotateZ()
    {
        return 0;
    }
}
