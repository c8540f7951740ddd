// Stand-in for the Unity engine's Transform in 2D: position, turn about z and scale, relative to the
// parent, and the hierarchy. Written from the scripts' calls; not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        float m_LocalAngle;
        Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Quaternion localRotation { get { return Quaternion.FromAngle(m_LocalAngle); } set { m_LocalAngle = Normalize(Quaternion.ToAngle(value)); } }
        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        float worldAngle { get { return m_LocalAngle + (m_Parent == null ? 0 : m_Parent.worldAngle); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.FromAngle(Normalize(worldAngle)); }
            set { m_LocalAngle = Normalize(Quaternion.ToAngle(value) - (m_Parent == null ? 0 : m_Parent.worldAngle)); }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + Turn(new Vector3(point.x * m_LocalScale.x, point.y * m_LocalScale.y, point.z * m_LocalScale.z), m_LocalAngle);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = Turn((m_Parent == null ? position : m_Parent.InverseTransformPoint(position)) - m_LocalPosition, -m_LocalAngle);
            return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
        }

        /// <summary>
        /// Only the z of eulers is used and x and y are ignored, unlike Unity's Rotate, which turns
        /// about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) { m_LocalAngle = Normalize(m_LocalAngle + eulers.z); }

        /// <summary>Moves under a new parent (null: a root), keeping the world position, turn and scale.</summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            float angle = worldAngle;
            Detach();
            m_Parent = parent;
            if (parent == null) Engine.roots.Add(go); else parent.m_Children.Add(this);
            if (go.activeInHierarchy) Engine.Wake(go);
            if (!worldPositionStays) return;
            position = pos;
            m_LocalAngle = Normalize(angle - (parent == null ? 0 : parent.worldAngle));
            Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
            m_LocalScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
        }

        /// <summary>A direct child by name, active or not; "a/b" goes down a path.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.go.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        internal void Detach()
        {
            if (m_Parent == null) Engine.roots.Remove(go); else m_Parent.m_Children.Remove(this);
            m_Parent = null;
        }

        internal void CopyLocal(Transform from)
        {
            m_LocalPosition = from.m_LocalPosition;
            m_LocalAngle = from.m_LocalAngle;
            m_LocalScale = from.m_LocalScale;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            if (degrees == 0) return v;
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        static float Normalize(float degrees)
        {
            degrees %= 360;
            return degrees > 180 ? degrees - 360 : degrees <= -180 ? degrees + 360 : degrees;
        }
    }
}
