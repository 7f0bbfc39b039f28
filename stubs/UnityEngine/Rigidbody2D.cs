// Stand-in for the Unity engine: Rigidbody2D (gravity, forces, velocity, constraints, push-out from solid colliders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        [NonSerialized] Vector2 force;
        [NonSerialized] float torque;

        const float Eps = 1e-5f;

        internal bool IsDynamic => !isKinematic;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // The body's rotational inertia is taken as its mass; angularVelocity is in degrees per second.
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / mass * Mathf.Rad2Deg;
            else this.torque += torque;
        }

        /// <summary>One fixed step: a dynamic body gains gravity and forces, then moves along y and x, stopped by the solids it runs into.</summary>
        internal void Integrate(float dt, List<Collider2D> own, List<Collider2D> solids)
        {
            if (IsDynamic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                // Spin never slows here, unlike Unity, which applies angular drag (0.05 by
                // default).
                angularVelocity += torque / mass * Mathf.Rad2Deg * dt;
            }
            force = Vector2.zero;
            torque = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0;

            if (angularVelocity != 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
            if (!IsDynamic)
            {
                position += velocity * dt;
                return;
            }
            Move(1, velocity.y * dt, own, solids);
            // Nothing slows a body sliding along a surface here, unlike Unity, which applies
            // friction (0.4 when no physics material is set).
            Move(0, velocity.x * dt, own, solids);
            PushOut(own, solids);
        }

        static float Axis(Vector2 v, int axis) => axis == 0 ? v.x : v.y;

        void Shift(int axis, float d)
        {
            Vector3 p = transform.position;
            if (axis == 0) p.x += d; else p.y += d;
            transform.position = p;
        }

        void StopInto(int axis, float direction)
        {
            if (axis == 0 && velocity.x * direction > 0) velocity.x = 0;
            if (axis == 1 && velocity.y * direction > 0) velocity.y = 0;
        }

        static bool Overlaps(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax) =>
            amin.x < bmax.x - Eps && bmin.x < amax.x - Eps && amin.y < bmax.y - Eps && bmin.y < amax.y - Eps;

        // Moves along one axis; a solid entered by this move puts the body back against its face.
        void Move(int axis, float delta, List<Collider2D> own, List<Collider2D> solids)
        {
            if (delta == 0) return;
            Shift(axis, delta);
            foreach (Collider2D c in own)
                foreach (Collider2D s in solids)
                {
                    if (Physics2D.Ignored(c, s)) continue;
                    c.GetBox(out Vector2 cmin, out Vector2 cmax);
                    s.GetBox(out Vector2 smin, out Vector2 smax);
                    if (!Overlaps(cmin, cmax, smin, smax)) continue;
                    bool wasInside = Axis(cmin, axis) - delta < Axis(smax, axis) - Eps && Axis(smin, axis) < Axis(cmax, axis) - delta - Eps;
                    if (wasInside) continue;
                    Shift(axis, delta < 0 ? Axis(smax, axis) - Axis(cmin, axis) : Axis(smin, axis) - Axis(cmax, axis));
                    StopInto(axis, delta);
                }
        }

        // A body still inside a solid (placed there, or the solid moved) leaves by the shortest way.
        void PushOut(List<Collider2D> own, List<Collider2D> solids)
        {
            foreach (Collider2D c in own)
                foreach (Collider2D s in solids)
                {
                    if (Physics2D.Ignored(c, s)) continue;
                    c.GetBox(out Vector2 cmin, out Vector2 cmax);
                    s.GetBox(out Vector2 smin, out Vector2 smax);
                    if (!Overlaps(cmin, cmax, smin, smax)) continue;
                    float[] shifts = { smax.x - cmin.x, smin.x - cmax.x, smax.y - cmin.y, smin.y - cmax.y };
                    int best = 0;
                    for (int i = 1; i < 4; i++)
                        if (Math.Abs(shifts[i]) < Math.Abs(shifts[best])) best = i;
                    Shift(best / 2, shifts[best]);
                    StopInto(best / 2, -shifts[best]);
                }
        }
    }
}
