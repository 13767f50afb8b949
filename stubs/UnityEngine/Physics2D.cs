// Stand-in for the Unity engine: 2D physics as a plain stand-in. A Rigidbody2D moves its transform by its
// velocity and gravity (-9.81 * gravityScale) each frame; colliders only keep their values (no collisions).
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D() { }
    }

    public sealed class Rigidbody2D : Component
    {
        Rigidbody2D() { }

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic || mass <= 0f) return;
            // a force acts over one physics step; an impulse changes the velocity at once
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForceAtPosition(force, position, ForceMode2D.Force); }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            AddForce(force, mode);
        }

        internal void Simulate(float dt)
        {
            if (!gameObject.activeInHierarchy || dt <= 0f) return;
            if (!isKinematic) velocity += new Vector2(0f, -9.81f * gravityScale * dt);
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0f)
            {
                transform.Rotate(0f, 0f, angularVelocity * dt);
                angularVelocity *= 1f / (1f + dt * angularDrag);
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        BoxCollider2D() { }
        public Vector2 size { get; set; } = Vector2.one;
    }
}
