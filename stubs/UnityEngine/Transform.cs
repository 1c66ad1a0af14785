// Stand-in for Unity: Transform (hierarchy, local and world position / rotation / scale, Find).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent and child tree of transforms that store only local position, rotation and
    /// scale, deriving world values by recursing up through each parent. SetParent moves the
    /// transform between child lists, by default rewrites its locals so the world pose stays put,
    /// and then passes the earlier active state to Engine. Find walks a slash-separated path by
    /// child name, skipping destroyed children.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == _parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.ActivationChanged(go, was);
        }
        internal void AttachQuietly(Transform p) { _parent = p; p.children.Add(this); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
            return _parent == null ? local : _parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = _parent == null ? p : _parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(Vector3 v, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? rotation * v : v; }
        public void Rotate(float x, float y, float z) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(x, y, z); }

        /// <summary>Child by name or path; on placeholder content a missing child is made blank.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part && !c.go.destroyed) { next = c; break; }
                // Unity's Find returns null for a missing child; this stub does so only when the
                // current object is not a placeholder.
                if (next == null)
                {
                    if (!t.go.placeholder) return null;
                    next = Engine.NewChild(t.go, part).transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
    }
}
