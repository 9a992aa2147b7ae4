// Stand-in for UnityEngine's Physics (no engine here): each fixed step moves the Rigidbodies, pushes them out of solid colliders and sends the trigger and collision messages; queries test the colliders' world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        // Bounds closer than this count as touching (a body resting on the ground keeps its contact).
        private const float ContactSlop = 1E-4f;

        private static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        // Row i holds a bit for each layer that layer i ignores (the project's layer collision matrix).
        private static readonly int[] s_IgnoreLayers = new int[32];
        // The touching pairs of the last step, keyed by the two colliders' instance ids.
        private static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        // Where each body stood at the end of the last step (to tell the side it came in from).
        private static Dictionary<Rigidbody, Vector3> s_LastPositions = new Dictionary<Rigidbody, Vector3>();

        public static Vector3 gravity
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

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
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
            // The face entered: the axis where the point lies on the box's side, against the ray.
            Vector3 normal = Vector3.zero;
            float best = float.PositiveInfinity;
            Vector3 min = b.min;
            Vector3 max = b.max;
            for (int i = 0; i < 3; i++)
            {
                float dMin = Math.Abs(point[i] - min[i]);
                float dMax = Math.Abs(point[i] - max[i]);
                if (dMin < best && ray.direction[i] > 0f)
                {
                    best = dMin;
                    normal = Vector3.zero;
                    normal[i] = -1f;
                }
                if (dMax < best && ray.direction[i] < 0f)
                {
                    best = dMax;
                    normal = Vector3.zero;
                    normal[i] = 1f;
                }
            }
            hit = new RaycastHit(point, normal, distance, c);
            return true;
        }

        // The enabled colliders on active scene objects.
        private static List<Collider> LiveColliders()
        {
            List<Collider> result = new List<Collider>();
            foreach (GameObject go in GameObject.AllInScene)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.enabled)
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        private struct Contact
        {
            public Collider A;
            public Collider B;
            public Rigidbody BodyA;
            public Rigidbody BodyB;
            public bool Trigger;
        }

        private struct Message
        {
            public string Name;
            public Contact Pair;
        }

        // One fixed step (called by the frame loop after the scripts' FixedUpdate): move the bodies,
        // push them out of solid colliders, then send Enter/Stay/Exit for the touching pairs.
        internal static void EngineStep()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in GameObject.AllInScene)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    bodies.Add(rb);
                }
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.enabled)
                    {
                        colliders.Add(c);
                    }
                }
            }

            // Motion.
            Dictionary<Rigidbody, Vector3> previous = new Dictionary<Rigidbody, Vector3>();
            foreach (Rigidbody rb in bodies)
            {
                Vector3 last;
                previous[rb] = s_LastPositions.TryGetValue(rb, out last) ? last : rb.transform.position;
                rb.EngineIntegrate(dt);
            }

            // Each collider's body and bounds; the colliders of each body.
            int n = colliders.Count;
            Rigidbody[] owner = new Rigidbody[n];
            Bounds[] bounds = new Bounds[n];
            Dictionary<Rigidbody, List<int>> bodyColliders = new Dictionary<Rigidbody, List<int>>();
            for (int i = 0; i < n; i++)
            {
                owner[i] = colliders[i].attachedRigidbody;
                bounds[i] = colliders[i].EngineWorldBounds();
                if (owner[i] != null)
                {
                    List<int> list;
                    if (!bodyColliders.TryGetValue(owner[i], out list))
                    {
                        list = new List<int>();
                        bodyColliders[owner[i]] = list;
                    }
                    list.Add(i);
                }
            }

            ResolvePenetrations(colliders, owner, bounds, bodyColliders, previous);

            s_LastPositions.Clear();
            foreach (Rigidbody rb in bodies)
            {
                s_LastPositions[rb] = rb.transform.position;
            }

            SendContactMessages(colliders, owner, bounds);
        }

        // A non-kinematic body that overlaps a solid collider of another object is pushed out along the axis of
        // least penetration (preferring the axes it was clear on at the last step, i.e. the side it came in from)
        // and loses the part of its velocity that goes into that collider. Two moving bodies share the push.
        private static void ResolvePenetrations(List<Collider> colliders, Rigidbody[] owner, Bounds[] bounds,
            Dictionary<Rigidbody, List<int>> bodyColliders, Dictionary<Rigidbody, Vector3> previous)
        {
            int n = colliders.Count;
            Dictionary<Rigidbody, int> order = new Dictionary<Rigidbody, int>();
            foreach (Rigidbody rb in bodyColliders.Keys)
            {
                order[rb] = order.Count;
            }
            foreach (KeyValuePair<Rigidbody, List<int>> entry in bodyColliders)
            {
                Rigidbody rb = entry.Key;
                if (rb.isKinematic)
                {
                    continue;
                }
                foreach (int i in entry.Value)
                {
                    if (colliders[i].isTrigger)
                    {
                        continue;
                    }
                    for (int j = 0; j < n; j++)
                    {
                        Rigidbody other = owner[j];
                        if (other == rb || colliders[j].isTrigger)
                        {
                            continue;
                        }
                        bool otherMoves = other != null && !other.isKinematic;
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
                        if (!Penetration(bounds[i], bounds[j], rb.transform.position - previous[rb], out push))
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

        // The smallest axis-aligned move that takes box a out of box b (a moved by 'moved' since the last step).
        private static bool Penetration(Bounds a, Bounds b, Vector3 moved, out Vector3 push)
        {
            push = Vector3.zero;
            Vector3 aMin = a.min;
            Vector3 aMax = a.max;
            Vector3 bMin = b.min;
            Vector3 bMax = b.max;
            float[] depth = new float[3];
            float[] sign = new float[3];
            bool[] wasClear = new bool[3];
            bool anyClear = false;
            for (int k = 0; k < 3; k++)
            {
                float down = aMax[k] - bMin[k];
                float up = bMax[k] - aMin[k];
                if (down <= 0f || up <= 0f)
                {
                    return false;
                }
                float prevMin = aMin[k] - moved[k];
                float prevMax = aMax[k] - moved[k];
                if (prevMax <= bMin[k] + ContactSlop)
                {
                    wasClear[k] = true;
                    depth[k] = down;
                    sign[k] = -1f;
                }
                else if (prevMin >= bMax[k] - ContactSlop)
                {
                    wasClear[k] = true;
                    depth[k] = up;
                    sign[k] = 1f;
                }
                else if (down < up)
                {
                    depth[k] = down;
                    sign[k] = -1f;
                }
                else
                {
                    depth[k] = up;
                    sign[k] = 1f;
                }
                anyClear |= wasClear[k];
            }
            int axis = -1;
            for (int k = 0; k < 3; k++)
            {
                if (anyClear && !wasClear[k])
                {
                    continue;
                }
                if (axis < 0 || depth[k] < depth[axis])
                {
                    axis = k;
                }
            }
            push[axis] = depth[axis] * sign[axis];
            return true;
        }

        private static void MoveBody(Rigidbody rb, Vector3 push, List<int> own, List<Collider> colliders, Bounds[] bounds)
        {
            rb.transform.position = rb.transform.position + push;
            Vector3 v = rb.velocity;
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
        private static void SendContactMessages(List<Collider> colliders, Rigidbody[] owner, Bounds[] bounds)
        {
            int n = colliders.Count;
            Dictionary<long, Contact> current = new Dictionary<long, Contact>();
            List<Message> messages = new List<Message>();
            for (int i = 0; i < n; i++)
            {
                if (owner[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < n; j++)
                {
                    if (j == i || owner[j] == owner[i])
                    {
                        continue;
                    }
                    if (owner[j] != null && j < i)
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
                    if (!trigger && owner[i].isKinematic && (owner[j] == null || owner[j].isKinematic))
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
    }
}
