// Stand-in for Unity's engine: plain physics of axis-aligned boxes, no real solver.
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;

public enum ForceMode
{
    Force,
    Acceleration,
    Impulse,
    VelocityChange,
}

public enum QueryTriggerInteraction
{
    Ignore,
    Collide,
}

public struct RaycastHit
{
}

public class Collision
{
    public GameObject gameObject = null;
}

// A box as large as its transform's scale
public class Collider : Component
{
    public bool isTrigger = false;

    internal float Distance(N.Vector3 point) => N.Vector3.Max(-Overlap(point, N.Vector3.Zero), N.Vector3.Zero).Length();
    internal static float Least(N.Vector3 v) => System.MathF.Min(v.X, System.MathF.Min(v.Y, v.Z));

    // How deep on each axis a box at this point overlaps this one; negative where apart
    internal N.Vector3 Overlap(N.Vector3 point, N.Vector3 size) => ((N.Vector3)transform.localScale + size) * 0.5f - N.Vector3.Abs(point - (N.Vector3)transform.position);
}

// A mass of one
public class Rigidbody : Component
{
    public Vector3 velocity = Vector3.zero;
    public float drag = 0.0f;
    public bool useGravity = true;

    public Vector3 position { get => transform.position; set => transform.position = value; }
    public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

    public void AddForce(Vector3 force, ForceMode mode) => velocity += mode <= ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;

    public void MovePosition(Vector3 position) => this.position = position;
}

public static class Physics
{
    public static Vector3 gravity = new Vector3(0.0f, -9.81f, 0.0f);
    internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

    internal static void Step()
    {
        Collider[] all = Object.FindObjectsOfType<Collider>();
        HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        foreach (Rigidbody b in Object.FindObjectsOfType<Rigidbody>())
        {
            b.velocity = (b.velocity + (b.useGravity ? gravity * Time.fixedDeltaTime : Vector3.zero)) * (1.0f - b.drag * Time.fixedDeltaTime);
            b.position += b.velocity * Time.fixedDeltaTime;
            Collider own = b.gameObject.GetComponent<Collider>();
            foreach (Collider c in all.Where(c => own != null && c != own))
            {
                N.Vector3 overlap = c.Overlap(b.position, b.transform.localScale);
                float least = Collider.Least(overlap);
                // isTrigger is not checked here: a trigger still pushes bodies out and sends
                // OnCollisionEnter, where Unity lets them pass and sends OnTriggerEnter.
                if (c.gameObject.GetComponent<Rigidbody>() == null && least > 0.0f)
                {
                    // Out along the axis of least overlap, losing the speed into the collider
                    N.Vector3 axis = overlap.X == least ? N.Vector3.UnitX : overlap.Y == least ? N.Vector3.UnitY : N.Vector3.UnitZ;
                    N.Vector3 n = N.Vector3.Dot(b.position - c.transform.position, axis) < 0.0f ? -axis : axis;
                    b.position += (Vector3)(n * least);
                    b.velocity -= (Vector3)(n * System.MathF.Min(0.0f, N.Vector3.Dot(b.velocity, n)));
                }
                // Both objects hear when two colliders start to touch
                if (least > -0.01f && touching.Add((own, c)) && touching.Add((c, own)) && !contacts.Contains((own, c)))
                {
                    Hit(own, c);
                    Hit(c, own);
                }
            }
        }
        contacts = touching;
    }

    static void Hit(Collider a, Collider other)
    {
        foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
        {
            m.Send("OnCollisionEnter", new Collision { gameObject = other.gameObject });
        }
    }

    // Skips the colliders that the cast starts inside
    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        // hitInfo is always empty and layerMask is ignored, whereas Unity fills in the hit and
        // filters by layer.
        hitInfo = new RaycastHit();
        // Tests only eleven points from origin to maxDistance, so a thin collider between two of
        // them is missed, unlike Unity's continuous sweep.
        return Object.FindObjectsOfType<Collider>().Any(c => !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
            && c.Distance(origin) > radius && Enumerable.Range(0, 11).Any(i => c.Distance(origin + direction * maxDistance * (i / 10.0f)) <= radius));
    }
}
