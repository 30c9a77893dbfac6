// Stand-in for the Unity engine (UnityEngine): asset types (Texture, Texture2D, Sprite, TextAsset) and Canvas.
using System;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A blank texture of a given size; no pixels are kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        Rect m_Rect;
        Texture2D m_Texture;
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;

        /// <summary>A blank sprite of a plain size (placeholder art).</summary>
        internal Sprite(float width, float height)
        {
            m_Rect = new Rect(0f, 0f, width, height);
            m_Texture = new Texture2D((int)Math.Round(width), (int)Math.Round(height));
            m_Pivot = new Vector2(width / 2f, height / 2f);
        }

        Sprite() { }

        public Rect rect { get { return m_Rect; } }
        public Texture2D texture { get { return m_Texture; } }
        /// <summary>In pixels from the rect's corner, as Unity gives it.</summary>
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>pivot is normalized (0..1) within rect, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            var s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.m_PixelsPerUnit = pixelsPerUnit;
            return s;
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }

        public string text { get { return m_Text; } }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_Text); } }
        public override string ToString() { return m_Text; }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2,
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    /// <summary>Holds its settings only; nothing is drawn.</summary>
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder;
        public bool overrideSorting;

        public static void ForceUpdateCanvases() { }
    }
}
