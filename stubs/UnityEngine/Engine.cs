// Stand-in for the Unity engine's services the plug-in and the game stand-in call: Time and Input
// that the host drives, Physics over the scene's colliders, Random, Mathf, vectors and colours,
// lights. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, time and unscaledTime always move together here, since there is no timeScale,
    /// and they move only when the host calls Advance.
    /// </summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }

        /// <summary>The host ends a frame: time moves on and the keys pressed in it are no longer new.</summary>
        public static void Advance(float seconds)
        {
            time += seconds;
            unscaledTime += seconds;
            Input.s_down.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        E = 101,
        LeftShift = 304,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        /// <summary>The host presses a key: it is down in this frame and held until released.</summary>
        public static void Press(KeyCode key)
        {
            if (s_held.Add(key)) s_down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            s_held.Remove(key);
            s_down.Remove(key);
        }

        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
    }

    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        public static float value => (float)s_random.NextDouble();
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// OverlapSphere here measures only the distance from each collider's transform position and
    /// sorts the hits nearest first, while Unity tests the collider's shape against the sphere and
    /// promises no order.
    /// </summary>
    public static class Physics
    {
        /// <summary>Colliders of active objects whose position lies within radius of position, nearest first.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
            => GameObject.s_scene.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Collider>())
                .Select(c => (c, d: Vector3.Distance(c.transform.position, position)))
                .Where(x => x.d <= radius)
                .OrderBy(x => x.d)
                .Select(x => x.c)
                .ToArray();

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results)
        {
            Collider[] hits = OverlapSphere(position, radius);
            int count = Mathf.Min(hits.Length, results.Length);
            System.Array.Copy(hits, results, count);
            return count;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
    }

    public class Sprite : Object
    {
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static float Ceil(float f) => (float)System.Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)System.Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)System.Math.Floor(f);
        /// <summary>Halves round to the even neighbour.</summary>
        public static int RoundToInt(float f) => (int)System.Math.Round(f);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>
        /// Exact comparison here, while Unity's Vector2 equality treats vectors closer than a small
        /// tolerance as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object other) => other is Vector2 v && v == this;
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
    }
}
