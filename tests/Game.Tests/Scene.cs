using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds scene objects for the tests, as the game's scenes would hold them.
public static class Scene
{
    static List<KeyValuePair<FieldInfo, object>> statics;

    // An empty world with its own PlayerPrefs file, and the game's static state as a new run of the game has it.
    public static void New()
    {
        Engine.Clear();
        if (statics == null)
        {
            statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(Gui_General).Assembly.GetTypes())
                if (!t.IsGenericTypeDefinition)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
        }
        else foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, Copy(s.Value));
        UnityEngine.Random.seed = 1;
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
    }

    static object Copy(object value) { return value is ICloneable && !(value is string) ? ((ICloneable)value).Clone() : value; }

    public static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return typeof(T) == typeof(Transform) ? (T)(Component)g.transform : g.AddComponent<T>();
    }

    // Gives each empty public engine field (objects, components, textures) an object of its own, named after the
    // field, as the scene would; the fields named in skip stay empty.
    public static T Fill<T>(T c, params string[] skip) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (Array.IndexOf(skip, f.Name) >= 0 || f.GetValue(c) != null || t.Assembly != typeof(GameObject).Assembly) continue;
            if (t == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
            else if (t == typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, new GameObject(f.Name).AddComponent(t));
            else if (t == typeof(Texture2D) || t == typeof(Texture)) f.SetValue(c, new Texture2D(1, 1) { name = f.Name });
        }
        return c;
    }
}
