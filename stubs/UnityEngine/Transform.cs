// Stand-in for the game engine's Transform and RectTransform: local pose, parenting that keeps the
// world pose, world/local conversions, child lookup and sibling order.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = go.activeInHierarchy;
            Transform oldParent = parentTransform;
            Detach();
            parentTransform = newParent;
            if (newParent == null)
            {
                if (go.live)
                {
                    Engine.roots.Add(this);
                }
            }
            else
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            ChildrenChanged(oldParent);
            ChildrenChanged(newParent);
            if (wasActive != go.activeInHierarchy)
            {
                Engine.RefreshTree(this);
            }
        }

        /// <summary>Takes this transform out of its parent's children, or out of the scene roots.</summary>
        internal void Detach()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(this);
            }
        }

        internal static void ChildrenChanged(Transform t)
        {
            if (t != null)
            {
                UI.GridLayoutGroup grid = t.go.GetComponent<UI.GridLayoutGroup>();
                if (grid != null)
                {
                    // The grid is laid out at once here; Unity instead marks the layout for
                    // rebuild and applies it later in the frame.
                    grid.Layout();
                }
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>Finds a descendant by a path of names ("a/b"), inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.go.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        private List<Transform> Siblings
        {
            get { return parentTransform != null ? parentTransform.children : Engine.roots; }
        }

        public void SetAsFirstSibling()
        {
            Siblings.Remove(this);
            Siblings.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            Siblings.Remove(this);
            Siblings.Add(this);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(unrotated.x / localScale.x, unrotated.y / localScale.y, unrotated.z / localScale.z);
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void LookAt(Transform target)
        {
            LookAt(target, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            Vector3 direction = target.position - position;
            if (direction.sqrMagnitude > 0)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.Euler(eulers);
            }
            else
            {
                rotation = Quaternion.Euler(eulers) * rotation;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect
        {
            // Assumes a centred pivot and takes the size from sizeDelta alone; Unity's rect
            // follows the pivot and, with stretched anchors, also the parent's size.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
