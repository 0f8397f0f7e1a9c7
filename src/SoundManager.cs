/*
 * Keeps background music playing as a shuffled run of clips while IsPlay is set. It also maps the
 * saved music and sound-effect toggles, and a master mute, onto exposed audio mixer parameters.
 * Start registers the save callbacks and applies the current settings at once.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
/// <summary>
/// 声音管理器
/// </summary>
public class SoundManager : MonoBehaviour {
    private static SoundManager _instance;


    [SerializeField]
    AudioClip[] clips;
    [SerializeField]
    AudioSource BgMusic;

    [SerializeField]
    AudioMixer mixer;
    private bool isPlay;

    int clipindex;

    public static SoundManager Instance {
        get {
            return _instance;
        }
    }

    private void Awake() {
        // Each new instance replaces the previous one.
        _instance = this;
    }

    public AudioClip NewClicp {
        get {
            // With more than one clip, it redraws until the pick differs from the last one.
            // Because clipindex starts at 0, the first song from three clips is clip 1 or 2.
            int t = UnityEngine.Random.Range(0, clips.Length);
            while (t == clipindex && clips.Length > 1) {
                t = UnityEngine.Random.Range(0, clips.Length);
            }
            clipindex = t;
            return clips[clipindex];
        }
    }

    public bool  IsPlay {
        get {
            return isPlay;
        }

        set {
            isPlay = value;
        }
    }

    private void Start() {
        GameSave.Instance.OnVoiceChange = VoiceCallBack;
        GameSave.Instance.OnMusicChange = MusicCallBack;
        VoiceCallBack(GameSave.Instance.GameVoice);
        MusicCallBack(GameSave.Instance.GameMusic);
    }
    // Update is called once per frame
    public void Update() {
        if (IsPlay) {
            // Starts the next random clip once the current one has ended.
            if (!BgMusic.isPlaying) {
                BgMusic.clip = NewClicp;
                BgMusic.Play();
            }
        }
    }

    private void MusicCallBack(bool isbool) {
        if (isbool) {
            // 0 dB leaves the group at its set level, while -80 dB, the mixer's floor, silences
            // it.
            mixer.SetFloat("MusicVolume", 0);
        }
        else {
            mixer.SetFloat("MusicVolume", -80);

        }
    }
    private void VoiceCallBack(bool isbool) {
        if (isbool) {
            mixer.SetFloat("SFXVolume", 0);
        }
        else {
            mixer.SetFloat("SFXVolume", -80);

        }
    }
    public void Mute(bool isbool) {
        if(isbool) {             
            mixer.SetFloat("MasterVolume", -80);
        }
        else {
            mixer.SetFloat("MasterVolume", 0);
        }
    }
}
