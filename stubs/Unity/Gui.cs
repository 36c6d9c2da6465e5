/*
 * Stand-in for the Unity engine's immediate-mode GUI and its art types (no rendering): each OnGUI
 * call is recorded in GUI.drawn for the host to read; a Button is true when the mouse went down
 * inside its rect this frame (GUI y runs from the top); a TextField takes the text typed this frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class GuiCall
    {
        public string kind, text, style;
        public Rect rect;
        public Texture texture;
        public override string ToString()
        {
            return kind + " " + rect + (text != null ? " \"" + text + "\"" : "") + (string.IsNullOrEmpty(style) ? "" : " style " + style) + (texture != null ? " texture " + texture.name : "");
        }
    }

    public static class GUI
    {
        public static readonly List<GuiCall> drawn = new List<GuiCall>();
        public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
        public static GUISkin skin = new GUISkin();

        internal static void Record(string kind, Rect rect, string text, GUIStyle style = null, Texture texture = null)
        {
            drawn.Add(new GuiCall { kind = kind, rect = rect, text = text, style = style?.name, texture = texture });
        }

        public static void Box(Rect position, string text) { Record("Box", position, text); }
        public static void Label(Rect position, string text) { Record("Label", position, text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }
        public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, null, image); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", position, text, style);
            // True on the frame the left mouse button goes down inside the rect; Unity's button
            // reports a click only when the button is released over it.
            return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            // Every field takes all text typed this frame, with no keyboard focus, while in Unity
            // only the focused field receives keystrokes.
            foreach (char c in Input.inputString)
                text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
            if (text.Length > maxLength) text = text.Substring(0, maxLength);
            Record("TextField", position, text);
            return text;
        }
    }

    public class GUILayoutOption
    {
        internal float width;
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { GUI.Record("BeginArea", screenRect, null); }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Record("LayoutLabel", new Rect(0, 0, options.Sum(o => o.width), 0), text);
        }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextureFormat { Alpha8, ARGB32, RGB24, RGBA32, DXT1, DXT5 }

    public class Font : Object { }

    [Serializable]
    public class GUIStyleState
    {
        public Color textColor;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public Font font;
        public FontStyle fontStyle;
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle label = new GUIStyle { name = "label" }, textField = new GUIStyle { name = "textfield" };
        public GUIStyle[] customStyles = new GUIStyle[0];

        /// <summary>
        /// Only customStyles are searched, so "label" gives null here; Unity's skin also finds its
        /// built-in styles by name.
        /// </summary>
        public GUIStyle GetStyle(string styleName) { return customStyles.FirstOrDefault(s => s.name == styleName); }
    }

    // A GUI element placed on the screen by its pixel inset from its position (a fraction of the screen).
    public class GUITexture : Behaviour
    {
        public Color color = Color.white;
        public Rect pixelInset;

        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position;
            return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height).Contains(screenPosition);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // Takes the size from a PNG header; false for data that is no PNG.
        internal bool LoadPng(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class MovieTexture : Texture
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; Debug.Log("MovieTexture playing: " + name); }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        internal bool visible;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public static class Resources
    {
        // A PNG under the game's Resources folder (beside the program), or null when there is none.
        public static Object Load(string path)
        {
            // Only a PNG in a Resources folder beside the program is found, returned as a
            // Texture2D holding just its size; Unity loads any asset type from the build.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            var texture = new Texture2D(0, 0) { name = Path.GetFileName(path) };
            return File.Exists(file) && texture.LoadPng(File.ReadAllBytes(file)) ? texture : null;
        }
    }
}
