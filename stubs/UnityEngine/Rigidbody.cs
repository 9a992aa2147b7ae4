// Stand-in for UnityEngine's Rigidbody (no engine here): a body that Physics.EngineStep moves by its velocity each fixed step, with gravity, drag and the forces added since the last step; no rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        // Every Rigidbody made (Physics drops the destroyed ones when it meets them).
        internal static readonly List<Rigidbody> s_All = new List<Rigidbody>();

        private Vector3 m_Velocity = Vector3.zero;
        private bool m_IsKinematic;
        private bool m_UseGravity = true;
        private float m_Mass = 1f; // Unity's default mass
        private float m_Drag;
        // Forces (ForceMode.Force) added since the last fixed step.
        private Vector3 m_Force = Vector3.zero;

        public Rigidbody()
        {
            s_All.Add(this);
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        // A continuous force (Unity's default ForceMode.Force): it changes the velocity by force / mass * fixedDeltaTime at the next step.
        public void AddForce(Vector3 force)
        {
            if (m_IsKinematic)
            {
                return;
            }
            m_Force += force;
        }

        // Unity's explosion: a force along the line from the explosion (lowered by upwardsModifier) to the body,
        // falling linearly to zero at explosionRadius (a radius of 0 means full force at any distance).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 dir = position - from;
            if (dir.sqrMagnitude < 1E-12f)
            {
                dir = Vector3.up;
            }
            AddForce(dir.normalized * (explosionForce * falloff));
        }

        // One fixed step of motion: forces, gravity and drag change the velocity, then the body moves by it.
        internal void EngineIntegrate(float dt)
        {
            if (m_IsKinematic)
            {
                m_Force = Vector3.zero;
                return;
            }
            if (m_Mass > 0f)
            {
                m_Velocity += m_Force * (dt / m_Mass);
            }
            m_Force = Vector3.zero;
            if (m_UseGravity)
            {
                m_Velocity += Physics.gravity * dt;
            }
            if (m_Drag > 0f)
            {
                m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);
            }
            if (m_Velocity.sqrMagnitude > 0f)
            {
                transform.position = transform.position + m_Velocity * dt;
            }
        }
    }
}
