// Stand-in for UnityEngine's Physics (no engine here): each fixed step moves the Rigidbodies, pushes them out of solid colliders and sends the trigger and collision messages; queries test the colliders' world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        private const int IgnoreRaycastLayer = 1 << 2;
        private const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        private const int AllLayers = ~0;

        // Bounds closer than this count as touching (a body resting on the ground keeps its contact).
        private const float ContactSlop = 1E-4f;
        // The friction of Unity's default physic material (dynamic and static alike).
        private const float DefaultFriction = 0.6f;

        private static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        // Row i holds a bit for each layer that layer i ignores (the project's layer collision matrix).
        private static readonly int[] s_IgnoreLayers = new int[32];
        // The touching pairs of the last step, keyed by the two colliders' instance ids.
        private static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        // Where each body stood at the end of the last step (to tell the side it came in from).
        private static Dictionary<Rigidbody, Vector3> s_LastPositions = new Dictionary<Rigidbody, Vector3>();
        private static readonly BoundsGrid s_Grid = new BoundsGrid();

        internal static Vector3 gravity
        {
            get { return s_Gravity; }
            set { s_Gravity = value; }
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                throw new ArgumentException("layer numbers must be between 0 and 31");
            }
            if (ignore)
            {
                s_IgnoreLayers[layer1] |= 1 << layer2;
                s_IgnoreLayers[layer2] |= 1 << layer1;
            }
            else
            {
                s_IgnoreLayers[layer1] &= ~(1 << layer2);
                s_IgnoreLayers[layer2] &= ~(1 << layer1);
            }
        }

        private static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
            {
                return false;
            }
            return (s_IgnoreLayers[layer1] & (1 << layer2)) != 0;
        }

        // Every collider whose bounds touch the sphere (triggers included).
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> result = new List<Collider>();
            float r2 = radius * radius;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.EngineWorldBounds().SqrDistance(position) <= r2)
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        // Every collider whose bounds the ray enters within maxDistance (triggers included), nearest first.
        // As in Unity, a collider that the ray starts inside is not hit.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                RaycastHit hit;
                if (RayHitsBounds(ray, c, maxDistance, out hit))
                {
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        private static bool RayHitsBounds(Ray ray, Collider c, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds b = c.EngineWorldBounds();
            float distance;
            if (!b.IntersectRay(ray, out distance) || distance < 0f || distance > maxDistance)
            {
                return false;
            }
            Vector3 point = ray.GetPoint(distance);
            hit = new RaycastHit(point, distance, c);
            return true;
        }

        // The enabled colliders on active scene objects, oldest first.
        private static List<Collider> LiveColliders()
        {
            List<Collider> all = Collider.s_All;
            all.RemoveAll(c => c.m_Destroyed);
            List<Collider> result = new List<Collider>();
            foreach (Collider c in all)
            {
                if (!c.m_IsAsset && c.enabled && (object)c.gameObject != null && c.gameObject.activeInHierarchy)
                {
                    result.Add(c);
                }
            }
            return result;
        }

        // The Rigidbodies on active scene objects, oldest first.
        private static List<Rigidbody> LiveBodies()
        {
            List<Rigidbody> all = Rigidbody.s_All;
            all.RemoveAll(b => b.m_Destroyed);
            List<Rigidbody> result = new List<Rigidbody>();
            foreach (Rigidbody b in all)
            {
                if (!b.m_IsAsset && (object)b.gameObject != null && b.gameObject.activeInHierarchy)
                {
                    result.Add(b);
                }
            }
            return result;
        }

        private struct Contact
        {
            internal Collider A;
            internal Collider B;
            internal Rigidbody BodyA;
            internal Rigidbody BodyB;
            internal bool Trigger;
        }

        private struct Message
        {
            internal string Name;
            internal Contact Pair;
        }

        // One fixed step (called by the frame loop after the scripts' FixedUpdate): move the bodies,
        // push them out of solid colliders, then send Enter/Stay/Exit for the touching pairs.
        internal static void EngineStep()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> colliders = LiveColliders();
            List<Rigidbody> bodies = LiveBodies();

            // Motion.
            Dictionary<Rigidbody, Vector3> previous = new Dictionary<Rigidbody, Vector3>();
            Dictionary<GameObject, Rigidbody> bodyOf = new Dictionary<GameObject, Rigidbody>();
            foreach (Rigidbody rb in bodies)
            {
                Vector3 last;
                previous[rb] = s_LastPositions.TryGetValue(rb, out last) ? last : rb.transform.position;
                if (!bodyOf.ContainsKey(rb.gameObject))
                {
                    bodyOf[rb.gameObject] = rb;
                }
                rb.EngineIntegrate(dt);
            }

            // Each collider's body (on its object or the nearest parent) and bounds; the colliders of each body.
            int n = colliders.Count;
            Rigidbody[] owner = new Rigidbody[n];
            Bounds[] bounds = new Bounds[n];
            Dictionary<Rigidbody, List<int>> bodyColliders = new Dictionary<Rigidbody, List<int>>();
            List<Rigidbody> bodyOrder = new List<Rigidbody>();
            for (int i = 0; i < n; i++)
            {
                Rigidbody body = null;
                if (bodyOf.Count > 0)
                {
                    for (Transform t = colliders[i].transform; (object)t != null; t = t.parent)
                    {
                        if (bodyOf.TryGetValue(t.gameObject, out body))
                        {
                            break;
                        }
                    }
                }
                owner[i] = body;
                if ((object)body != null)
                {
                    List<int> list;
                    if (!bodyColliders.TryGetValue(body, out list))
                    {
                        list = new List<int>();
                        bodyColliders[body] = list;
                        bodyOrder.Add(body);
                    }
                    list.Add(i);
                }
            }

            // Without bodies there are no pairs (only the exits of the last step's pairs).
            if (bodyOrder.Count > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    bounds[i] = colliders[i].EngineWorldBounds();
                }
                s_Grid.Build(bounds, n);
                ResolvePenetrations(colliders, owner, bounds, bodyColliders, bodyOrder, previous);
            }

            s_LastPositions.Clear();
            foreach (Rigidbody rb in bodies)
            {
                s_LastPositions[rb] = rb.transform.position;
            }

            // The grid from before the pushes still serves: the fixed colliders did not move, and a query's
            // margin covers the small pushes of the moving ones.
            SendContactMessages(colliders, owner, bounds, bodyOrder.Count > 0);
        }

        // A non-kinematic body that overlaps a solid collider of another object is pushed out along the axis of
        // least penetration (preferring the axes it was clear on at the last step, i.e. the side it came in from)
        // and loses the part of its velocity that goes into that collider. Two moving bodies share the push.
        // A collider whose top stood above the body's feet at the last step is a wall to it: only pushed sideways.
        private static void ResolvePenetrations(List<Collider> colliders, Rigidbody[] owner, Bounds[] bounds,
            Dictionary<Rigidbody, List<int>> bodyColliders, List<Rigidbody> bodyOrder, Dictionary<Rigidbody, Vector3> previous)
        {
            Dictionary<Rigidbody, int> order = new Dictionary<Rigidbody, int>();
            foreach (Rigidbody rb in bodyOrder)
            {
                order[rb] = order.Count;
            }
            List<int> candidates = new List<int>();
            foreach (Rigidbody rb in bodyOrder)
            {
                if (rb.isKinematic)
                {
                    continue;
                }
                Vector3 before;
                if (!previous.TryGetValue(rb, out before))
                {
                    before = rb.transform.position;
                }
                foreach (int i in bodyColliders[rb])
                {
                    if (colliders[i].isTrigger)
                    {
                        continue;
                    }
                    s_Grid.Query(bounds[i], candidates);
                    foreach (int j in candidates)
                    {
                        Rigidbody other = owner[j];
                        if ((object)other == (object)rb || colliders[j].isTrigger)
                        {
                            continue;
                        }
                        bool otherMoves = (object)other != null && !other.isKinematic;
                        if (otherMoves && order[other] < order[rb])
                        {
                            // This pair of moving bodies was settled from the other body's side.
                            continue;
                        }
                        if (GetIgnoreLayerCollision(colliders[i].gameObject.layer, colliders[j].gameObject.layer))
                        {
                            continue;
                        }
                        Vector3 push;
                        bool wall = before.y + ContactSlop < bounds[j].max.y;
                        if (!Penetration(bounds[i], bounds[j], rb.transform.position - before, wall, out push))
                        {
                            continue;
                        }
                        if (otherMoves)
                        {
                            MoveBody(rb, push * 0.5f, bodyColliders[rb], colliders, bounds);
                            MoveBody(other, push * -0.5f, bodyColliders[other], colliders, bounds);
                        }
                        else
                        {
                            MoveBody(rb, push, bodyColliders[rb], colliders, bounds);
                        }
                    }
                }
            }
        }

        // The smallest axis-aligned move that takes box a out of box b (a moved by 'moved' since the last step),
        // a horizontal one if b is a wall.
        private static bool Penetration(Bounds a, Bounds b, Vector3 moved, bool wall, out Vector3 push)
        {
            push = Vector3.zero;
            Vector3 aMin = a.min;
            Vector3 aMax = a.max;
            Vector3 bMin = b.min;
            Vector3 bMax = b.max;
            for (int k = 0; k < 3; k++)
            {
                if (aMax[k] <= bMin[k] || bMax[k] <= aMin[k])
                {
                    return false;
                }
            }
            int axis = -1;
            float axisDepth = 0f;
            float axisSign = 0f;
            bool axisWasClear = false;
            for (int k = 0; k < 3; k++)
            {
                if (wall && k == 1)
                {
                    continue;
                }
                float down = aMax[k] - bMin[k];
                float up = bMax[k] - aMin[k];
                bool wasClear = true;
                float depth;
                float sign;
                if (aMax[k] - moved[k] <= bMin[k] + ContactSlop)
                {
                    depth = down;
                    sign = -1f;
                }
                else if (aMin[k] - moved[k] >= bMax[k] - ContactSlop)
                {
                    depth = up;
                    sign = 1f;
                }
                else
                {
                    wasClear = false;
                    depth = Math.Min(down, up);
                    sign = down < up ? -1f : 1f;
                }
                // An axis it came in along beats one it was already overlapping on; then the shallower one wins.
                bool better = axis < 0
                    || (wasClear && !axisWasClear)
                    || (wasClear == axisWasClear && depth < axisDepth);
                if (better)
                {
                    axis = k;
                    axisDepth = depth;
                    axisSign = sign;
                    axisWasClear = wasClear;
                }
            }
            push[axis] = axisDepth * axisSign;
            return true;
        }

        private static void MoveBody(Rigidbody rb, Vector3 push, List<int> own, List<Collider> colliders, Bounds[] bounds)
        {
            rb.transform.position = rb.transform.position + push;
            Vector3 v = rb.velocity;
            // Pushed up off a collider below: the fall speed it loses is the contact's impulse, and friction
            // takes up to DefaultFriction times that off its sliding speed.
            float slide = Mathf.Sqrt(v.x * v.x + v.z * v.z);
            if (push.y > 0f && v.y < 0f && slide > 0f)
            {
                float keep = Math.Max(0f, slide + DefaultFriction * v.y) / slide;
                v.x *= keep;
                v.z *= keep;
            }
            for (int k = 0; k < 3; k++)
            {
                if (push[k] != 0f && v[k] * push[k] < 0f)
                {
                    v[k] = 0f;
                }
            }
            rb.velocity = v;
            foreach (int i in own)
            {
                bounds[i] = colliders[i].EngineWorldBounds();
            }
        }

        private static bool Touching(Bounds a, Bounds b)
        {
            Vector3 aMin = a.min;
            Vector3 aMax = a.max;
            Vector3 bMin = b.min;
            Vector3 bMax = b.max;
            for (int k = 0; k < 3; k++)
            {
                if (aMax[k] < bMin[k] - ContactSlop || bMax[k] < aMin[k] - ContactSlop)
                {
                    return false;
                }
            }
            return true;
        }

        private static long PairKey(Collider a, Collider b)
        {
            int ia = a.GetInstanceID();
            int ib = b.GetInstanceID();
            if (ia > ib)
            {
                int swap = ia;
                ia = ib;
                ib = swap;
            }
            return ((long)ia << 32) | (uint)ib;
        }

        // Pairs with at least one Rigidbody whose layers collide: a trigger on either side makes a trigger pair
        // (OnTrigger*), otherwise it is a collision pair (OnCollision*), which needs a non-kinematic body as in
        // Unity's collision matrix. Pairs that stopped touching, or lost a side (disabled, inactive, destroyed), exit.
        private static void SendContactMessages(List<Collider> colliders, Rigidbody[] owner, Bounds[] bounds, bool anyBody)
        {
            int n = anyBody ? colliders.Count : 0;
            Dictionary<long, Contact> current = new Dictionary<long, Contact>();
            List<Message> messages = new List<Message>();
            List<int> candidates = new List<int>();
            for (int i = 0; i < n; i++)
            {
                if ((object)owner[i] == null)
                {
                    continue;
                }
                s_Grid.Query(bounds[i], candidates);
                foreach (int j in candidates)
                {
                    if (j == i || (object)owner[j] == (object)owner[i])
                    {
                        continue;
                    }
                    if ((object)owner[j] != null && j < i)
                    {
                        // Both have bodies: the pair was seen from j's side.
                        continue;
                    }
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !Touching(bounds[i], bounds[j]))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && owner[i].isKinematic && ((object)owner[j] == null || owner[j].isKinematic))
                    {
                        continue;
                    }
                    Contact contact = new Contact { A = a, B = b, BodyA = owner[i], BodyB = owner[j], Trigger = trigger };
                    long key = PairKey(a, b);
                    if (current.ContainsKey(key))
                    {
                        continue;
                    }
                    current[key] = contact;
                    Contact before;
                    if (s_Contacts.TryGetValue(key, out before))
                    {
                        if (before.Trigger == trigger)
                        {
                            messages.Add(new Message { Name = trigger ? "OnTriggerStay" : "OnCollisionStay", Pair = contact });
                            continue;
                        }
                        messages.Add(new Message { Name = before.Trigger ? "OnTriggerExit" : "OnCollisionExit", Pair = before });
                    }
                    messages.Add(new Message { Name = trigger ? "OnTriggerEnter" : "OnCollisionEnter", Pair = contact });
                }
            }
            foreach (KeyValuePair<long, Contact> entry in s_Contacts)
            {
                if (!current.ContainsKey(entry.Key))
                {
                    messages.Add(new Message { Name = entry.Value.Trigger ? "OnTriggerExit" : "OnCollisionExit", Pair = entry.Value });
                }
            }
            s_Contacts = current;

            foreach (Message m in messages)
            {
                Send(m.Name, m.Pair.A, m.Pair.BodyA, m.Pair.B, m.Pair.BodyB, m.Pair.Trigger);
                Send(m.Name, m.Pair.B, m.Pair.BodyB, m.Pair.A, m.Pair.BodyA, m.Pair.Trigger);
            }
        }

        // The message goes to the collider's object, and to its Rigidbody's object when that is another one.
        private static void Send(string name, Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, bool trigger)
        {
            if (self == null || self.gameObject == null)
            {
                return;
            }
            object argument = trigger ? (object)other : new Collision(other, otherBody);
            GameObject target = self.gameObject;
            target.SendMessage(name, argument, SendMessageOptions.DontRequireReceiver);
            if (selfBody != null && selfBody.gameObject != null && selfBody.gameObject != target)
            {
                selfBody.gameObject.SendMessage(name, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        // A uniform grid over the colliders' bounds, so that a body is tested only against the colliders near it;
        // boxes that span too many cells (a whole-level ground) are kept in a list that every query returns.
        private sealed class BoundsGrid
        {
            private const float CellSize = 4f;
            private const int MaxCellsPerBox = 64;
            // Query boxes grow by this much, so that small pushes during a step still find their neighbours.
            private const float Margin = 0.05f;

            private readonly Dictionary<long, List<int>> m_Cells = new Dictionary<long, List<int>>();
            private readonly Stack<List<int>> m_Pool = new Stack<List<int>>();
            private readonly List<int> m_Large = new List<int>();
            private int[] m_Stamp = new int[0];
            private int m_StampValue;

            internal void Build(Bounds[] bounds, int count)
            {
                foreach (List<int> list in m_Cells.Values)
                {
                    list.Clear();
                    m_Pool.Push(list);
                }
                m_Cells.Clear();
                m_Large.Clear();
                if (m_Stamp.Length < count)
                {
                    m_Stamp = new int[Math.Max(count, m_Stamp.Length * 2)];
                    m_StampValue = 0;
                }
                for (int i = 0; i < count; i++)
                {
                    int x0, y0, z0, x1, y1, z1;
                    if (!CellRange(bounds[i], 0f, out x0, out y0, out z0, out x1, out y1, out z1))
                    {
                        m_Large.Add(i);
                        continue;
                    }
                    for (int x = x0; x <= x1; x++)
                    {
                        for (int y = y0; y <= y1; y++)
                        {
                            for (int z = z0; z <= z1; z++)
                            {
                                long key = Key(x, y, z);
                                List<int> list;
                                if (!m_Cells.TryGetValue(key, out list))
                                {
                                    list = m_Pool.Count > 0 ? m_Pool.Pop() : new List<int>();
                                    m_Cells[key] = list;
                                }
                                list.Add(i);
                            }
                        }
                    }
                }
            }

            // The indices of the boxes that may touch b, ascending.
            internal void Query(Bounds b, List<int> result)
            {
                result.Clear();
                if (++m_StampValue == int.MaxValue)
                {
                    Array.Clear(m_Stamp, 0, m_Stamp.Length);
                    m_StampValue = 1;
                }
                foreach (int i in m_Large)
                {
                    Add(i, result);
                }
                int x0, y0, z0, x1, y1, z1;
                if (!CellRange(b, Margin, out x0, out y0, out z0, out x1, out y1, out z1))
                {
                    // A huge query box: every box.
                    foreach (List<int> list in m_Cells.Values)
                    {
                        foreach (int i in list)
                        {
                            Add(i, result);
                        }
                    }
                }
                else
                {
                    for (int x = x0; x <= x1; x++)
                    {
                        for (int y = y0; y <= y1; y++)
                        {
                            for (int z = z0; z <= z1; z++)
                            {
                                List<int> list;
                                if (m_Cells.TryGetValue(Key(x, y, z), out list))
                                {
                                    foreach (int i in list)
                                    {
                                        Add(i, result);
                                    }
                                }
                            }
                        }
                    }
                }
                result.Sort();
            }

            private void Add(int i, List<int> result)
            {
                if (m_Stamp[i] != m_StampValue)
                {
                    m_Stamp[i] = m_StampValue;
                    result.Add(i);
                }
            }

            private static bool CellRange(Bounds b, float margin, out int x0, out int y0, out int z0, out int x1, out int y1, out int z1)
            {
                Vector3 min = b.min;
                Vector3 max = b.max;
                x0 = y0 = z0 = x1 = y1 = z1 = 0;
                for (int k = 0; k < 3; k++)
                {
                    float lo = (min[k] - margin) / CellSize;
                    float hi = (max[k] + margin) / CellSize;
                    if (float.IsNaN(lo) || float.IsNaN(hi) || Math.Abs(lo) > 1E6f || Math.Abs(hi) > 1E6f)
                    {
                        return false;
                    }
                }
                x0 = (int)Math.Floor((min.x - margin) / CellSize);
                y0 = (int)Math.Floor((min.y - margin) / CellSize);
                z0 = (int)Math.Floor((min.z - margin) / CellSize);
                x1 = (int)Math.Floor((max.x + margin) / CellSize);
                y1 = (int)Math.Floor((max.y + margin) / CellSize);
                z1 = (int)Math.Floor((max.z + margin) / CellSize);
                long cells = (long)(x1 - x0 + 1) * (y1 - y0 + 1) * (z1 - z0 + 1);
                return cells <= MaxCellsPerBox;
            }

            private static long Key(int x, int y, int z)
            {
                return ((long)(x & 0x1FFFFF) << 42) | ((long)(y & 0x1FFFFF) << 21) | (long)(z & 0x1FFFFF);
            }
        }
    }
}
