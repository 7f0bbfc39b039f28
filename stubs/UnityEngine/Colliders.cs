// Stand-in for the Unity engine: 2D colliders (as boxes scaled by the transform) and Collision2D.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The body this collider moves with: on its own GameObject or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body) return body;
                }
                return null;
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            GetBox(out Vector2 min, out Vector2 max);
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        /// <summary>The local box of the shape, before the transform's scale.</summary>
        internal abstract void LocalBox(out Vector2 center, out Vector2 size);

        /// <summary>The world box: scaled by the absolute lossy scale, centred on the transformed offset; rotation is ignored.</summary>
        internal void GetBox(out Vector2 min, out Vector2 max)
        {
            LocalBox(out Vector2 center, out Vector2 size);
            Vector3 scale = transform.lossyScale;
            Vector3 c = transform.position + transform.rotation * new Vector3(center.x * scale.x, center.y * scale.y, 0);
            Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) / 2;
            min = new Vector2(c.x - half.x, c.y - half.y);
            max = new Vector2(c.x + half.x, c.y + half.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void LocalBox(out Vector2 center, out Vector2 size)
        {
            center = offset;
            size = this.size;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points =
        {
            new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
        };

        // The bounds of the points stand in for the polygon.
        internal override void LocalBox(out Vector2 center, out Vector2 size)
        {
            if (points == null || points.Length == 0)
            {
                center = offset;
                size = Vector2.zero;
                return;
            }
            Vector2 min = points[0], max = points[0];
            foreach (Vector2 p in points)
            {
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            center = offset + (min + max) / 2;
            size = max - min;
        }
    }

    /// <summary>One side's view of a contact: collider/gameObject are the other side, otherCollider is the receiver's own.</summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            // One contact, in the middle of where the two boxes meet.
            collider.GetBox(out Vector2 amin, out Vector2 amax);
            otherCollider.GetBox(out Vector2 bmin, out Vector2 bmax);
            Vector2 lo = new Vector2(Mathf.Max(amin.x, bmin.x), Mathf.Max(amin.y, bmin.y));
            Vector2 hi = new Vector2(Mathf.Min(amax.x, bmax.x), Mathf.Min(amax.y, bmax.y));
            contacts = new[] { new ContactPoint2D { point = (lo + hi) / 2 } };
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }
}
