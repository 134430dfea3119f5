// A stand-in for the Unity engine, written from the scripts' own calls; it is not Unity.
// Box colliders, line casts and the character controller: no physics response beyond these.
using System;

namespace UnityEngine
{
    // A box of size, centred on its transform and lined up with the world's axes.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal bool Holds(Vector3 p)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Abs(p[i] - transform.position[i]) > size[i] / 2)
                    return false;
            return true;
        }

        internal bool Touches(Collider other)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Abs(transform.position[i] - other.transform.position[i]) >= (size[i] + other.size[i]) / 2)
                    return false;
            return true;
        }

        internal bool Cuts(Vector3 a, Vector3 b)
        {
            float from = 0, to = 1;
            for (int i = 0; i < 3; i++)
            {
                float low = transform.position[i] - size[i] / 2 - a[i], high = low + size[i], d = b[i] - a[i];
                if (d == 0)
                {
                    if (low > 0 || high < 0)
                        return false;
                    continue;
                }
                float u = low / d, v = high / d;
                from = Math.Max(from, Math.Min(u, v));
                to = Math.Min(to, Math.Max(u, v));
                if (from > to)
                    return false;
            }
            return true;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        // Moves by motion; coming down onto another solid collider stops it on that one's top.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            float bottom = transform.position.y - size.y / 2;
            CollisionFlags flags = CollisionFlags.None;
            foreach (Collider c in Host.Colliders())
            {
                Vector3 o = c.transform.position;
                float top = o.y + c.size.y / 2;
                if (c != this && !c.isTrigger && motion.y < 0 && bottom >= top - 0.001f && p.y - size.y / 2 <= top
                    && Math.Abs(p.x - o.x) < (size.x + c.size.x) / 2 && Math.Abs(p.z - o.z) < (size.z + c.size.z) / 2)
                {
                    p.y = top + size.y / 2;
                    flags = CollisionFlags.CollidedBelow;
                }
            }
            transform.position = p;
            return flags;
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, CollidedBelow = 4 }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // True when the segment crosses a solid collider that holds neither end.
        public static bool Linecast(Vector3 start, Vector3 end)
        {
            foreach (Collider c in Host.Colliders())
                if (!c.isTrigger && !c.Holds(start) && !c.Holds(end) && c.Cuts(start, end))
                    return true;
            return false;
        }
    }
}
