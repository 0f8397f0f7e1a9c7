/*
 * Makes an object trail a target transform, moving toward it and facing it each physics step once
 * SetTarget has run.
 */
using UnityEngine;

public class BodyController : MonoBehaviour
{

    Transform target;
    float targetDistance;
    private void FixedUpdate()
    {
        if (!target)
            return;

        // The step equals the gap divided by the set distance, so at exactly that distance the
        // object moves 1 unit per step.
        float larpFactor = (transform.position - target.position).magnitude / targetDistance;
        transform.position = Vector3.MoveTowards(transform.position, target.position, larpFactor);
        transform.LookAt(target);
    }

    internal void SetTarget(Transform body, float distance)
    {
        targetDistance = distance;
        target = body;
    }
}
