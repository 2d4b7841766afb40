// Stand-in for the Unity engine (UnityEngine.dll): the frame loop, coroutines, time, the application and level
// loading, input, PlayerPrefs, resources and the web requests. `Engine` and the members marked host-side are not
// Unity API: the player program and the tests drive the world through them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal const float step = 0.02f;
        internal static float time;

        // Host-side: builds the scene of a level when Application.LoadLevel asks for it.
        public static Action<int> LoadScene;

        // Host-side: an empty world.
        public static void Clear()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); Physics.contacts.Clear();
            LoadScene = null; time = 0; Time.timeScale = 1; Time.realtimeSinceStartup = 0;
            Application.loadedLevel = 0; Application.pendingLevel = -1; Application.quitRequested = false;
            Input.Reset(); GUI.Reset(); Resources.prefabs.Clear(); MovieTexture.playing.Clear();
            PlayerPrefs.values.Clear();
        }

        // Host-side: frames for that many seconds.
        public static void Run(float seconds) { for (int i = 0, n = (int)Math.Round(seconds / step); i < n; i++) Frame(); }

        // Host-side: one frame.
        public static void Frame()
        {
            foreach (Behaviour b in Live<Behaviour>())
                if (!b.started && b.awoken) { b.started = true; Send(b, "Start", null); }
            foreach (Behaviour b in Live<Behaviour>()) if (b.started) Send(b, "FixedUpdate", null);
            Physics.Step();
            foreach (Behaviour b in Live<Behaviour>()) if (b.started) Send(b, "Update", null);
            RunCoroutines();
            foreach (Behaviour b in Live<Behaviour>()) if (b.started) Send(b, "LateUpdate", null);
            GUI.BeginFrame();
            foreach (Behaviour b in Live<Behaviour>()) if (b.started) Send(b, "OnGUI", null);
            GUI.EndFrame();
            Input.EndFrame();
            float dt = Time.deltaTime;
            time += dt;
            Time.realtimeSinceStartup += step;
            foreach (Component c in AllComponents())
            {
                if (c is AudioSource) ((AudioSource)c).Advance(step);
                else if (c is NavMeshAgent && ((NavMeshAgent)c).enabled) ((NavMeshAgent)c).Advance(dt);
            }
            foreach (MovieTexture m in MovieTexture.playing.ToArray()) m.Advance(step);
            DestroyPending();
            if (Application.pendingLevel >= 0) LoadLevelNow();
        }

        static IEnumerable<Component> AllComponents()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) if (!c.destroyed) yield return c;
        }

        // Live behaviours: enabled, on active objects, not destroyed.
        internal static List<T> Live<T>() where T : Behaviour
        {
            List<T> list = new List<T>();
            foreach (Component c in AllComponents()) if (c is T && ((Behaviour)c).enabled) list.Add((T)c);
            return list;
        }

        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Calls a Unity message on a script, with the argument or without it as the handler takes it.
        internal static void Send(Component c, string message, object arg)
        {
            if (!(c is MonoBehaviour) || c.destroyed || !((Behaviour)c).enabled) return;
            string key = c.GetType().FullName + "." + message;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(x => x.Name == message && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return;
            object r;
            try { r = m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
        }

        internal static void Awake(Component c)
        {
            if (!(c is Behaviour) || ((Behaviour)c).awoken) return;
            ((Behaviour)c).awoken = true;
            Send(c, "Awake", null);
        }

        internal static void Activated(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is Animator) ((Animator)c).parameters.Clear();
                Awake(c);
            }
            foreach (Transform ch in g.transform.children.ToArray()) if (ch.gameObject.activeSelf) Activated(ch.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; }
                else if (co.Ready()) co.Step();
                if (co.done) coroutines.Remove(co);
            }
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            if (g == null && o is Transform) g = ((Transform)o).gameObject;
            if (g != null)
            {
                foreach (Transform ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (Component c in g.components.ToArray()) { Send(c, "OnDestroy", null); c.destroyed = true; }
                g.destroyed = true;
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component)
            {
                Component c = (Component)o;
                Send(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void LoadLevelNow()
        {
            int level = Application.pendingLevel;
            Application.pendingLevel = -1;
            foreach (GameObject g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
            coroutines.Clear();
            Physics.contacts.Clear();
            Application.loadedLevel = level;
            if (LoadScene != null) LoadScene(level);
        }

        // Instantiate: copies the object, its children and their components; references inside the copied
        // hierarchy point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component && !(kv.Key is Transform)) Remap(kv.Value, map);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            copy.name = src.name + "(Clone)";
            if (copy.activeInHierarchy) Activated(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag; g.layer = src.layer; g.activeSelf = src.activeSelf;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRot = src.transform.localRot;
            g.transform.localScale = src.transform.localScale;
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component k = (Component)c.Copy();
                k.go = g;
                if (k is Behaviour) { ((Behaviour)k).awoken = false; ((Behaviour)k).started = false; }
                g.components.Add(k);
                map[c] = k;
            }
            foreach (Transform ch in src.transform.children) CopyTree(ch.gameObject, g.transform, map);
            return g;
        }

        static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    Object o = v as Object;
                    if (o != null && map.ContainsKey(o)) f.SetValue(copy, map[o]);
                    else if (v is Object[])
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            Object e = a.GetValue(i) as Object;
                            if (e != null && map.ContainsKey(e)) a.SetValue(map[e], i);
                        }
                        f.SetValue(copy, a);
                    }
                }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waiting;
        float until;

        internal bool Ready()
        {
            if (waiting is WaitForSeconds) return Engine.time >= until;
            if (waiting is AsyncOperation) return ((AsyncOperation)waiting).isDone;
            if (waiting is Coroutine) return ((Coroutine)waiting).done;
            return true;
        }

        internal void Step()
        {
            waiting = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { stack.Push((IEnumerator)cur); continue; }
                waiting = cur;
                if (cur is WaitForSeconds) until = Engine.time + ((WaitForSeconds)cur).seconds;
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return Engine.step * timeScale; } }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, LinuxPlayer = 13 }

    public static class Application
    {
        internal static int pendingLevel = -1;
        public static int loadedLevel { get; internal set; }
        // Host-side: settable, the number of levels in the build.
        public static int levelCount { get; set; }
        // Host-side: raised by Quit.
        public static bool quitRequested { get; internal set; }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void LoadLevel(int index) { pendingLevel = index; }
        public static AsyncOperation LoadLevelAsync(int index) { return new AsyncOperation(index); }
        public static void Quit() { quitRequested = true; PlayerPrefs.Save(); }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        int level;
        float start = Time.realtimeSinceStartup;
        bool loadAsked;
        public bool allowSceneActivation = true;
        internal AsyncOperation(int level) { this.level = level; }
        // Loading takes half a second; it waits at 0.9 until the scene may be activated, then loads it.
        public float progress
        {
            get
            {
                float loaded = Math.Min(0.9f, (Time.realtimeSinceStartup - start) * 1.8f);
                if (loaded >= 0.9f && allowSceneActivation && !loadAsked) { loadAsked = true; Application.LoadLevel(level); }
                return loadAsked && Application.pendingLevel != level ? 1 : loaded;
            }
        }
        public bool isDone { get { return progress >= 1; } }
    }

    public enum KeyCode { B = 98, N = 110, Escape = 27, LeftControl = 306, LeftAlt = 308 }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static Dictionary<string, bool> buttons = new Dictionary<string, bool>(), before = new Dictionary<string, bool>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static string joystick;
        internal static void Reset() { axes.Clear(); buttons.Clear(); before.Clear(); keys.Clear(); joystick = null; }
        internal static void EndFrame() { before = new Dictionary<string, bool>(buttons); }

        // Host-side.
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool down) { buttons[name] = down; }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetJoystick(string name) { joystick = name; } // null: none connected

        static bool Is(Dictionary<string, bool> d, string name) { bool v; return d.TryGetValue(name, out v) && v; }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static bool GetButton(string name) { return Is(buttons, name); }
        public static bool GetButtonDown(string name) { return Is(buttons, name) && !Is(before, name); }
        public static bool GetButtonUp(string name) { return !Is(buttons, name) && Is(before, name); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static string[] GetJoystickNames() { return joystick == null ? new string[0] : new[] { joystick }; }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;
        // Host-side: the file the preferences persist in; setting it loads what it holds.
        public static string path
        {
            get { return file; }
            set
            {
                file = value;
                values.Clear();
                if (File.Exists(value))
                    foreach (string line in File.ReadAllLines(value))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
                    }
            }
        }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { string v; int i; return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0; }
        public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : ""; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value.Replace("\n", "\\n")));
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        // Host-side: registers a prefab; it leaves the scene, as an asset.
        public static void Register(string name, GameObject prefab)
        {
            prefabs[name] = prefab;
            Unlist(prefab);
        }
        static void Unlist(GameObject g) { Engine.objects.Remove(g); foreach (Transform t in g.transform.children) Unlist(t.gameObject); }
        public static Object Load(string path) { Object o; return prefabs.TryGetValue(path, out o) ? o : null; }
    }

    public sealed class WWWForm
    {
        public void AddField(string fieldName, string value) { }
    }

    // The only server that the game names is its licence server; here no server answers, so the form is not sent
    // and a request completes at once with empty text.
    public sealed class WWW
    {
        public WWW(string url, WWWForm form) { }
        public string text { get { return ""; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return BitConverter.ToString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLower(); }
        }
    }

    public struct LayerMask
    {
        static Dictionary<string, int> layers;
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
                string f = Path.Combine(AppContext.BaseDirectory, "Layers.txt");
                if (File.Exists(f))
                    foreach (string line in File.ReadAllLines(f))
                    {
                        string[] p = line.Trim().Split(new[] { ' ' }, 2);
                        int n;
                        if (p.Length == 2 && int.TryParse(p[0], out n)) layers[p[1].Trim()] = n;
                    }
            }
            int v;
            return layers.TryGetValue(layerName, out v) ? v : -1;
        }
    }

    public enum CursorMode { Auto }
}
