// Stands in for the Unity engine's Transform and RectTransform: the hierarchy, and positions,
// angles, scales and UI sizes as plain values. A world value is the parent's world value plus the
// local one (rotation and scale of the parents are not composed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            Attach(parent);
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.ActiveChanged(gameObject, was);
        }

        // Moves this into parent's children (last), without messages.
        internal void Attach(Transform parent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        // Finds a child by name, or a descendant by a path like "a/b".
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            // A root object gives 0 in this stub, whereas Unity gives its index among the scene's
            // root objects.
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // Reordering a root object does nothing in this stub, whereas Unity moves it among the
            // scene's root objects.
            if (parentTransform != null)
            {
                List<Transform> siblings = parentTransform.children;
                siblings.Remove(this);
                siblings.Insert(System.Math.Min(index, siblings.Count), this);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        // Moves along the object's own axes.
        public void Translate(float x, float y, float z)
        {
            localPosition += localRotation * new Vector3(x, y, z);
        }

        internal virtual void CopyValues(Transform from)
        {
            localPosition = from.localPosition;
            localRotation = from.localRotation;
            localScale = from.localScale;
        }

        // Becomes the GameObject's transform in place of old (AddComponent<RectTransform>).
        internal void TakePlaceOf(Transform old)
        {
            CopyValues(old);
            parentTransform = old.parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            }
            children = old.children;
            foreach (Transform child in children)
            {
                child.parentTransform = this;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        // The position relative to the anchors, kept as the local x and y.
        public Vector2 anchoredPosition
        {
            // In Unity, localPosition is measured from the parent's pivot and anchoredPosition
            // from the anchors' reference point, so the two differ when the anchors are apart or
            // away from the parent's pivot; this stub treats them as one value.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y); }
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += new Vector2(offset.x * (1f - pivot.x), offset.y * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += new Vector2(offset.x * pivot.x, offset.y * pivot.y);
            }
        }

        // The size is sizeDelta plus the part of the parent's size between the anchors.
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                RectTransform p = parent as RectTransform;
                if (p != null)
                {
                    Rect parentRect = p.rect;
                    size += new Vector2(parentRect.width * (anchorMax.x - anchorMin.x), parentRect.height * (anchorMax.y - anchorMin.y));
                }
                return new Rect(-size.x * pivot.x, -size.y * pivot.y, size.x, size.y);
            }
        }

        internal override void CopyValues(Transform from)
        {
            base.CopyValues(from);
            RectTransform r = from as RectTransform;
            if (r != null)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
