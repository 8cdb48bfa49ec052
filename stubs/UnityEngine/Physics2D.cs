// Stand-in for the Unity engine (not rebuilt): 2D bodies, colliders and a simple physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool simulated = true;
    }

    public abstract class Collider2D : Behaviour {
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center => transform.TransformPoint(offset);
        internal abstract bool Overlaps(Collider2D other, float skin = 0);
        internal abstract Vector2 ClosestPoint(Vector2 p);
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal float Radius => radius * transform.Scale;
        internal override bool Overlaps(Collider2D other, float skin = 0) => (Center - other.ClosestPoint(Center)).magnitude < Radius + skin;
        internal override Vector2 ClosestPoint(Vector2 p) {
            Vector2 d = p - Center;
            return d.magnitude <= Radius ? p : Center + d.normalized * Radius;
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = Vector2.one;
        internal Vector2 Half => size * (transform.Scale / 2);
        internal override bool Overlaps(Collider2D other, float skin = 0) {
            if (other is BoxCollider2D b) {
                return Math.Abs(Center.x - b.Center.x) < Half.x + b.Half.x + skin && Math.Abs(Center.y - b.Center.y) < Half.y + b.Half.y + skin;
            }
            return other.Overlaps(this, skin);
        }
        internal override Vector2 ClosestPoint(Vector2 p) =>
            new Vector2(Mathf.Clamp(p.x, Center.x - Half.x, Center.x + Half.x), Mathf.Clamp(p.y, Center.y - Half.y, Center.y + Half.y));
    }

    public struct ContactPoint2D {
        public Vector2 point;
    }

    public class Collision2D {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    /// <summary>
    /// Each frame a simulated body gets gravity and moves by its velocity; its colliders are tested
    /// against every other enabled collider. A trigger on either side gives trigger messages;
    /// otherwise collision messages, and the body stops where it touches. A body touching a solid
    /// (within the contact offset) where it stands is in contact with it before it moves.
    /// </summary>
    static class Physics2D {
        const float ContactOffset = 0.01f;
        internal static readonly HashSet<(Collider2D, Collider2D, bool trigger)> contacts = new HashSet<(Collider2D, Collider2D, bool)>();

        internal static void Step(float dt) {
            List<GameObject> live = EngineHost.Live().ToList();
            List<Collider2D> colliders = live.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D, bool)>();
            var touching = new HashSet<(Collider2D, Collider2D, bool)>();
            foreach (Rigidbody2D body in live.SelectMany(g => g.components.OfType<Rigidbody2D>()).Where(b => b.simulated).ToList()) {
                List<Collider2D> own = colliders.Where(c => c.gameObject == body.gameObject).ToList();
                List<Collider2D> others = colliders.Where(c => c.gameObject != body.gameObject).ToList();
                foreach (Collider2D a in own.Where(c => !c.isTrigger)) {
                    foreach (Collider2D b in others.Where(c => !c.isTrigger && a.Overlaps(c, ContactOffset))) touching.Add((a, b, false));
                }
                // Gravity is fixed at 9.81 straight down in this stub; Unity takes it from
                // Physics2D.gravity, which a program can change.
                body.velocity.y -= 9.81f * body.gravityScale * dt;
                Transform t = body.transform;
                Vector3 from = t.position, to = from + (Vector3)(body.velocity * dt);
                t.position = to;
                var solids = new List<(Collider2D, Collider2D)>();
                foreach (Collider2D a in own) {
                    foreach (Collider2D b in others.Where(c => a.Overlaps(c))) {
                        if (a.isTrigger || b.isTrigger) now.Add((a, b, true));
                        else solids.Add((a, b));
                    }
                }
                if (solids.Count == 0) continue;
                // Stops the body where it first touches, found by halving the step.
                Vector3 free = from;
                // Unlike Unity's solver, which pushes overlapping bodies apart, the body ends at
                // the last tested free position, at most the step divided by 4096 short of
                // touching.
                for (int i = 0; i < 12; i++) {
                    t.position = (free + to) / 2;
                    if (solids.Any(p => p.Item1.Overlaps(p.Item2))) to = t.position;
                    else free = t.position;
                }
                t.position = free;
                // Every solid hit zeroes the whole velocity here, where Unity's solver resolves
                // the contact and can keep the body's sliding or bounce motion.
                body.velocity = Vector2.zero;
                foreach (var (a, b) in solids) now.Add((a, b, false));
            }
            foreach (var p in now.Union(touching).Where(p => !contacts.Contains(p)).ToList()) Both(p, p.Item3 ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            // Only trigger pairs get a Stay message in this stub; Unity also sends
            // OnCollisionStay2D every frame that two solids keep touching.
            foreach (var p in now.Where(p => p.Item3).ToList()) Both(p, "OnTriggerStay2D");
            foreach (var p in contacts.Union(touching).Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Both(p, p.Item3 ? "OnTriggerExit2D" : "OnCollisionExit2D");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Both((Collider2D a, Collider2D b, bool trigger) p, string message) {
            // A contact whose collider an earlier message of this step turned off sends no more.
            if (!message.EndsWith("Exit2D") && !(p.a.enabled && p.b.enabled && p.a && p.b)) return;
            if (p.trigger) {
                EngineHost.SendTo(p.a.gameObject, message, p.b);
                EngineHost.SendTo(p.b.gameObject, message, p.a);
                return;
            }
            var point = new[] { new ContactPoint2D { point = p.b.ClosestPoint(p.a.Center) } };
            EngineHost.SendTo(p.a.gameObject, message, new Collision2D { collider = p.b, contacts = point });
            EngineHost.SendTo(p.b.gameObject, message, new Collision2D { collider = p.a, contacts = point });
        }
    }
}
