/*
 * Snaps a horizontal ScrollRect so that the child nearest this object's position lines up with it
 * after a drag. A drag clears IsNeatly, and the end of a drag picks the nearest child, sets
 * IsNeatly to compute a target content position and duration, and reports the index through
 * onDragEnd. While IsNeatly is set, LateUpdate moves the content from `from` to `to`. JumpToIndex
 * places the content on a given child without animation at the next LateUpdate.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CenterOnChild : MonoBehaviour, IEndDragHandler, IDragHandler
{
    public ScrollRect ScrollRect
    {
        get
        {
            if (scrollRect == null)
                scrollRect = GetComponent<ScrollRect>();
            return scrollRect;
        }
    }
    ScrollRect scrollRect;
    [SerializeField]
    float correctSpeed;
    bool isNeatly;
    internal GameEvent<int> onDragEnd;
    /// <summary>
    /// Index of the child the content is snapped to, or -1 for none.
    /// </summary>
    int nearest;
    [SerializeField]
    Vector3 from;
    [SerializeField]
    Vector3 to;
    /// <summary>
    /// Seconds left in the current snap.
    /// </summary>
    float time;
    public bool IsNeatly
    {
        get { return isNeatly; }
        set
        {
            isNeatly = value;
            if (isNeatly)
            {
                from = ScrollRect.content.localPosition;
                // The index is clamped to the last child in case the children shrank since it was
                // chosen.
                if (nearest > ScrollRect.content.childCount - 1)
                    nearest = ScrollRect.content.childCount - 1;
                if (nearest >= 0)
                {
                    // Content offset that brings the child to this object's point, measured in
                    // viewport space; only x is kept.
                    to = ScrollRect.viewport.InverseTransformPoint(transform.position) - ScrollRect.content.GetChild(nearest).localPosition;
                    to = new Vector3(to.x, 0, 0);
                    // Example: a 300-unit distance with correctSpeed 600 gives a 0.5 second snap.
                    time = Vector3.Distance(from, to) / correctSpeed;
                }
                else
                {
                    to = Vector3.zero;
                    ScrollRect.content.localPosition = to;
                }
            }
        }
    }

    /// <summary>
    /// Index requested by JumpToIndex, applied at the next LateUpdate.
    /// </summary>
    int jumpTo = -1;

    /// <summary>
    /// Cleared by JumpToIndex and by disabling, so the content is re-placed on the requested child
    /// at the next LateUpdate.
    /// </summary>
    bool haveReset;
    void LateUpdate()
    {
        if (haveReset == false)
        {
            if (nearest != jumpTo || jumpTo != FindPos())
            {
                to = ScrollRect.viewport.InverseTransformPoint(transform.position) - ScrollRect.content.GetChild(jumpTo).localPosition;
                to = new Vector3(to.x, 0, 0);
                // from equals to and time is zero, so the placement is immediate rather than
                // animated.
                from = to;
                ScrollRect.content.localPosition = to;
                nearest = jumpTo;
                time = 0;
            }
            haveReset = true;
        }
        if (IsNeatly)
        {
            if (time > 0)
            {
                // Example: a 0.5 second snap with 0.2 seconds left lerps to 1 - 0.4 = 0.6 of the
                // way.
                float new_time = Vector3.Distance(from, to) / correctSpeed;
                // time counts down, so 1 - time/new_time goes from 0 to 1 and Lerp moves from
                // `from` toward `to`.
                ScrollRect.content.localPosition = Vector3.Lerp(from, to, 1 - time / new_time);
                time -= Time.deltaTime;
                // The last frame lands exactly on the target.
                if (time <= 0)
                    ScrollRect.content.localPosition = to;
            }
            else
                ScrollRect.content.localPosition = to;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Any drag movement cancels the snap so the ScrollRect moves freely.
        IsNeatly = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        nearest = FindPos();
        IsNeatly = true;
        // The index is chosen and the snap started before listeners hear of it.
        onDragEnd(nearest);
    }

    int FindPos()
    {
        int nearest = -1;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < ScrollRect.content.childCount; i++)
        {
            float getDis = Vector3.Distance(ScrollRect.content.GetChild(i).position, transform.position);
            // Distances are in world space; on a tie the lower index is kept because the
            // comparison is strict.
            if (getDis < nearestDistance)
            {
                nearest = i;
                nearestDistance = getDis;
            }
        }
        return nearest;
    }
    public void JumpToIndex(int index)
    {
        ScrollRect.content.localPosition = Vector3.zero;
        jumpTo = index;
        // Clearing nearest makes the placement in LateUpdate run.
        nearest = -1;
        haveReset = false;
        IsNeatly = false;
    }
    private void OnDisable()
    {
        haveReset = false;
    }
}
