// Stand-in for Unity: audio, renderers, materials, particles and UI graphics; they keep their state only (nothing is played or drawn, a played clip is logged unless the host turns StandIn.LogSounds off).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        /// <summary>
        /// Nothing is played here, and at most a log line is written; Unity creates a temporary
        /// GameObject with an AudioSource that plays the clip at that point and then removes
        /// itself.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (StandIn.LogSounds) Debug.Log("PlayClipAtPoint " + (clip != null ? clip.name : "(none)") + " volume " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
        }
        internal Material() { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetColor(string property, Color value) => colors[property] = value;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        [NonSerialized] bool instanced;
        Material shared;
        public bool enabled { get; set; } = true;
        // Like Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!instanced) { shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material { name = "Default-Material (Instance)" }; instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class TrailRenderer : Renderer
    {
        public float widthMultiplier { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop do nothing in this stub, so no particles are ever emitted or cleared,
        /// unlike Unity's ParticleSystem.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}
