// Stand-in for the Unity engine: plain 2D physics (Physics2D step and queries, RaycastHit2D, Ray2D, LayerMask).
// Boxes only: gravity and velocity, push-out from solid colliders, collision/trigger messages, ignore pairs and layer pairs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // A resting body is still "touching" what it stands on within this gap.
        const float ContactSlop = 0.01f;
        const float Eps = 1e-5f;

        static readonly bool[] ignoredLayers = new bool[32 * 32];
        static readonly HashSet<Pair> ignoredPairs = new HashSet<Pair>();
        static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        static Physics2D() { Reset(); }

        /// <summary>Host side: back to the project's settings (gravity, layer matrix), no ignored pairs, no contacts.</summary>
        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            Array.Clear(ignoredLayers);
            ignoredPairs.Clear();
            contacts.Clear();
            // The project's layer matrix: bullets pass their owner's layer and each other ("so bullets dont hurt its owner").
            foreach (string[] pair in new[] { new[] { "BulletPlayer", "Player" }, new[] { "BulletPlayer", "BulletPlayer" },
                new[] { "BulletEnemy", "Enemy" }, new[] { "BulletEnemy", "BulletEnemy" } })
                IgnoreLayerCollision(LayerMask.NameToLayer(pair[0]), LayerMask.NameToLayer(pair[1]));
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) ignoredPairs.Add(new Pair(collider1, collider2));
            else ignoredPairs.Remove(new Pair(collider1, collider2));
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1 * 32 + layer2] = ignore;
            ignoredLayers[layer2 * 32 + layer1] = ignore;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            float bestT = distance;
            foreach (Collider2D c in EngineHost.Live<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.GetBox(out Vector2 min, out Vector2 max);
                if (!Slab(origin, d, min, max, out float t) || t > bestT || (best.collider != null && t == bestT)) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
            }
            return best;
        }

        // Ray against an axis-aligned box; a ray starting inside hits at distance 0 (queries start in colliders).
        static bool Slab(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) { t = 0; return false; }
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) { t = 0; return false; }
            }
            t = tMin;
            return true;
        }

        /// <summary>One fixed step: bodies move and are pushed out of solids, then the contact messages go out.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = EngineHost.Live<Collider2D>().Where(c => c.enabled).ToList();
            foreach (Rigidbody2D body in EngineHost.Live<Rigidbody2D>().ToList())
            {
                // Kinematic bodies are skipped, so their velocity never moves them in this stub,
                // unlike Unity, which moves a kinematic Rigidbody2D by its velocity.
                if (!body || !body.IsDynamic) continue;
                List<Collider2D> own = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
                // Only static colliders and kinematic bodies count as solids, so two dynamic
                // bodies pass through each other here and only get contact messages, unlike Unity,
                // which pushes dynamic bodies apart.
                List<Collider2D> solids = colliders.Where(c => !c.isTrigger && (c.attachedRigidbody == null || !c.attachedRigidbody.IsDynamic)
                    && c.attachedRigidbody != body).ToList();
                body.Integrate(dt, own, solids);
            }

            var min = new Vector2[colliders.Count];
            var max = new Vector2[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) colliders[i].GetBox(out min[i], out max[i]);
            var now = new Dictionary<Pair, bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    float slop = trigger ? 0 : ContactSlop;
                    if (min[i].x < max[j].x + slop && min[j].x < max[i].x + slop && min[i].y < max[j].y + slop && min[j].y < max[i].y + slop
                        && CanTouch(a, b, trigger))
                        now[new Pair(a, b)] = trigger;
                }

            Dictionary<Pair, bool> before = contacts;
            contacts = now;
            // Collisions only send OnCollisionEnter2D, and no pair that ends sends anything,
            // unlike Unity, which also sends OnCollisionStay2D, OnCollisionExit2D and
            // OnTriggerExit2D.
            foreach (var pair in now)
            {
                bool was = before.ContainsKey(pair.Key);
                if (pair.Value) SendTrigger(pair.Key, was ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else if (!was) SendCollision(pair.Key);
            }
        }

        internal static bool Ignored(Collider2D a, Collider2D b) =>
            ignoredPairs.Contains(new Pair(a, b)) || ignoredLayers[a.gameObject.layer * 32 + b.gameObject.layer];

        static bool CanTouch(Collider2D a, Collider2D b, bool trigger)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            // Two colliders of one body never touch; static ones need a body on the other side.
            if (ra == rb) return false;
            if (!trigger && !(ra && ra.IsDynamic) && !(rb && rb.IsDynamic)) return false;
            return !Ignored(a, b);
        }

        // Nothing destroyed by an earlier message of this step hears of it.
        static bool Alive(Collider2D c) => !EngineHost.IsDying(c) && c.enabled && c.gameObject.activeInHierarchy;

        static IEnumerable<GameObject> Receivers(Collider2D c)
        {
            yield return c.gameObject;
            Rigidbody2D body = c.attachedRigidbody;
            if (body && body.gameObject != c.gameObject) yield return body.gameObject;
        }

        static void SendTrigger(Pair p, string message)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (p.a, p.b), (p.b, p.a) })
                foreach (GameObject go in Receivers(self).ToList())
                    if (Alive(self) && Alive(other) && !EngineHost.IsDying(go))
                        go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        static void SendCollision(Pair p)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (p.a, p.b), (p.b, p.a) })
            {
                var collision = new Collision2D(other, self);
                foreach (GameObject go in Receivers(self).ToList())
                    if (Alive(self) && Alive(other) && !EngineHost.IsDying(go))
                        go.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
            }
        }

        // An unordered pair of colliders, compared by reference.
        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a, b;
            public Pair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct Ray2D
    {
        public Vector2 origin;
        public Vector2 direction;
        public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct LayerMask
    {
        // The project's layer table: Unity's built-in layers, then the game's from 8 on (StaticCollision at 8).
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "StaticCollision", "Player", "Enemy", "BulletPlayer", "BulletEnemy", "DynamicCollision"
        };

        [SerializeField] int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
