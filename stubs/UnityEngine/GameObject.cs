// Stand-in for the game engine's GameObject: a named node with a Transform and components,
// active flags, tags, lookup by name and messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private Transform transformComponent;
        private bool activeSelfFlag = true;
        /// <summary>Live objects get messages; prefab assets and objects being built do not.</summary>
        internal bool live;

        /// <summary>
        /// Any string can be stored here. Unity's tag property throws for a tag not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false, true)
        {
        }

        internal GameObject(string name, bool rectTransform, bool live)
        {
            this.name = name;
            transformComponent = rectTransform ? new RectTransform() : new Transform();
            transformComponent.go = this;
            components.Add(transformComponent);
            if (live)
            {
                this.live = true;
                Engine.roots.Add(transformComponent);
                Engine.Register(transformComponent);
            }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!live || destroyed)
                {
                    return false;
                }
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.go.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy)
            {
                Engine.RefreshTree(transformComponent);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            activeSelfFlag = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.required) == null)
                {
                    AddComponent(require.required);
                }
            }
            Component component = AddComponentRaw(type);
            Engine.Refresh(this);
            return component;
        }

        /// <summary>Adds without required components or messages; scene building and cloning use it.</summary>
        internal Component AddComponentRaw(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.go = this;
            components.Add(component);
            if (live)
            {
                Engine.Register(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectOwn(result);
            return result.ToArray();
        }

        private void CollectOwn<T>(List<T> result)
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectOwn(result);
            foreach (Transform child in transformComponent.children.ToArray())
            {
                CollectInChildren(child, includeInactive, result);
            }
            return result.ToArray();
        }

        /// <summary>The object searched is always included; its descendants only while active, unless includeInactive.</summary>
        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.go.activeInHierarchy)
            {
                return;
            }
            t.go.CollectOwn(result);
            foreach (Transform child in t.children.ToArray())
            {
                CollectInChildren(child, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (t.go.activeInHierarchy || !live)
                {
                    T found = t.go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method on every component of this object that has one.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method name that no component has is ignored silently here. Unity's SendMessage
            // with its default options logs an error when nothing receives the message.
            foreach (Component c in components.ToArray())
            {
                Messages.Send(c, methodName, value);
            }
        }

        /// <summary>Finds an active live object by name.</summary>
        public static GameObject Find(string name)
        {
            foreach (Transform root in Engine.roots.ToArray())
            {
                Transform found = FindActive(root, name);
                if (found != null)
                {
                    return found.go;
                }
            }
            return null;
        }

        private static Transform FindActive(Transform t, string name)
        {
            if (!t.go.activeInHierarchy)
            {
                return null;
            }
            if (t.go.name == name)
            {
                return t;
            }
            foreach (Transform child in t.children)
            {
                Transform found = FindActive(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
