// Stand-in for the Unity engine (not Unity itself): the transform hierarchy, with world values
// composed from the parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform m_Parent;
        List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => m_Parent;

        Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition);
            set => localPosition = m_Parent == null ? value : Vector3.Scale(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale.Reciprocal());
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public Transform GetChild(int index) => m_Children[index];

        public Transform Find(string name) => m_Children.FirstOrDefault(c => c.name == name);

        public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

        /// <summary>
        /// Moves in this transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal void TakeOver(Transform old)
        {
            (localPosition, localRotation, localScale) = (old.localPosition, old.localRotation, old.localScale);
            (m_Parent, m_Children) = (old.m_Parent, old.m_Children);
            m_Children.ForEach(c => c.m_Parent = this);
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
            }
        }
    }

    public class RectTransform : Transform
    {
    }
}
