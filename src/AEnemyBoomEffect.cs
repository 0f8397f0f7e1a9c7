/*
 * A pooled explosion effect whose sound plays on about 70% of spawns and then sinks in pitch by
 * 0.1 per second.
 */
using System;
using UnityEngine;

internal class AEnemyBoomEffect : ABoomEffect
{
    [SerializeField]
    AudioSource audio;
    float pitch;
    private void Awake()
    {
        pitch = audio.pitch;
    }
    internal override void Init()
    {
        base.Init();
        // Restores the pitch cached in Awake, since Update lowered it during the previous use.
        audio.pitch = pitch;
        if (UnityEngine.Random.value > 0.3f)
            audio.Play();
    }
    private void Update()
    {
        if (audio.pitch > 0)
            audio.pitch -= Time.deltaTime * 0.1f;
    }
}
