// Stand-in for the Unity engine's cameras, renderers, assets, particles and audio (UnityEngine).
// Nothing is drawn or heard: each keeps the state the scripts read, and a sound that starts is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float far = 1000;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = transform.rotation.Inverse() * (p - transform.position);
            // Always an orthographic projection; Unity's also handles perspective cameras.
            return new Vector3(l.x / HalfWidth * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var l = new Vector3((v.x - 0.5f) * 2 * HalfWidth, (v.y - 0.5f) * 2 * orthographicSize, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        [NonSerialized] internal bool wasVisible;

        public Bounds bounds
        {
            get
            {
                var size = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale);
                // Scale only: rotation never widens these bounds, while Unity's renderer bounds
                // enclose the rotated sprite.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
            }
        }

        /// <summary>OnBecameInvisible when a sprite that was in the main camera's view leaves it.</summary>
        internal static void StepVisibility()
        {
            var cam = Camera.main;
            if (cam == null) return;
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                var sr = go.GetComponent<SpriteRenderer>();
                if (sr == null) continue;
                var b = sr.bounds;
                var v = cam.WorldToViewportPoint(b.center);
                float ex = b.extents.x / (cam.orthographicSize * 2 * Screen.width / Screen.height), ey = b.extents.y / (cam.orthographicSize * 2);
                bool visible = v.x + ex >= 0 && v.x - ex <= 1 && v.y + ey >= 0 && v.y - ey <= 1;
                if (sr.wasVisible && !visible)
                {
                    sr.wasVisible = false;
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Engine.Send(mb, "OnBecameInvisible");
                }
                else sr.wasVisible = visible;
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        /// <summary>100 pixels a unit, centred on the pivot.</summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(texture.width / 100f, texture.height / 100f, 0));
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
    }

    public class MeshRenderer : Renderer
    {
        public Material material;
    }

    /// <summary>A particle effect: it plays for one second and shows nothing.</summary>
    public class ParticleSystem : Component
    {
        [NonSerialized] int playUntil = -1;
        /// <summary>
        /// True for exactly 60 frames after Play, where Unity follows the system's configured
        /// duration and particle lifetimes.
        /// </summary>
        public bool isPlaying => Engine.frame < playUntil;
        public void Play() => playUntil = Engine.frame + 60;
        public void Stop() => playUntil = -1;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        [NonSerialized] float remaining;
        [NonSerialized] bool paused;

        /// <summary>
        /// Unity follows real playback; here the clip length is counted down by a fixed 1/60 s
        /// times pitch each frame, and only once some source has called Play.
        /// </summary>
        public bool isPlaying => remaining > 0 && !paused;

        public void Play()
        {
            remaining = clip == null ? 0 : clip.length;
            paused = false;
            if (clip != null && volume > 0) Debug.Log("[sound] " + clip.name);
            if (!playing.Contains(this)) playing.Add(this);
            if (!Engine.frameHooks.Contains(Advance)) Engine.frameHooks.Add(Advance);
        }
        public void Stop() => remaining = 0;
        public void Pause() => paused = true;
        public void UnPause() => paused = false;

        static void Advance()
        {
            foreach (var s in playing.ToArray())
            {
                if (!s.paused) s.remaining -= Time.unscaledDeltaTime * s.pitch;
                if (s.remaining <= 0 || !s) playing.Remove(s);
            }
        }
    }
}
