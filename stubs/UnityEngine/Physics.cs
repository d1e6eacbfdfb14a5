// Stand-in for the Unity engine's colliders, cameras, touch input, sprites and screen. The cameras map
// a screen point to the same world point, and a ray from the screen goes along +z: the collider
// nearest the camera (the lowest z) is in front.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = new Vector3(1, 1, 0);     // the box's size, around the object's position

        public Bounds bounds
        {
            get { return new Bounds(transform.position, size); }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector3 size = new Vector3(1, 1, 0);

        public Bounds bounds
        {
            get { return new Bounds(transform.position, size); }
        }
    }

    public static class Physics
    {
        // The front-most active, enabled collider under the ray's point.
        public static bool Raycast(Ray ray, out RaycastHit hit, float max_distance)
        {
            hit = new RaycastHit();
            hit.collider = Under<Collider>(ray.origin, c => c.enabled, c => c.bounds);
            return hit.collider != null;
        }

        internal static T Under<T>(Vector2 point, System.Func<T, bool> enabled, System.Func<T, Bounds> bounds) where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>()
                .Where(c => enabled(c) && bounds(c).ContainsPoint(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Physics.Under<Collider2D>(point, c => c.enabled, c => c.bounds);
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object.
        public static Camera main
        {
            get { return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Camera>().FirstOrDefault(c => c.enabled); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, float.NegativeInfinity), Vector3.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Input
    {
        private static bool clicked;
        public static Vector3 mousePosition { get; private set; }

        // A tap at that screen point, seen during the next frame.
        public static void Click(Vector3 position)
        {
            mousePosition = position;
            clicked = true;
        }

        internal static void Clear()
        {
            clicked = false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && clicked;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
        public Sprite sprite;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }
}
