// Stands in for Unity's 2D physics components: Rigidbody2D moves by its velocity, and a body that comes
// into a trigger Collider2D's box sends OnTriggerEnter2D. No other physics.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;

        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        readonly HashSet<Collider2D> inside = new HashSet<Collider2D>();

        static Rigidbody2D() { EngineLoop.Tick += Step; }

        public Rigidbody2D() { bodies.Add(this); }

        // Each frame a simulated body on an active object moves by its velocity; its object and each
        // trigger it has come into get OnTriggerEnter2D with the other's collider, once an entering.
        static void Step(float dt)
        {
            bodies.RemoveAll(b => b == null);
            Collider2D.all.RemoveAll(c => c == null);
            foreach (Rigidbody2D b in bodies.ToArray())
            {
                if (!b.simulated || !b.gameObject.activeInHierarchy) continue;
                b.transform.position += (Vector3)(b.velocity * dt);
                foreach (Collider2D c in Collider2D.all.ToArray())
                {
                    if (!c.isTrigger || !c.isActiveAndEnabled || c.gameObject == b.gameObject || !c.Contains(b.transform.position)) b.inside.Remove(c);
                    else if (b.inside.Add(c))
                    {
                        b.gameObject.Message("OnTriggerEnter2D", c);
                        c.gameObject.Message("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                    }
                }
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        // The box around the object's position, as a box collider's size.
        public Vector2 size = Vector2.one;

        internal static readonly List<Collider2D> all = new List<Collider2D>();

        public Collider2D() { all.Add(this); }

        internal bool Contains(Vector3 p) =>
            System.Math.Abs(p.x - transform.position.x) <= size.x / 2 && System.Math.Abs(p.y - transform.position.y) <= size.y / 2;
    }
}
