// Stand-in for the Unity engine (UnityEngine.dll): animation, sound, video, cameras, lights, renderers, textures,
// particles and navigation. What needs the real renderer or an asset holds what the scripts and the host set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, string> states = new Dictionary<int, string>();
        public float speed = 1;
        public bool applyRootMotion = true;

        internal override Object Copy()
        {
            Animator a = (Animator)base.Copy();
            a.parameters = new Dictionary<string, object>(parameters);
            a.states = new Dictionary<int, string>(states);
            return a;
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char ch in name)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public float GetFloat(string name) { return Get<float>(name); }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
        public bool IsInTransition(int layerIndex) { return false; }

        // Host-side, as the controller asset would: the current state of a layer, as "Layer.State".
        public void Play(string stateName, int layer) { states[layer] = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string s;
            states.TryGetValue(layerIndex, out s);
            return new AnimatorStateInfo(s ?? "");
        }
    }

    public struct AnimatorStateInfo
    {
        string path;
        internal AnimatorStateInfo(string path) { this.path = path; }
        public int nameHash { get { return Animator.StringToHash(path); } }
        public bool IsName(string name) { return path == name || (path.Length > 0 && path.Substring(path.IndexOf('.') + 1) == name); }
    }

    public enum WrapMode { Default = 0, Loop = 2 }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public float speed = 1;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
        // Host-readable: the clip that plays.
        public string playing { get; private set; }
        public void CrossFade(string animation) { playing = animation; }
        public void CrossFade(string animation, float fadeLength) { playing = animation; }
        public AnimationState this[string name]
        {
            get { AnimationState s; if (!clips.TryGetValue(name, out s)) clips[name] = s = new AnimationState(); return s; }
        }
    }

    public class AudioClip : Object
    {
        // Host-side: the clip's length in seconds; 0 plays until stopped.
        public float length;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float time;
        bool playing;
        float delay;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; time = 0; delay = 0; }
        public void PlayDelayed(float delay) { Play(); this.delay = delay; }
        public void Stop() { playing = false; time = 0; }
        public void Pause() { playing = false; }
        internal void Advance(float dt)
        {
            if (!playing || !enabled) return;
            if (delay > 0) { delay -= dt; return; }
            time += dt;
            if (clip != null && clip.length > 0 && time >= clip.length) { playing = false; time = 0; }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f;
        public float aspect = (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 1 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float sx = p.z != 0 ? p.x * f / (aspect * p.z) : 0, sy = p.z != 0 ? p.y * f / p.z : 0;
            return new Vector3((sx + 1) / 2 * Screen.width, (sy + 1) / 2 * Screen.height, p.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats;
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        public Material[] materials { get { if (mats == null) mats = new[] { new Material() }; return mats; } set { mats = value; } }
        internal override Object Copy()
        {
            Renderer r = (Renderer)base.Copy();
            if (mats != null) r.mats = Array.ConvertAll(mats, m => new Material { color = m.color, mainTexture = m.mainTexture });
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1, time = 5;
    }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class RenderTexture : Texture { }

    // A movie asset: plays for its duration (host-set), then stops.
    public class MovieTexture : Texture
    {
        internal static List<MovieTexture> playing = new List<MovieTexture>();
        public AudioClip audioClip;
        // Host-side: the movie's length in seconds.
        public float duration;
        float time;
        public bool isPlaying { get { return playing.Contains(this); } }
        public void Play() { if (!isPlaying) playing.Add(this); }
        public void Stop() { playing.Remove(this); time = 0; }
        internal void Advance(float dt) { time += dt; if (time >= duration) Stop(); }
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public Font font;
        public string text = "";
    }

    public struct Particle
    {
        public Vector3 position;
        public float energy;
        public Color color;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission = 50, maxEmission = 50;
        public Particle[] particles = new Particle[0];
        public int particleCount { get { return particles.Length; } }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float startSize = 1;
        // Host-side: the live particles.
        public int particleCount { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren)
        {
            Play();
            if (withChildren) foreach (Component c in gameObject.GetComponentsInChildren(typeof(ParticleSystem))) ((ParticleSystem)c).isPlaying = true;
        }
        public void Stop() { isPlaying = false; }
    }

    public class NavMesh : Object { }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasTarget, stopped;
        // A new destination sets a stopped agent going again, as in Unity 4.
        public Vector3 destination { get { return target; } set { target = value; hasTarget = true; stopped = false; } }
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0; } }
        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }
        // Moves straight toward the destination.
        internal void Advance(float dt)
        {
            if (!hasTarget || stopped) return;
            Vector3 d = target - transform.position;
            float m = d.magnitude, s = speed * dt;
            transform.position = m <= s ? target : transform.position + d / m * s;
        }
    }
}
