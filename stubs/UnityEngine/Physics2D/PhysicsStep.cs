// Stand-in for Unity's 2D physics (not the real engine): the fixed-step part of the player loop. It moves each
// Rigidbody2D's transform by its velocity, then sends OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D
// between overlapping live colliders when at least one of the two is a trigger.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        // Pairs of colliders that overlapped on the last fixed step, each held once (lower instance id first).
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static partial void StepPhysics(float fixedDeltaTime)
        {
            MoveBodies(fixedDeltaTime);
            SendTriggers();
        }

        static void MoveBodies(float dt)
        {
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Rigidbody2D rb) || rb.destroyed) continue;
                    Vector2 v = rb.velocity;
                    if (v.x == 0f && v.y == 0f) continue;
                    Vector3 p = go.transform.position;
                    go.transform.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
                }
            }
        }

        static void SendTriggers()
        {
            List<Collider2D> live = Physics2D.LiveColliders();
            var shapes = new Shape2D[live.Count];
            for (int i = 0; i < live.Count; i++) shapes[i] = live[i].WorldShape();

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject || SameBody(a, b)) continue;
                    if (shapes[i].Overlaps(shapes[j])) now.Add(Pair(a, b));
                }

            var previous = touching;
            touching = now;
            foreach (var p in previous)
                if (!now.Contains(p)) Send("OnTriggerExit2D", p.Item1, p.Item2);
            foreach (var p in now)
                Send(previous.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D", p.Item1, p.Item2);
        }

        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b)
            => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static bool SameBody(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.GetComponentInParent<Rigidbody2D>(), rb = b.GetComponentInParent<Rigidbody2D>();
            return !ReferenceEquals(ra, null) && ReferenceEquals(ra, rb);
        }

        // Each side hears about the other, on the collider's GameObject and on its Rigidbody2D's, if different.
        static void Send(string message, Collider2D a, Collider2D b)
        {
            Deliver(message, a, b);
            Deliver(message, b, a);
        }

        static void Deliver(string message, Collider2D self, Collider2D other)
        {
            GameObject go = self.gameObject;
            if (ReferenceEquals(go, null) || go.destroyed) return;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = go.activeInHierarchy ? self.GetComponentInParent<Rigidbody2D>() : null;
            if (!ReferenceEquals(body, null) && body.gameObject != go && !body.gameObject.destroyed)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
