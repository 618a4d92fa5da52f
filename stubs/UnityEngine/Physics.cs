// Stand-in for the Unity engine (UnityEngine): picking with 3D colliders, and 2D bodies, boxes and their contact messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
    }

    public class MeshCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector2 textureCoord;
    }

    public static class Physics
    {
        /// <summary>Every enabled collider whose box (position +/- localScale / 2) holds the ray's point.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider collider in Driver.All<Collider>().Where(c => c.enabled))
            {
                Vector3 size = collider.transform.localScale;
                Vector3 corner = collider.transform.position - size * 0.5f;
                var coord = new Vector2((ray.origin.x - corner.x) / size.x, (ray.origin.y - corner.y) / size.y);
                if (coord.x >= 0f && coord.x < 1f && coord.y >= 0f && coord.y < 1f)
                {
                    hits.Add(new RaycastHit { collider = collider, textureCoord = coord });
                }
            }
            return hits.ToArray();
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>Mass 1: the force times the frame's time is added to the velocity.</summary>
        public void AddForce(Vector2 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
    }

    /// <summary>Not Unity's API: the 2D step of a frame. Nothing blocks; overlapping boxes get Enter, Stay and Exit messages.</summary>
    static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> s_contacts = new HashSet<(Collider2D, Collider2D)>();

        static bool Usable(Collider2D c) => c.enabled && !c.m_destroyed && c.gameObject.activeInHierarchy;

        internal static void Step()
        {
            foreach (Rigidbody2D body in Driver.All<Rigidbody2D>().ToList())
            {
                // Bodies feel no gravity or drag in this stub, unlike Unity, whose default gravity
                // scale of 1 pulls a dynamic body down.
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<BoxCollider2D> boxes = Driver.All<BoxCollider2D>().ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 gap = a.transform.position - b.transform.position;
                    // Box sizes are used unscaled and unrotated here, unlike Unity, where a
                    // BoxCollider2D's size is multiplied by its transform's scale.
                    if (Usable(a) && Usable(b) && Mathf.Abs(gap.x) < (a.size.x + b.size.x) / 2f && Mathf.Abs(gap.y) < (a.size.y + b.size.y) / 2f)
                    {
                        touching.Add((a, b));
                        Contact(a, b, s_contacts.Contains((a, b)) ? "Stay" : "Enter");
                    }
                }
            }
            foreach (var (a, b) in s_contacts.Where(p => !touching.Contains(p)).ToList())
            {
                if (Usable(a) && Usable(b))
                {
                    Contact(a, b, "Exit");
                }
            }
            s_contacts.Clear();
            s_contacts.UnionWith(touching);
        }

        static void Contact(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            // Messages are sent even when neither object has a Rigidbody2D, unlike Unity, which
            // reports 2D contacts only when at least one object has a body.
            a.gameObject.SendMessage(message, trigger ? b : new Collision2D { collider = b, gameObject = b.gameObject });
            b.gameObject.SendMessage(message, trigger ? a : new Collision2D { collider = a, gameObject = a.gameObject });
        }
    }
}
