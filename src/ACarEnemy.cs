/*
 * An enemy car that starts each spawn with a speed boost and removes itself once it drifts more
 * than keepRange from its target.
 */
using UnityEngine;

internal class ACarEnemy : AGameRole
{
    internal override void Init()
    {
        base.Init();
        myType = PlayerType.Enemy;
        SpeedUp();
    }
    internal Transform target;
    float keepRange = 200;

    public override void Update()
    {
        base.Update();
        if (target != null)
        {
            if (Vector3.Distance(transform.position, target.position) > keepRange)
            {
                // Cleared first so this despawn spawns drops and returns the car to its pool
                // without firing any death callback.
                OnDeath = null;
                DeathForCollision();
                DestroyEntity();
            }
        }
    }
}
