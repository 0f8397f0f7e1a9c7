/*
 * Animates one transform property (local position, Euler rotation or local scale) from "from" to
 * "to" over timeLength seconds, shaped by curve. Awake records the starting transform so Clear can
 * restore it. Play enables Update, which adds frame time, turns it into a 0–1 progress through
 * Frame according to tweenType, and applies the curve. A Once tween invokes OnFinshed a single
 * time on reaching the end.
 */
using UnityEngine;

public class BasicTween : MonoBehaviour
{
    public TweenType tweenType;//动画特性
    public TweenObjType objType;//动画类型
    public Vector3 from;//起始位置
    public Vector3 to;//终止位置
    //所有动画对象都有这三个属性,面板上一般不会修改他们
    [HideInInspector]
    Vector3 startPos;
    [HideInInspector]
    Vector3 startRotate;
    [HideInInspector]
    Vector3 startScale;

    public AnimationCurve curve;//动画曲线
    internal GameEvent OnFinshed;
    public float timeLength;//动画时长
    public bool isStart = false;

    float frame = 0;
    private float Frame
    {
        get
        {
            switch (tweenType)
            {
                case TweenType.Loop:
                    {
                        // Loop: with timeLength 2 and 5 s elapsed, 5 % 2 = 1 gives 0.5.
                        return frame % timeLength / timeLength;
                    }
                case TweenType.Once:
                    {
                        
                        // Clamped so the value sits exactly at 1 once time runs out, which the
                        // finish check in Update compares against.
                        return (Mathf.Min(1, (frame/ timeLength)));
                    }
                case TweenType.PingPong:
                    {
                        // Even cycles run forward and odd ones backward; with timeLength 2 and 3 s
                        // elapsed, cycle 1 is odd, so (2 - 1) / 2 = 0.5.
                        return (int)(frame / timeLength) % 2 == 0 ? frame % timeLength / timeLength : (timeLength - frame % timeLength) / timeLength;
                    }
                default:
                    return 0;
            }
        }
    }


    void Awake()
    {
        startPos = transform.localPosition;
        startRotate = transform.eulerAngles;
        startScale = transform.localScale;
    }
    private void Update()
    {
        if (isStart)
        {
            frame += Time.deltaTime;
            switch (objType)
            {
                case TweenObjType.Position:
                    transform.localPosition = Vector3.Lerp(from, to, curve.Evaluate(Frame));
                    break;
                case TweenObjType.Rotation:
                    transform.eulerAngles = Vector3.Lerp(from, to, curve.Evaluate(Frame));
                    break;
                case TweenObjType.Scale:
                    transform.localScale = Vector3.Lerp(from, to, curve.Evaluate(Frame));
                    break;
            }
            // Only a Once tween finishes; the callback fires once and is then cleared.
            if (Frame == 1 && tweenType == TweenType.Once)
            {
                if (OnFinshed != null)
                {
                    OnFinshed();
                    OnFinshed = null;
                }
            }
        }
    }
    /// <summary>
    /// 启动动画
    /// </summary>
    internal void Play()
    {
        
        isStart = true;
    }

    internal void Clear()
    {
        transform.localPosition = startPos;
        transform.eulerAngles = startRotate;
        transform.localScale = startScale;
        isStart = false;
        // Resetting frame lets a later Play start again from the beginning.
        frame = 0;
    }
}
