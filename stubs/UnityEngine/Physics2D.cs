// Stand-in for the Unity engine's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, Collision2D),
// plain: bodies fall and move by their velocity, boxes are axis-aligned, and overlaps that begin
// are reported (OnTriggerEnter2D, OnCollisionEnter2D) with no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        private Vector2 force;
        private float torque;

        /// <summary>
        /// A kinematic body takes no force. An impulse changes the velocity at once (mass 1), a
        /// force over the next step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) {
                return;
            }
            if (mode == ForceMode2D.Impulse) {
                velocity = velocity + force;
            } else {
                this.force = this.force + force;
            }
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) {
                return;
            }
            if (mode == ForceMode2D.Impulse) {
                angularVelocity += torque;
            } else {
                this.torque += torque;
            }
        }

        internal void Step(float dt)
        {
            // Force mode adds force times the step with no mass or drag, while Unity divides by
            // the body's mass; the two agree only at Unity's default mass of 1 and zero drag.
            velocity = velocity + (force + Vector2.up * (Physics2D.Gravity * gravityScale)) * dt;
            angularVelocity += torque * dt;
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3) velocity * dt;
            transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// Size and offset are scaled by the transform; rotation is left out.
        /// </summary>
        public override Bounds bounds {
            get {
                Vector3 s = transform.localScale;
                var center = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }

        public GameObject gameObject {
            get { return collider.gameObject; }
        }
    }

    internal static class Physics2D
    {
        internal const float Gravity = -9.81f;
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        internal static void Step(float dt)
        {
            var live = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
            foreach (var body in live.OfType<Rigidbody2D>().Where(b => !b.isKinematic)) {
                body.Step(dt);
            }

            var colliders = live.OfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) {
                        Begin(a, b);
                    }
                }
            }
            // Overlaps that end are simply dropped, with no OnTriggerExit2D or OnCollisionExit2D
            // messages as Unity sends.
            touching = now;
        }

        private static void Begin(Collider2D a, Collider2D b)
        {
            // Trigger messages here need no Rigidbody2D on either object, unlike Unity, which
            // sends OnTriggerEnter2D only when at least one of the two has one.
            if (a.isTrigger || b.isTrigger) {
                a.gameObject.SendMessage("OnTriggerEnter2D", b);
                b.gameObject.SendMessage("OnTriggerEnter2D", a);
            } else if (IsDynamic(a) || IsDynamic(b)) {
                a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
            }
        }

        private static bool IsDynamic(Collider2D c)
        {
            var body = c.GetComponent<Rigidbody2D>();
            return body != null && !body.isKinematic;
        }
    }
}
