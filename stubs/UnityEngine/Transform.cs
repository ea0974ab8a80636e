// Stand-in for UnityEngine.Transform and RectTransform: a hierarchy of local position, rotation and
// scale, with the world values worked out through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] private Transform mParent;
        [NonSerialized] internal List<Transform> Children = new List<Transform>();
        private Vector3 mLocalPosition = Vector3.zero;
        private Quaternion mLocalRotation = Quaternion.identity;
        private Vector3 mLocalScale = Vector3.one;

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, point);
            return mParent == null ? local : mParent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var inParent = mParent == null ? point : mParent.InverseTransformPoint(point);
            var unrotated = Quaternion.Inverse(mLocalRotation) * (inParent - mLocalPosition);
            return new Vector3(unrotated.x / mLocalScale.x, unrotated.y / mLocalScale.y, unrotated.z / mLocalScale.z);
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index) { return Children[index]; }

        public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }

        /// <summary>A direct child by name, or a path of names joined by '/'.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var name in path.Split('/'))
            {
                current = current.Children.Find(child => child.name == name);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>
        /// With worldPositionStays this stub restores only the world position and rotation and
        /// leaves localScale as it was, whereas Unity also changes localScale so that the world
        /// scale stays the same.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.ActivateTree(!wasActive);
            }
        }

        internal void SetParentRaw(Transform parent)
        {
            if (mParent != null)
            {
                mParent.Children.Remove(this);
            }
            // Nothing here stops a transform from becoming its own parent or the parent of one of
            // its ancestors, which Unity refuses.
            mParent = parent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }

        /// <summary>Takes the place of another Transform on its GameObject.</summary>
        internal void TakeOver(Transform old)
        {
            mLocalPosition = old.mLocalPosition;
            mLocalRotation = old.mLocalRotation;
            mLocalScale = old.mLocalScale;
            if (old.mParent != null)
            {
                old.mParent.Children[old.mParent.Children.IndexOf(old)] = this;
            }
            mParent = old.mParent;
            Children = old.Children;
            foreach (var child in Children)
            {
                child.mParent = this;
            }
        }
    }

    /// <summary>
    /// No layout is run: anchoredPosition is the local x and y, as it is under anchors that meet
    /// at the pivot of a parent laid out around its centre.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
