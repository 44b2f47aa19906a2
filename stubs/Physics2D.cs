// A stand-in for the Unity engine, not Unity: a small 2D physics of boxes, with gravity, triggers,
// collisions and bodies pushed out of static colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, gravityScale = 1;

        public void AddForce (Vector2 force) => velocity += force * (Time.deltaTime / mass);
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
        internal virtual Vector2 HalfSize => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2 (1, 1);
        internal override Vector2 HalfSize => new Vector2 (size.x * Math.Abs (transform.localScale.x), size.y * Math.Abs (transform.localScale.y)) / 2;
    }

    /// <summary>Touches others as the square around it.</summary>
    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;
        internal override Vector2 HalfSize {
            get {
                var r = radius * Math.Max (Math.Abs (transform.localScale.x), Math.Abs (transform.localScale.y));
                return new Vector2 (r, r);
            }
        }
    }

    public class Collision2D {
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics2D {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

        internal static void Step () {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D> ()) {
                body.velocity += new Vector2 (0, -9.81f * body.gravityScale * Time.deltaTime);
                body.transform.position += (Vector3) (body.velocity * Time.deltaTime);
            }
            var colliders = Object.FindObjectsOfType<Collider2D> ().Where (c => c.enabled).ToList ();
            var now = new HashSet<(Collider2D, Collider2D)> ();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D> (), bodyB = b.GetComponent<Rigidbody2D> ();
                    if ((bodyA == null && bodyB == null) || !Touch (a, b)) continue;
                    now.Add ((a, b));
                    if (a.isTrigger || b.isTrigger || (bodyA != null && bodyB != null)) continue;
                    if (bodyA != null) PushOut (a, bodyA, b); else PushOut (b, bodyB, a);
                }
            foreach (var pair in touching.Where (p => !now.Contains (p)).ToList ()) Tell (pair, "Exit");
            foreach (var pair in now.Where (p => !touching.Contains (p)).ToList ()) Tell (pair, "Enter");
            touching = now;
        }

        private static Vector2 Overlap (Collider2D a, Collider2D b) {
            var d = (Vector2) a.transform.position - (Vector2) b.transform.position;
            return a.HalfSize + b.HalfSize - new Vector2 (Math.Abs (d.x), Math.Abs (d.y));
        }

        private static bool Touch (Collider2D a, Collider2D b) {
            var overlap = Overlap (a, b);
            return overlap.x >= -1e-4f && overlap.y >= -1e-4f;
        }

        /// <summary>Pushes the body out along the shallower axis and stops it on that axis.</summary>
        private static void PushOut (Collider2D collider, Rigidbody2D body, Collider2D wall) {
            var overlap = Overlap (collider, wall);
            if (overlap.x <= 0 || overlap.y <= 0) return;
            var position = body.transform.position;
            var velocity = body.velocity;
            if (overlap.x < overlap.y) {
                position.x += position.x < wall.transform.position.x ? -overlap.x : overlap.x;
                velocity.x = 0;
            } else {
                position.y += position.y < wall.transform.position.y ? -overlap.y : overlap.y;
                velocity.y = 0;
            }
            body.transform.position = position;
            body.velocity = velocity;
        }

        private static void Tell ((Collider2D a, Collider2D b) pair, string stage) {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Tell (pair.a, pair.b, trigger, stage);
            Tell (pair.b, pair.a, trigger, stage);
        }

        private static void Tell (Collider2D self, Collider2D other, bool trigger, string stage) {
            if (!self.gameObject) return;
            object argument = trigger ? other : new Collision2D { gameObject = other.gameObject };
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour> ().ToList ())
                StandIn.Send (b, (trigger ? "OnTrigger" : "OnCollision") + stage + "2D", argument);
        }
    }
}
