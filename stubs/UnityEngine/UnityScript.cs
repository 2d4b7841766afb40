// Stand-in for the UnityScript and Boo runtime helpers (UnityScript.Lang.dll, Boo.Lang.dll) that the scripts,
// converted from UnityScript, still call: the dynamic Array, enumeration over a Transform's children, and the
// dynamic == of the language.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        List<object> items = new List<object>();
        public void Add(object value) { items.Add(value); }
        public int length { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj is IEnumerator) return (IEnumerator)obj;
            return ((IEnumerable)obj).GetEnumerator();
        }
        // Writes back a value changed in a foreach over a value type; children are references, so nothing to do.
        public static void Update(IEnumerator e, object value) { }
        public static System.Type GetTypeOf(object obj) { return obj == null ? null : obj.GetType(); }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object a, object b) { return Equals(a, b); }
    }
}
