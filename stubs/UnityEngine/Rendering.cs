// Stand-in for Unity's rendering side: Camera (orthographic mapping), renderers, TextMesh, Sprite, Texture2D, GUI.Label
// and Animator. Nothing is drawn: renderers only hold their state and bounds, GUI.Label texts go to Engine.Labels.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Camera turns viewport and screen points into world points, and back, from Screen size and
    /// orthographicSize around its own position, while SpriteRenderer bounds come from Sprite size
    /// scaled by the Transform.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => pixelWidth / (float)pixelHeight;

        // The enabled camera tagged MainCamera, else the first enabled one.
        public static Camera main
        {
            get
            {
                Camera[] all = Engine.comps.OfType<Camera>().Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
                // Unity returns null when no camera is tagged MainCamera; this stub falls back to
                // the first enabled camera.
                return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        /// <summary>
        /// Always an orthographic mapping around the camera position: unlike Unity, the camera's
        /// rotation and rect are ignored, and so are orthographic = false and fieldOfView.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth,
                ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * pixelHeight, w.z - c.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The sprite's size times the lossy scale, around its place in the world (rotation left out).
        public override Bounds bounds
        {
            get
            {
                if (!sprite) return base.bounds;
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(b.center), new Vector3(b.size.x * Mathf.Abs(s.x), b.size.y * Mathf.Abs(s.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object
    {
        Vector2 pivot;
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // pivot is normalized (0.5, 0.5 = centre); bounds are in world units around the pivot.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
                return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size);
            }
        }
    }

    public enum TextureFormat { RGB24 }

    // There is no renderer: a texture only records its size, ReadPixels and Apply do nothing.
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) => Engine.Labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => Engine.Labels.Add(text);
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) => Console.WriteLine("[Animator] " + gameObject.name + " " + name + " = " + value);
    }
}
