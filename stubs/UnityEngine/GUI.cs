// Stand-in for the Unity engine: immediate-mode GUI (returns its inputs, draws nothing), Gizmos, TextEditor clipboard, RectOffset.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public partial class GUIContent
    {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public string text { get; set; } = "";
    }

    public partial class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public partial class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { name = other.name; alignment = other.alignment; fontSize = other.fontSize; normal.textColor = other.normal.textColor; }
        public string name { get; set; } = "";
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed partial class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public sealed partial class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s;
            if (!m_Styles.TryGetValue(styleName, out s)) m_Styles[styleName] = s = new GUIStyle { name = styleName };
            return s;
        }
    }

    public partial class GUI
    {
        static GUISkin s_Skin;
        public static GUISkin skin { get { if ((object)s_Skin == null) s_Skin = new GUISkin(); return s_Skin; } set { s_Skin = value; } }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        /// <summary>
        /// No input events are processed, so this never reports a click and the controls below
        /// return their input value unchanged, while Unity returns true on a click and updated
        /// values.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static bool Toggle(Rect position, bool value, string text) { return value; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static string TextArea(Rect position, string text) { return text; }
    }

    public partial class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("height", height); }
    }

    public partial class GUIUtility
    {
        /// <summary>
        /// A plain in-memory string here, not the operating system clipboard that Unity reads and
        /// writes.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public sealed partial class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public partial class TextEditor
    {
        bool m_AllSelected;
        public GUIContent content { get; set; } = new GUIContent();
        public string text { get { return content.text; } set { content.text = value ?? ""; } }
        public void OnFocus() { m_AllSelected = true; }
        public void SelectAll() { m_AllSelected = true; }
        public void Copy() { if (m_AllSelected) GUIUtility.systemCopyBuffer = content.text; }
    }
}
