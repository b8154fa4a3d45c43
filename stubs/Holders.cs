// Stand-in of Unity's animation, effect, sound and render components: they only keep what they
// are told, with no drawing and no sound. Not Unity itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        /// <summary>
        /// Triggers only pile up in this list and nothing clears them, while in Unity a trigger is
        /// a parameter that stays set until a transition uses it up.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        bool playing, alive;

        public bool isPlaying { get { return playing; } }
        public bool IsAlive() { return alive; }
        public void Play() { playing = alive = true; }
        public void Pause() { playing = false; }
        public void Stop() { playing = alive = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        /// <summary>Every clip played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// This getter gives the shared material itself, whereas Unity's material getter gives a
        /// copy made for this renderer, so a change to it here reaches every renderer sharing the
        /// material.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Shader : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Empty body: nothing is copied into dest, while Unity's Blit draws source into dest
        /// through the material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindAll<Camera>()) if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }
}
