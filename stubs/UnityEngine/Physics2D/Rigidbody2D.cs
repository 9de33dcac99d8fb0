// Stand-in for Unity's 2D physics (not the real engine): Rigidbody2D, which holds its velocity and moves its
// transform by it on each fixed step (see PhysicsStep.cs). No gravity, drag or collision response.
namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public partial class Rigidbody2D : Component
    {
        const float mass = 1f;

        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        /// <summary>A force changes a dynamic body's velocity (an impulse at once, a force over one fixed step);
        /// a kinematic body ignores forces.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity = new Vector2(velocity.x + force.x * scale, velocity.y + force.y * scale);
        }
    }
}
