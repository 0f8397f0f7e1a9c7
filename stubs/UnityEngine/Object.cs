// Stand-in for the game engine's UnityEngine.Object: names, Instantiate, Destroy and the engine's
// null rule (a destroyed object compares equal to null and is false).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        internal readonly int instanceId = ++nextInstanceId;
        internal bool destroyed;
        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        /// <summary>Clones a GameObject tree, or the object of a component and returns the clone's component.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        /// <summary>The clone is placed under parent and keeps the original's local pose.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        /// <summary>Destroys at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyLater(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The minimum and maximum are dropped here, unlike Unity, whose RangeAttribute keeps them
        /// in public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type required;

        /// <summary>
        /// Only this one-type constructor exists here, unlike Unity, which also offers
        /// RequireComponent overloads taking two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            required = requiredComponent;
        }
    }

    public enum Space
    {
        World,
        Self
    }
}
