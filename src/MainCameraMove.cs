/*
 * Each frame, places the main camera at the target plus offest scaled by
 * GameDefine.CameraFocalLength, and adds a shake along shakeOffset rotated by this object's
 * rotation. Shake sets a phase that decays at 5π per second, and its sine gives the shake offset.
 */
using UnityEngine;

public class MainCameraMove : MonoBehaviour
{
    private static MainCameraMove _instance;
    public static MainCameraMove Instance
    {
        get
        {
            return _instance;
        }
    }
    public Vector3 offest;
    public GameObject target;
    private float shake;
    public float velocityTrack = .3f;
    public Vector3 shakeOffset = Vector3.up;
    public float shakeRange = 40;
    void Awake()
    {
        _instance = this;
    }
    public void Shake(float shakePower, Vector3 worldPosition)
    {
        // Example: at distance 10 with shakeRange 40, strength is 0.75; it is clamped to 0 to 1.
        float strength = 1 - Vector3.Distance(worldPosition, transform.position) / shakeRange;
        strength = Mathf.Max(0, strength);
        strength = Mathf.Min(1, strength);
        // The phase lasts shakePower * strength seconds at the decay rate, and it ends at 0, where
        // the sine offset is zero.
        shake = 5 * shakePower * strength * Mathf.PI;
    }

    void Update()
    {
        if (target != null)
        {
            if (shake > 0)
            {
                shake -= 5 * Mathf.PI * Time.deltaTime;
                shake = Mathf.Max(0, shake);
            }
            Camera.main.transform.position = target.transform.position + offest * GameDefine.CameraFocalLength + transform.rotation * shakeOffset * Mathf.Sin(shake);
        }

    }
}
