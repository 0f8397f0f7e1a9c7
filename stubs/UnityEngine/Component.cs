// Stand-in for the game engine's Component, Behaviour and MonoBehaviour (with coroutines).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        /// <summary>Engine bookkeeping: Awake ran, OnEnable ran last (not OnDisable), Start ran.</summary>
        internal bool awoken, enabledState, started;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    Engine.Refresh(this);
                }
            }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && go != null && go.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now; the frame loop resumes it later.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unlike Unity, which logs an error and starts nothing on an inactive object, this
            // runs the first step anyway.
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object waitFor;
        internal float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            // A null or a nested Coroutine resumes at the next non-end-of-frame pass, which falls
            // in the same Frame if the coroutine was started from Update. Unity waits for the next
            // frame, and it holds the caller until a yielded Coroutine ends.
            waitFor = routine.Current;
            WaitForSeconds seconds = waitFor as WaitForSeconds;
            if (seconds != null)
            {
                resumeTime = Time.time + seconds.seconds;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
