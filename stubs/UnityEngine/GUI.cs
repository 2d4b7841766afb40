// Stand-in for the Unity engine (UnityEngine.dll): the immediate-mode GUI, recorded for the host to read, and the
// GUIText / GUITexture screen elements. Text is measured with a fixed glyph width and line height.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { ScaleAndCrop = 1, ScaleToFit = 2 }

    public class GUIStyle { }

    public static class GUIUtility
    {
        /// <summary>
        /// Empty body: nothing is rotated here, unlike Unity, where this turns all later GUI
        /// drawing around the pivot.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public static class GUI
    {
        // Host-side: what OnGUI drew in the last frame.
        public class Drawing
        {
            public string kind, text;
            public Rect rect;
            public Texture texture;
        }

        public static List<Drawing> Drawn = new List<Drawing>();
        static List<Drawing> drawing = new List<Drawing>();
        static Vector2? click, clicking;
        static string typed, typing;
        static Rect? focus;

        // Host-side: a mouse click at a GUI point (y from the top), and text typed into the focused field.
        public static void Click(Vector2 point) { click = point; }
        public static void Type(string text) { typed = text; }

        internal static void Reset() { Drawn.Clear(); drawing.Clear(); click = null; typed = null; focus = null; }
        internal static void BeginFrame() { drawing = new List<Drawing>(); clicking = click; typing = typed; click = null; typed = null; }
        internal static void EndFrame() { Drawn = drawing; }

        static void Record(string kind, Rect rect, string text, Texture texture) { drawing.Add(new Drawing { kind = kind, rect = rect, text = text, texture = texture }); }

        public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, null); }
        public static void DrawTexture(Rect position, Texture image) { Record("texture", position, null, image); }
        /// <summary>
        /// The scale mode is ignored and the image fills the whole rect, unlike Unity, which fits
        /// or crops the image by scaleMode.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("button", position, text, null);
            return clicking.HasValue && position.Contains(clicking.Value);
        }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            if (clicking.HasValue && position.Contains(clicking.Value)) focus = position;
            if (typing != null && focus.HasValue && focus.Value.Equals(position)) { text = (text ?? "") + typing; typing = null; }
            if (text != null && text.Length > maxLength) text = text.Substring(0, maxLength);
            Record("field", position, text, null);
            return text;
        }
    }

    public class GUIElement : Behaviour
    {
        public virtual Rect GetScreenRect() { return new Rect(); }
    }

    public class GUIText : GUIElement
    {
        internal const float glyphWidth = 10, lineHeight = 20;
        public string text = "";
        public Font font;
        public Vector2 pixelOffset;

        public override Rect GetScreenRect()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            float w = longest * glyphWidth, h = lines.Length * lineHeight;
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - h, w, h);
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;

        public override Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            float w = pixelInset.width, h = pixelInset.height;
            if (w == 0 && h == 0 && texture != null) { w = texture.width; h = texture.height; }
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, w, h);
        }
    }
}
