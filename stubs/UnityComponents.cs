// Stand-in for Unity's built-in components (UnityEngine: Animator, Animation, AnimationState,
// AudioSource, ParticleSystem, Camera, Renderer, MeshRenderer, MeshFilter, Material, Texture,
// Texture2D, Terrain, TerrainData). Nothing is drawn or played: they keep the state that the
// scripts set and read. Animator events are the host's part: a parameter can carry an event.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
        public string name;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, bool> values = new Dictionary<string, bool>();
        Dictionary<string, (string method, object argument, float clipLength)> events = new Dictionary<string, (string, object, float)>();
        float lastEvent = float.NegativeInfinity;

        public AnimatorControllerParameter[] parameters =>
            values.Keys.Union(events.Keys).Select(n => new AnimatorControllerParameter { name = n }).ToArray();

        public bool GetBool(string name) => values.TryGetValue(name, out bool v) && v;

        public void SetBool(string name, bool value)
        {
            values[name] = value;
            if (value) Fire(name);
        }

        public void SetTrigger(string name) => Fire(name);

        /// <summary>
        /// The host's part, as a clip's animation event: setting the parameter plays a clip of
        /// clipLength seconds whose event sends method(argument) to this object.
        /// </summary>
        public void AddEvent(string parameter, string method, object argument, float clipLength)
        {
            events[parameter] = (method, argument, clipLength);
            values.TryAdd(parameter, false);
        }

        void Fire(string name)
        {
            if (!enabled || !gameObject.activeInHierarchy || !events.TryGetValue(name, out var e)) return;
            if (Time.time < lastEvent + e.clipLength) return;
            lastEvent = Time.time;
            gameObject.SendMessage(e.method, e.argument);
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        string playing;

        /// <summary>
        /// An unknown name adds a new state here and returns it, where Unity returns null for a
        /// name with no clip.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.FirstOrDefault(x => x.name == name);
                if (s == null) states.Add(s = new AnimationState { name = name });
                return s;
            }
        }

        public bool Play(string name) { _ = this[name]; playing = name; return true; }
        public void CrossFade(string name) => Play(name);
        public bool IsPlaying(string name) => playing == name;
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing ever clears isPlaying once Play sets it, unlike Unity, where it turns false when
        /// the clip ends or playback stops.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float time { get; private set; }

        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { p.isPlaying = true; p.time = 0; });
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Each(withChildren, p => p.isPlaying = false);
        public void Simulate(float t) => Each(true, p => p.time = t);

        void Each(bool withChildren, System.Action<ParticleSystem> action)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) action(p);
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;
        public float fieldOfView = 60;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.LiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue = 2000;
        public Material() { }
        public Material(Material source)
        {
            // The copy keeps the source's name unchanged, while Unity gives an instantiated
            // material the name with " (Instance)" appended.
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [System.NonSerialized] Material instance;

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }

        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (instance == null) sharedMaterial = instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                return instance;
            }
            set => sharedMaterial = instance = value;
        }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class TerrainData : Object { }
    public class Terrain : Behaviour { }
}
