using System;
using UnityEngine;

/// <summary>
/// Explosion effect that returns itself to its pool when the timed effect finishes.
/// </summary>
internal class ABoomEffect : AEntity
{
    internal int id;
    [SerializeField]
    EffectTimeTrigger effect;
    internal override void Init()
    {
        // Assignment, not +=, so handlers added with AddFinishEvent during an earlier use are
        // dropped on every Init.
        effect.OnFinish = DestroyEntity;
    }
    public void AddFinishEvent(Action gameEvent)
    {
        effect.OnFinish += gameEvent;
    }
}

internal class ACarEnemy : AGameRole
{
    internal override void Init()
    {
        base.Init();
        myType = PlayerType.Enemy;
        SpeedUp();
    }
    internal Transform target;
    /// <summary>
    /// Cars farther than this from their target are silently recycled.
    /// </summary>
    float keepRange = 200;

    public override void Update()
    {
        base.Update();
        if (target != null)
        {
            if (Vector3.Distance(transform.position, target.position) > keepRange)
            {
                // OnDeath is cleared first so an out-of-range removal does not fire death
                // listeners. The drops and effects still spawn.
                OnDeath = null;
                DeathForCollision();
                DestroyEntity();
            }
        }
    }
}
