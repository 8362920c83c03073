// Stand-in for Unity's built-in components and assets that the scripts use: renderers, sprites,
// materials, cameras, audio, 2D colliders, scriptable objects, text assets and animation curves.
// Nothing is drawn or heard: each keeps the state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Sprites and clips hold no pixels or samples here, only a name.
    /// </summary>
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        public Material() { name = "Default-Material"; }
        /// <summary>
        /// Only the name is carried over, with " (Instance)" added, and texture offsets start
        /// empty; a Unity copy keeps the source's properties.
        /// </summary>
        public Material(Material source) { name = source.name + " (Instance)"; }
        public void SetTextureOffset(string textureName, Vector2 offset) => _offsets[textureName] = offset;
        public Vector2 GetTextureOffset(string textureName) => _offsets.TryGetValue(textureName, out var v) ? v : Vector2.zero;
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
    }

    public class Renderer : Component
    {
        private Material[] _materials = { new Material() };
        private bool _instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>As in Unity, reading material or materials gives this renderer its own copies.</summary>
        public Material[] materials
        {
            get
            {
                if (!_instanced) { _materials = _materials.Select(m => new Material(m)).ToArray(); _instanced = true; }
                return _materials;
            }
            set { _materials = value; _instanced = true; }
        }

        public Material material { get => materials[0]; set => materials[0] = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera, as in Unity.</summary>
        public static Camera main => Host.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>The stand-in's screen is the world plane: a point maps to itself.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        public void Play() { Host.Log("audio: play " + clip?.name + (loop ? " (loop)" : "") + " at volume " + volume); }
        public void PlayOneShot(AudioClip oneShot) => Host.Log("audio: play " + oneShot?.name + " at volume " + volume);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T) CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject) Activator.CreateInstance(type, true);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Piecewise linear between its keys (Unity's tangents are not kept).</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (var i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
