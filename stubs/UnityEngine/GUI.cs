// Stand-in for Unity 4's immediate-mode GUI: every control drawn in a frame is recorded (kind and
// text) for the host's screen; a button returns true once for a click on its text, a text field
// returns the text typed into it. GUILayout stacks areas and groups so GetLastRect gives a real rect;
// text is measured with a fixed 8x16 px font.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = "";
        public Texture2D image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture2D image) { this.image = image; }
    }

    public class GUIStyle
    {
        /// <summary>Shown beside the controls drawn in it, so a look (a visited link) can be told apart.</summary>
        public string name = "";

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = content.text.Split('\n');
            return new Vector2(8f * lines.Max(l => l.Length), 16f * lines.Length);
        }

        /// <summary>
        /// The width is ignored, so text never wraps to a taller height here, unlike Unity, where a
        /// style with word wrap measures taller for a narrow width.
        /// </summary>
        public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
    }

    public class GUISettings
    {
        public Color cursorColor;
    }

    public class GUISkin : Object
    {
        public GUISettings settings = new GUISettings();
    }

    public class GUILayoutOption
    {
        internal float? width, height;
        internal bool? expandWidth;
    }

    public static class GUI
    {
        static GUISkin defaultSkin = new GUISkin();
        static GUISkin currentSkin;
        static string click;
        static int typeField;
        static string typed;
        static int fieldCount;
        static List<string> drawing = new List<string>();

        /// <summary>
        /// Only stored in this stub; in Unity it orders the drawing of OnGUI calls between scripts.
        /// </summary>
        public static int depth;
        public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }

        /// <summary>The controls of the last frame, each as "kind: text".</summary>
        public static IReadOnlyList<string> Controls { get; private set; } = new List<string>();

        /// <summary>The next frame's button with this (trimmed) text returns true.</summary>
        public static void Click(string text) { click = text.Trim(); }

        /// <summary>The next frame's Nth text field or area (from 1) gets this text typed into it.</summary>
        public static void Type(int field, string text)
        {
            typeField = field;
            typed = text;
        }

        internal static void BeginFrame()
        {
            drawing = new List<string>();
            fieldCount = 0;
            GUILayout.Reset();
        }

        internal static void EndFrame()
        {
            Controls = drawing;
            click = null;
            typeField = 0;
        }

        internal static void Record(string kind, string text, GUIStyle style = null)
        {
            if (style != null && style.name.Length > 0)
                kind += " [" + style.name + "]";
            if (text.Length > 0 || kind.StartsWith("text"))
                drawing.Add(kind + ": " + text.Replace("\n", "\\n"));
        }

        internal static bool Clicked(string text, GUIStyle style)
        {
            Record("button", text, style);
            if (click == null || text.Trim() != click)
                return false;
            click = null;
            return true;
        }

        internal static string Edited(string kind, string text, GUIStyle style)
        {
            fieldCount++;
            if (fieldCount == typeField)
            {
                text += typed;
                typeField = 0;
            }
            Record(kind, text, style);
            return text;
        }

        public static void Box(Rect position, string text) { Record("box", text); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("box", text, style); }
        public static void Label(Rect position, GUIContent content) { Record("label", content.text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(text, style); }
    }

    public static class GUILayoutUtility
    {
        public static Rect GetLastRect() { return GUILayout.lastRect; }
    }

    public static class GUILayout
    {
        class Group
        {
            public Rect rect;
            public bool horizontal;
            public float cursor, extent;
        }

        static GUIStyle plain = new GUIStyle();
        static Stack<Group> groups = new Stack<Group>();
        internal static Rect lastRect;

        internal static void Reset()
        {
            groups.Clear();
            groups.Push(new Group { rect = new Rect(0, 0, Screen.width, Screen.height) });
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption { expandWidth = expand }; }
        /// <summary>
        /// Sets nothing, so the expand argument has no effect here, unlike Unity.
        /// </summary>
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

        public static void BeginArea(Rect screenRect) { groups.Push(new Group { rect = screenRect }); }
        /// <summary>
        /// The text is dropped in this stub, whereas Unity draws it as the area's content.
        /// </summary>
        public static void BeginArea(Rect screenRect, string text) { BeginArea(screenRect); }
        public static void EndArea() { groups.Pop(); }
        public static void BeginHorizontal() { BeginGroup(true); }
        public static void EndHorizontal() { EndGroup(); }
        public static void BeginVertical() { BeginGroup(false); }
        public static void EndVertical() { EndGroup(); }
        /// <summary>
        /// The style is ignored and the position comes back unchanged, with no clipping or
        /// scrolling, while Unity returns the position moved by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { BeginGroup(false); return scrollPosition; }
        public static void EndScrollView() { EndGroup(); }

        public static void Space(float pixels)
        {
            groups.Peek().cursor += pixels;
        }

        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(text, style, options);
            GUI.Record("box", text, style);
        }

        public static void Label(string text, params GUILayoutOption[] options) { Label(text, plain, options); }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(text, style, options);
            GUI.Record("label", text, style);
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, plain, options); }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(text, style, options);
            return GUI.Clicked(text, style);
        }

        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(text, style, options);
            return GUI.Edited("textfield", text, style);
        }

        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(text, style, options);
            return GUI.Edited("textarea", text, style);
        }

        static void BeginGroup(bool horizontal)
        {
            Group parent = groups.Peek();
            Rect r = parent.rect;
            if (parent.horizontal)
                r.xMin += parent.cursor;
            else
                r.yMin += parent.cursor;
            groups.Push(new Group { rect = r, horizontal = horizontal });
        }

        static void EndGroup()
        {
            Group g = groups.Pop();
            Vector2 size = g.horizontal ? new Vector2(g.cursor, g.extent) : new Vector2(g.extent, g.cursor);
            lastRect = new Rect(g.rect.x, g.rect.y, size.x, size.y);
            Advance(groups.Peek(), size);
        }

        /// <summary>A control takes its measured size; in a vertical group it stretches to the group's width.</summary>
        static void Place(string text, GUIStyle style, GUILayoutOption[] options)
        {
            Group g = groups.Peek();
            Vector2 size = style.CalcSize(new GUIContent(text));
            bool expand = options.Select(o => o.expandWidth).LastOrDefault(e => e.HasValue) ?? !g.horizontal;
            float width = options.Select(o => o.width).LastOrDefault(w => w.HasValue) ?? (expand ? Math.Max(1f, g.rect.width - (g.horizontal ? g.cursor : 0f)) : size.x);
            float height = options.Select(o => o.height).LastOrDefault(h => h.HasValue) ?? style.CalcHeight(new GUIContent(text), width);
            lastRect = g.horizontal ? new Rect(g.rect.x + g.cursor, g.rect.y, width, height) : new Rect(g.rect.x, g.rect.y + g.cursor, width, height);
            Advance(g, new Vector2(width, height));
        }

        static void Advance(Group g, Vector2 size)
        {
            g.cursor += g.horizontal ? size.x : size.y;
            g.extent = Math.Max(g.extent, g.horizontal ? size.y : size.x);
        }
    }
}
