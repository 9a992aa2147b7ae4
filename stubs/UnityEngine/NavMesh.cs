// Stand-in for UnityEngine's NavMeshAgent, NavMeshObstacle, NavMesh, NavMeshHit and NavMeshPathStatus (Unity 5.x, namespace UnityEngine; no engine here): the whole ground counts as navigable and an agent walks straight toward its destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2
    }

    public struct NavMeshHit
    {
        private Vector3 m_Position;

        internal NavMeshHit(Vector3 position)
        {
            m_Position = position;
        }

        public Vector3 position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }
    }

    public static class NavMesh
    {
        // Every point counts as on the mesh: the nearest mesh point is the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit(sourcePosition);
            return true;
        }
    }

    // Moves in the ground plane: the height of the agent is kept (the mesh is the ground under it), the
    // destination's height is ignored, and the agent turns to face the way it walks.
    public class NavMeshAgent : Behaviour
    {
        private float m_Speed = 3.5f;
        private float m_StoppingDistance;
        private Vector3 m_Destination;
        private bool m_HasPath;
        private Vector3 m_Velocity = Vector3.zero;
        // A velocity that a script set since the last move: it is used for the next move instead of steering.
        private bool m_VelocitySet;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            // As in Unity, only an active and enabled agent takes a destination.
            if (!isActiveAndEnabled)
            {
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool hasPath
        {
            get { return m_HasPath; }
        }

        // Paths are found at once.
        public bool pathPending
        {
            get { return false; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
        }

        // The straight distance (in the ground plane) left to the destination; 0 without a path.
        public float remainingDistance
        {
            get { return m_HasPath ? FlatDistance(transform.position, m_Destination) : 0f; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set
            {
                m_Velocity = value;
                m_VelocitySet = true;
            }
        }

        private static float FlatDistance(Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x;
            float dz = b.z - a.z;
            return (float)Math.Sqrt(dx * dx + dz * dz);
        }

        // Each frame: walk straight toward the destination at speed until within stoppingDistance (a velocity
        // set by a script is used for this one move).
        // As in Unity, a disabled agent leaves the crowd and loses its path (hasPath is false until
        // the next SetDestination) and its velocity.
        internal override void SendOnDisable()
        {
            base.SendOnDisable();
            m_HasPath = false;
            m_Velocity = Vector3.zero;
            m_VelocitySet = false;
        }

        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            Vector3 position = transform.position;
            Vector3 move;
            if (m_VelocitySet)
            {
                m_VelocitySet = false;
                move = new Vector3(m_Velocity.x, 0f, m_Velocity.z) * dt;
            }
            else if (m_HasPath && FlatDistance(position, m_Destination) > m_StoppingDistance && m_Speed > 0f)
            {
                Vector3 dir = new Vector3(m_Destination.x - position.x, 0f, m_Destination.z - position.z);
                float left = dir.magnitude;
                float step = Math.Min(m_Speed * dt, left);
                move = dir / left * step;
                m_Velocity = dt > 0f ? move / dt : dir / left * m_Speed;
            }
            else
            {
                move = Vector3.zero;
                m_Velocity = Vector3.zero;
            }
            if (move.sqrMagnitude > 0f)
            {
                transform.position = position + move;
                transform.rotation = Quaternion.LookRotation(new Vector3(move.x, 0f, move.z));
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        private Vector3 m_Center = Vector3.zero;
        private Vector3 m_Size = Vector3.one;
        private bool m_Carving;
        private float m_CarvingMoveThreshold = 0.1f;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public bool carving
        {
            get { return m_Carving; }
            set { m_Carving = value; }
        }

        public float carvingMoveThreshold
        {
            get { return m_CarvingMoveThreshold; }
            set { m_CarvingMoveThreshold = value; }
        }
    }
}

namespace UnityEngine.AI
{
    // The namespace exists for `using UnityEngine.AI;`; in Unity 5.x the navigation types live in UnityEngine.
    internal static class NamespaceAnchor
    {
    }
}
