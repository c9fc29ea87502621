// A plain stand-in for the Unity engine, so that the game's scripts build and run here; not the engine.
// Vectors, random numbers, layers and a small 2D physics: circle colliders and bodies that fall to y = 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
        /// <summary>The max is left out.</summary>
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public struct LayerMask
    {
        static readonly List<string> layerNames = new List<string> { "Default" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>The layer of that name; the host puts an object on a layer by its name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layerNames.Contains(layerName))
            {
                layerNames.Add(layerName);
            }
            return layerNames.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    /// <summary>A circle of some radius around its object.</summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;

        internal bool Touches(Vector2 point, float otherRadius)
        {
            float dx = transform.position.x - point.x, dy = transform.position.y - point.y;
            return dx * dx + dy * dy <= (radius + otherRadius) * (radius + otherRadius);
        }
    }

    public static class Physics2D
    {
        /// <summary>The colliders on active objects of those layers that touch the circle.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.Active<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Touches(point, radius)).ToArray();
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        const float Gravity = 9.81f;
        public Vector2 velocity;
        readonly float mass = 1;
        Vector2 impulse;

        /// <summary>As in the engine, the impulse reaches the velocity only at the next physics step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            impulse.x += force.x;
            impulse.y += force.y;
        }

        /// <summary>Takes the impulse, falls under gravity and stops on the ground line y = 0.</summary>
        internal void Fall(float deltaTime)
        {
            velocity.x += impulse.x / mass;
            velocity.y += impulse.y / mass - Gravity * deltaTime;
            impulse = new Vector2(0, 0);
            var p = transform.position;
            p.x += velocity.x * deltaTime;
            p.y += velocity.y * deltaTime;
            if (p.y <= 0)
            {
                p.y = 0;
                velocity.y = 0;
            }
            transform.position = p;
        }
    }
}
