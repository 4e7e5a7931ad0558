// Stand-in for the game engine's built-in components: camera, sprites, audio, textures and 2D physics.
// Nothing is drawn or heard: each keeps the state that the scripts read and write, the audio source
// prints a line for each sound, and the physics is the plain box physics that the carving stage needs.
using System;
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Host.Live().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        // Maps the orthographic view to 0..1 on both axes.
        public Vector3 WorldToViewportPoint(Vector3 point)
        {
            Vector3 p = point - transform.position;
            float height = orthographicSize * 2f;
            return new Vector3(p.x / (height * aspect) + 0.5f, p.y / height + 0.5f, p.z);
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds;

        /// <summary>A blank sprite with a name and a size in world units, standing in for missing art.</summary>
        public Sprite(string name, float width = 1f, float height = 1f)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>A speaker that is not there: it keeps its state and prints each sound it would make.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; Print("play", clip); }
        public void Pause() { isPlaying = false; Print("pause", clip); }
        public void Stop() { isPlaying = false; Print("stop", clip); }
        public void PlayOneShot(AudioClip oneShot) => Print("one-shot", oneShot);

        void Print(string what, AudioClip sound) => Console.WriteLine($"[audio] {name}: {what} {(sound ? sound.name : "(no clip)")}");
    }

    public enum TextureFormat { RGBA32 }
    public enum FilterMode { Point, Bilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        public Color GetPixel(int x, int y) => pixels[Index(x, y)];

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public void Apply() { }

        // Coordinates off the texture are clamped to its edge.
        int Index(int x, int y) => Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
    }

    public static class RectTransformUtility
    {
        // With no camera the UI is in screen pixels: the local point is relative to the rectangle's centre.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public enum RigidbodyInterpolation2D { None, Interpolate }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public RigidbodyInterpolation2D interpolation;
        public CollisionDetectionMode2D collisionDetectionMode;
        public bool freezeRotation;
        public Vector2 linearVelocity;
        public float angularVelocity;
        public bool simulated = true;

        [NonSerialized] internal HashSet<Collider2D> triggers = new HashSet<Collider2D>();
        [NonSerialized] internal HashSet<Collider2D> contacts = new HashSet<Collider2D>();
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 HalfSize => new Vector2(size.x * transform.localScale.x, size.y * transform.localScale.y) / 2f;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public ContactPoint2D[] contacts { get; }

        internal Collision2D(Collider2D other, Vector2 normal)
        {
            gameObject = other.gameObject;
            contacts = new[] { new ContactPoint2D { normal = normal } };
        }
    }
}

namespace EngineStandIn
{
    using UnityEngine;

    /// <summary>
    /// One fixed step of box physics: bodies move by their velocity, are pushed out of solid boxes
    /// along the axis of least overlap, and get the trigger and collision messages.
    /// </summary>
    static class Physics2DStep
    {
        const float Touch = 1e-4f;

        internal static void Step(float dt)
        {
            HashSet<Collider2D> colliders = Host.components.OfType<BoxCollider2D>()
                .Where(c => c.enabled && c.gameObject.activeInHierarchy).ToHashSet<Collider2D>();

            foreach (Rigidbody2D body in Host.components.OfType<Rigidbody2D>().ToList())
            {
                if (body.destroyed || !body.simulated || !body.gameObject.activeInHierarchy) continue;
                body.transform.position += (Vector3)(body.linearVelocity * dt);

                body.triggers.RemoveWhere(c => !colliders.Contains(c));
                body.contacts.RemoveWhere(c => !colliders.Contains(c));
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                if (own == null || !colliders.Contains(own)) continue;

                foreach (BoxCollider2D other in colliders)
                {
                    if (other.gameObject == body.gameObject || !body.gameObject.activeInHierarchy) continue;
                    Vector2 d = body.transform.position - other.transform.position;
                    Vector2 reach = own.HalfSize + other.HalfSize;
                    float px = reach.x - Math.Abs(d.x), py = reach.y - Math.Abs(d.y);

                    if (other.isTrigger)
                    {
                        if (px <= 0 || py <= 0) body.triggers.Remove(other);
                        else if (body.triggers.Add(other)) Host.SendToObject(body.gameObject, "OnTriggerEnter2D", other);
                        continue;
                    }

                    if (px < -Touch || py < -Touch)
                    {
                        body.contacts.Remove(other);
                        continue;
                    }

                    // The normal points from the other box toward the body.
                    Vector2 normal = px < py ? new Vector2(d.x < 0 ? -1 : 1, 0) : new Vector2(0, d.y < 0 ? -1 : 1);
                    if (px > 0 && py > 0) body.transform.position += (Vector3)(normal * Math.Min(px, py));
                    string message = body.contacts.Add(other) ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    Host.SendToObject(body.gameObject, message, new Collision2D(other, normal));
                }
            }
        }
    }
}
