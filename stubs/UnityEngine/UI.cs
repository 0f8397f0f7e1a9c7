// Stand-in for the game engine's UI widgets (UnityEngine.UI), UnityEvent (UnityEngine.Events) and the
// event system (UnityEngine.EventSystems). Nothing is drawn; the host clicks, toggles and drags them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener's exception is logged and the other listeners still run.</summary>
    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                try
                {
                    listener(arg0);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>There is no pointer over the UI in this stand-in: every touch reaches the scene.</summary>
    public class EventSystem
    {
        private static EventSystem currentSystem;

        public static EventSystem current
        {
            get
            {
                // An EventSystem is created on first use here, unlike Unity, where current is null
                // when no EventSystem is present.
                if (currentSystem == null)
                {
                    currentSystem = new EventSystem();
                }
                return currentSystem;
            }
        }

        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>Whether a click reaches it: interactable, enabled and active.</summary>
        internal bool Clickable
        {
            get { return interactable && isActiveAndEnabled; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>A click from the host; it does nothing when the button cannot be clicked.</summary>
        internal bool Click()
        {
            if (!Clickable)
            {
                return false;
            }
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField]
        private bool m_IsOn;

        /// <summary>Raises onValueChanged on a change; in an active group, turning one on turns the others off
        /// and the last one on stays on.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (group != null && group.isActiveAndEnabled && isActiveAndEnabled)
                {
                    if (m_IsOn || (!group.AnyTogglesOn() && !group.allowSwitchOff))
                    {
                        m_IsOn = true;
                        group.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        internal bool Click()
        {
            if (!Clickable)
            {
                return false;
            }
            // A click here only ever turns the toggle on; Unity's toggle flips isOn on a click, so
            // clicking one that is already on turns it off where its group allows.
            isOn = true;
            return true;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        /// <summary>The toggles of this group anywhere in the same hierarchy.</summary>
        private Toggle[] Members
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                return Array.FindAll(root.GetComponentsInChildren<Toggle>(true), t => t.group == this);
            }
        }

        internal bool AnyTogglesOn()
        {
            return Array.Exists(Members, t => t.isOn && t.isActiveAndEnabled);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in Members)
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            // Clamps as Unity does, but raises no event, while Unity's Slider sends onValueChanged
            // on every change.
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
    }

    /// <summary>Lays its children out in one row of cells as soon as they or the cell size change.</summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField]
        private Vector2 m_Spacing;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; Layout(); }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; Layout(); }
        }

        internal void Layout()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                // Cells sit in a single row from the group's origin, so spacing.y is never used;
                // Unity's grid also wraps rows and applies padding and child alignment.
                child.localPosition = new Vector3(m_CellSize.x / 2 + i * (m_CellSize.x + m_Spacing.x), -m_CellSize.y / 2, 0);
                RectTransform rect = child as RectTransform;
                if (rect != null)
                {
                    rect.sizeDelta = m_CellSize;
                }
            }
        }
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        /// <summary>
        /// Only stores the ratio here; Unity's AspectRatioFitter resizes its RectTransform to match
        /// it.
        /// </summary>
        public float aspectRatio = 1f;
    }

    public class Shadow : MonoBehaviour
    {
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    public class Outline : Shadow
    {
    }
}
