// Stand-in for the engine's physics, camera, input and time: every collider is a sphere at its
// object's position; the camera looks straight down, so screen point (x, y) is ground point (x, 0, y).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal virtual float Radius { get { return 0; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        internal static List<Collider> Active()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
        }

        /// <summary>The nearest enabled collider that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Active())
            {
                var oc = ray.origin - c.transform.position;
                float b = Vector3.Dot(oc, ray.direction), disc = b * b - Vector3.Dot(oc, oc) + c.Radius * c.Radius;
                if (disc < 0)
                    continue;
                float t = -b - MathF.Sqrt(disc);
                // A ray that starts inside a sphere gets a negative t and falls back to the exit
                // point, so it still hits; in Unity a raycast does not detect colliders that
                // contain its origin.
                if (t < 0)
                    t = -b + MathF.Sqrt(disc);
                if (t >= 0 && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // Overlapping pairs, one of them a trigger, get OnTriggerEnter once and OnTriggerExit when they part.
        internal static void Step()
        {
            var all = Active();
            contacts.RemoveWhere(p => !all.Contains(p.Item1) || !all.Contains(p.Item2));
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Neither collider needs a Rigidbody here, unlike Unity, where trigger
                    // messages need one on at least one of the two objects.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject)
                        continue;
                    bool touch = Vector3.Distance(a.transform.position, b.transform.position) <= a.Radius + b.Radius;
                    if (touch == contacts.Contains((a, b)))
                        continue;
                    string message = touch ? "OnTriggerEnter" : "OnTriggerExit";
                    if (touch) contacts.Add((a, b)); else contacts.Remove((a, b));
                    a.gameObject.Send(message, b);
                    b.gameObject.Send(message, a);
                }
        }

        internal static void Reset() { contacts.Clear(); }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        /// <summary>
        /// The ray ignores this camera's transform and projection: it always starts at height 100
        /// and points down, unlike Unity, where it depends on the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(new Vector3(pos.x, 100, pos.y), new Vector3(0, -1, 0)); }
    }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>The player's typed taps (mouse clicks, no touches) and keys, each held for one frame.</summary>
    public static class Input
    {
        internal static bool tapped;
        internal static KeyCode key;
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return 0; } }
        public static bool GetMouseButtonDown(int button) { return tapped && button == 0; }
        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
                throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0 };
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static void Quit() { Player.Quit(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // The player's taps are on the world, never over the UI.
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
