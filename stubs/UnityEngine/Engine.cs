// Stand-in for the game engine's player loop: live objects, Awake/OnEnable/OnDisable/Start/Update/
// LateUpdate/FixedUpdate/OnDestroy messages by name, coroutines, deferred destroys and the platform's
// messages. The host and the tests call Frame once per frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<Component> live = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Object> toDestroy = new List<Object>();
        private static List<Action> platformMessages = new List<Action>();
        internal static bool quitRequested;

        internal static void Register(Component component)
        {
            live.Add(component);
        }

        /// <summary>Delivers an answer of the platform (ads, billing, SDK callbacks) at the start of the next frame.</summary>
        internal static void Post(Action message)
        {
            platformMessages.Add(message);
        }

        /// <summary>Runs one frame of dt seconds of unscaled time.</summary>
        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            List<Action> messages = platformMessages;
            platformMessages = new List<Action>();
            foreach (Action message in messages)
            {
                try
                {
                    message();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (Component c in live.ToArray())
            {
                if (!c.started && c.IsEnabled && c.go.activeInHierarchy && !c.destroyed)
                {
                    c.started = true;
                    Messages.Send(c, "Start");
                }
            }
            SendToEnabled("Update");
            ResumeCoroutines(false);
            SendToEnabled("LateUpdate");
            // FixedUpdate runs exactly once per Frame, after LateUpdate. Unity runs it zero or
            // more times per frame on a fixed timestep, before Update.
            SendToEnabled("FixedUpdate");
            Physics.Step(Time.deltaTime);
            ResumeCoroutines(true);
            // Destroys land after the end-of-frame coroutines, so those coroutines still see
            // objects destroyed this frame. Unity finishes pending destroys before rendering, and
            // rendering comes before WaitForEndOfFrame resumes.
            foreach (Object obj in toDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
            Input.EndFrame();
        }

        private static void SendToEnabled(string message)
        {
            foreach (Component c in live.ToArray())
            {
                if (c.started && c.IsEnabled && !c.destroyed && c.go.activeInHierarchy)
                {
                    Messages.Send(c, message);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || (co.owner != null && (co.owner.destroyed || !co.owner.go.activeInHierarchy)))
                {
                    coroutines.Remove(co);
                    continue;
                }
                bool waitsForEnd = co.waitFor is WaitForEndOfFrame;
                if (waitsForEnd != endOfFrame)
                {
                    continue;
                }
                if (co.waitFor is WaitForSeconds && Time.time < co.resumeTime)
                {
                    continue;
                }
                co.Step();
                if (co.done)
                {
                    coroutines.Remove(co);
                }
            }
        }

        /// <summary>Sends every component of the subtree the messages that bring it to its current active state.</summary>
        internal static void RefreshTree(Transform t)
        {
            Refresh(t.go);
            foreach (Transform child in t.children.ToArray())
            {
                RefreshTree(child);
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Refresh(c);
            }
        }

        internal static void Refresh(Component c)
        {
            if (c.destroyed || !c.go.live)
            {
                return;
            }
            bool active = c.go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, "Awake");
            }
            bool shouldBeEnabled = c.go.activeInHierarchy && c.IsEnabled && !c.destroyed;
            if (shouldBeEnabled && !c.enabledState)
            {
                c.enabledState = true;
                Messages.Send(c, "OnEnable");
            }
            else if (!shouldBeEnabled && c.enabledState)
            {
                c.enabledState = false;
                Messages.Send(c, "OnDisable");
            }
        }

        /// <summary>Makes a built or cloned tree live and sends Awake/OnEnable where it is active.</summary>
        internal static void MakeLive(Transform root)
        {
            SetLive(root);
            if (root.parentTransform == null)
            {
                roots.Add(root);
            }
            RefreshTree(root);
        }

        private static void SetLive(Transform t)
        {
            t.go.live = true;
            foreach (Component c in t.go.components)
            {
                Register(c);
            }
            foreach (Transform child in t.children)
            {
                SetLive(child);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.Detach();
                DestroyTree(go.transform);
                Transform.ChildrenChanged(go.transform.parentTransform);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyTree(Transform t)
        {
            foreach (Transform child in t.children.ToArray())
            {
                DestroyTree(child);
            }
            foreach (Component c in t.go.components.ToArray())
            {
                DestroyComponent(c);
            }
            t.go.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.enabledState)
            {
                c.enabledState = false;
                Messages.Send(c, "OnDisable");
            }
            if (c.awoken)
            {
                Messages.Send(c, "OnDestroy");
            }
            c.destroyed = true;
            live.Remove(c);
        }

        /// <summary>Sends a message to every live component, e.g. OnApplicationPause.</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in live.ToArray())
            {
                if (!c.destroyed && c.go.activeInHierarchy)
                {
                    Messages.Send(c, message, args);
                }
            }
        }
    }

    /// <summary>Finds and calls message methods by name, any visibility, inherited ones too.</summary>
    internal static class Messages
    {
        private static Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (!cache.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == argCount)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                cache[key] = found;
            }
            return found;
        }

        internal static bool Send(Component c, string name, params object[] args)
        {
            MethodInfo method = Find(c.GetType(), name, args.Length);
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }
    }
}
