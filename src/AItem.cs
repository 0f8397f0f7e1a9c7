/*
 * A pooled pickup. Any AGameRole touching it while it is active gets ItemEffect applied; then the
 * item returns to its pool, a pickup effect spawns and the task tracker is told. SetTween starts a
 * two-second hop of the first child, up one unit and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal abstract class AItem : AEntity
{
    bool actived = true;
    Vector3 to = new Vector3(0, 1f, 0);
    Vector3 from = Vector3.zero;
    float tweenLenthMax = 2f;
    float tweenLength;
    protected GameEvent OnCreatCallBack;
    bool isTween;
    internal override void Init()
    {
        actived = true;
        isTween = false;
    }
    protected void OnTriggerEnter(Collider other)
    {
        var role = other.GetComponent<AGameRole>();
        if (actived && role != null)
        {
            ItemEffect(role);
            DestroyEntity();
            EffectManager.Instance.Creat(1, transform.position, Vector3.zero);
            TaskManager.Instance.OnGetAItem();
        }

    }
    internal int id;
    internal abstract void ItemEffect(AGameRole player);
    internal abstract float GetDropWeight();
    private void OnDisable()
    {
        // Removes the item from the current player's probe list when it is pooled away.
        if (PlayerInfo.Instance.CurretPlayer != null && PlayerInfo.Instance.CurretPlayer.GetComponentInChildren<ProbeTrigger>().itemLists.Contains(this))
            PlayerInfo.Instance.CurretPlayer.GetComponentInChildren<ProbeTrigger>().itemLists.Remove(this);
    }

    internal void SetTween()
    {
        isTween = true;
        tweenLength = 0;
    }

    private void Update()
    {
        if (isTween)
        {
            tweenLength += Time.deltaTime;
            // The first second rises with a square-root ease: at 0.25 s the height is sqrt(0.25) =
            // 0.5. The next second falls with a squared ease: at 1.5 s it is (2 - 1.5)^2 = 0.25.
            // From 2 s on, the child is reset and the tween stops.
            if (tweenLength <= tweenLenthMax / 2)
            {
                transform.GetChild(0).localPosition = Vector3.Lerp(from, to, Mathf.Pow(tweenLength / (tweenLenthMax * 0.5f), 0.5f));
            }
            else if (tweenLength > 1f && tweenLength < tweenLenthMax)
            {
                transform.GetChild(0).localPosition = Vector3.Lerp(from, to, Mathf.Pow((tweenLenthMax - tweenLength) / (tweenLenthMax * 0.5f), 2));
            }
            else
            {
                transform.GetChild(0).localPosition = from;
                isTween = false;
            }
        }
    }
}
