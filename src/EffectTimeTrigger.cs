/*
 * Deactivates its GameObject timeLong seconds after each enable, first calling OnFinish, which is
 * then cleared so it runs once per assignment.
 */
using System;
using UnityEngine;

public class EffectTimeTrigger : MonoBehaviour
{
    float time;

    /// <summary>设置时间</summary>
    public float timeLong = 1;

    public delegate void Event();
    public Action OnFinish;
    void OnEnable()
    {
        time = Time.time;
    }
    void Update()
    {
        if (Time.time - time > timeLong)
        {
            if (OnFinish != null)
            {
                OnFinish();
                OnFinish = null;
            }
            gameObject.SetActive(false);
        }
    }
}
