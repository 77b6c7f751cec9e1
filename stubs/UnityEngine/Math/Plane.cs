// Part of the Unity engine stand-in: Plane, the points p with Dot(normal, p) + distance == 0.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Plane
    {
        private Vector3 m_Normal;
        private float m_Distance;

        public Plane(Vector3 inNormal, float d)
        {
            m_Normal = Vector3.Normalize(inNormal);
            m_Distance = d;
        }

        public Vector3 normal { get => m_Normal; set => m_Normal = value; }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;

        public override string ToString() => ToString("F1");

        public string ToString(string format)
        {
            return "(normal:" + m_Normal.ToString(format) + ", distance:" + m_Distance.ToString(format, CultureInfo.InvariantCulture.NumberFormat) + ")";
        }
    }
}
