// Stand-in for the Unity engine (not Unity itself): 2D bodies and colliders. No physics is
// simulated: bodies move only where the scripts move them, and the host delivers the contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        /// <summary>
        /// Adds force / mass to the velocity, as an impulse does.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force * (1 / mass);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> s_Ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => s_Ignored.Add((collider1, collider2));

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) =>
            s_Ignored.Contains((collider1, collider2)) || s_Ignored.Contains((collider2, collider1));
    }
}
