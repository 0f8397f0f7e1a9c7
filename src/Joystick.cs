/*
 * Turns a mouse or touch drag into a yaw order for the current player. Pressing shows a ring at
 * the press point, holding moves a ball in the drag direction and recomputes rotateSpeed, and
 * releasing hides both. Dragging is read only in ScreenJoystick mode, and throttle is always full.
 * The drag is treated as a direction on the world XZ plane and measured against the player's own
 * heading.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏派对玩法拖动摇杆旋转自己
/// </summary>
public class Joystick : MonoBehaviour, IController
{
    Vector3 lastRotation;
    Vector3 nowRotate;
    [SerializeField]
    private float rotateSpeed;
    private Vector2 start_pos;
    public float range = 100;

    [SerializeField]
    Image dragRing;
    [SerializeField]
    Image dragBall;

    Transform target;
    Vector3 moveDir = Vector3.forward;
    // Use this for initialization
    void Start()
    {
        ImageFit();
        dragBall.gameObject.SetActive(false);
        dragRing.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Taken on every enable, so it follows whichever player is current. UpdateRotateY needs it
        // to be set.
        target = PlayerInfo.Instance.CurretPlayer.transform;
    }

    public float GetMoveHorizontal()
    {
        return 0;
    }

    public float GetMoveThrottle()
    {
        return 1;
    }

    public float GetMoveVertical()
    {
        return 0;
    }

    public float GetRotateX()
    {
        return 0;
    }

    public float GetRotateY()
    {
        // Returns the value computed during Update, in [-1, 1].
        lastRotation = nowRotate;
        nowRotate = Vector3.up * rotateSpeed;
        return nowRotate.y;
    }

    public float GetRotateZ()
    {
        return 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameSave.Instance.GameModel == GameModel.ScreenJoystick)
            JoystickControll();
    }

    private void JoystickControll()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            start_pos = Input.mousePosition;
            dragRing.gameObject.SetActive(true);
            dragRing.GetComponent<RectTransform>().position = start_pos;
        }
        if (Input.GetKey(KeyCode.Mouse0))
        {
            dragBall.gameObject.SetActive(true);
            Vector2 pos = Input.mousePosition;
            Vector2 dir = pos - start_pos;
            moveDir = new Vector3(dir.x, 0, dir.y);
            // The ball stays within range pixels of the press point.
            dragBall.GetComponent<RectTransform>().position = start_pos + dir.normalized * Mathf.Min(dir.magnitude, range);
            UpdateRotateY();
        }
        else
        {
            // With nothing held, steering drops to zero.
            rotateSpeed = 0;
        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            start_pos = Vector2.zero;
            dragBall.gameObject.SetActive(false);
            dragRing.gameObject.SetActive(false);
        }
    }

    private void UpdateRotateY()
    {
        /**
         * 虚拟手柄实现
         * 在自身坐标系下的目标方向进行实现
         * 不是世界坐标系下的目标哦方向，会产生偏差
         */
        Vector3 tempDir = target.InverseTransformPoint(target.position + moveDir);
        // With the player facing world forward, a drag straight right gives 90 degrees and a
        // result of 0.5. A drag straight back gives 1 in magnitude.
        float fangle = Vector3.Angle(Vector3.forward, new Vector3(tempDir.x, 0, tempDir.z));
        rotateSpeed = Mathf.Sign(tempDir.x) * Mathf.Min(1, fangle / 180);
    }

    private void OnDisable()
    {
        moveDir = Vector3.zero;
        rotateSpeed = 0;
    }

    public void Exit()
    {
        dragBall.gameObject.SetActive(false);
        dragRing.gameObject.SetActive(false);
    }

    private void ImageFit()
    {
        Debug.Log(Screen.width);
        // The ring is a quarter of the UI root's width, the ball a sixth of the ring, and the
        // ball's travel is the ring divided by 2.2. A width of 1080 gives a ring of 270, a ball of
        // 45 and a range of about 122.7.
        var size = UIManager.Instance.GetComponent<RectTransform>().rect.width / 4;
        dragRing.rectTransform.sizeDelta = Vector2.one * size;
        dragBall.rectTransform.sizeDelta = Vector2.one * size / 6;
        range =size / 2.2f;
    }
}
