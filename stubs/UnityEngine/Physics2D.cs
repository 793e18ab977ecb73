// Stands in for Unity's 2D physics components: Rigidbody2D and Collider2D (contacts are the host's part).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;

        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();

        static Rigidbody2D() { EngineLoop.Tick += Step; }

        public Rigidbody2D() { bodies.Add(this); }

        // Each frame a simulated body on an active object moves by its velocity.
        static void Step(float dt)
        {
            bodies.RemoveAll(b => b == null);
            foreach (Rigidbody2D b in bodies.ToArray())
                if (b.simulated && b.gameObject.activeInHierarchy)
                    b.transform.position += (Vector3)(b.velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }
}
