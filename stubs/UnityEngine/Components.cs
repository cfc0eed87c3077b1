// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI): plain values, no rendering,
// no sound and no simulated forces.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void AddForce(Vector3 force) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Animator : Behaviour
    {
        /// <summary>The end pose of a state, given by the host.</summary>
        public Dictionary<string, Action> poses = new Dictionary<string, Action>();
        public string state;

        /// <summary>
        /// Layer and normalizedTime are ignored and the host's end pose is applied at once, where
        /// Unity animates the state over frames.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            if (enabled && poses.TryGetValue(stateName, out Action pose)) pose();
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying;
        public bool paused;
        /// <summary>
        /// isPlaying stays true until Stop, since no clip ends here; in Unity it turns false once
        /// the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; paused = false; }
        public void Pause() { if (isPlaying) paused = true; }
        public void UnPause() => paused = false;
        public void Stop() { isPlaying = false; paused = false; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public byte[] data = new byte[0];
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Keeps any non-empty bytes as given, with no decoding or resizing; Unity decodes PNG or
        /// JPG, takes the size from the image and returns false for bad data.
        /// </summary>
        public bool LoadImage(byte[] bytes) { data = bytes; return bytes.Length > 0; }
        public byte[] EncodeToJPG() => data;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class Material : Object
    {
        public Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite;
        // The engine keeps the fill within 0..1.
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour { }
}
