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
