// Stand-in for the game engine's rendering, camera, animation, audio and GUI (UnityEngine). Nothing
// is drawn: meshes really compute their normals and bounds, the camera is one plain orthographic
// mapping looking along +z, animators remember the last state, audio and vibration are logged, and
// GUI text fields take the host's typing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Bounds bounds;

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = (Vector3[])value.Clone(); } }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(_vertices[0], Vector3.zero);
            foreach (Vector3 v in _vertices) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Each vertex gets the normalised sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = _vertices[triangles[i]], b = _vertices[triangles[i + 1]], c = _vertices[triangles[i + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a);
                sums[triangles[i]] += face;
                sums[triangles[i + 1]] += face;
                sums[triangles[i + 2]] += face;
            }
            _normals = sums.Select(n => n.normalized).ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// The mesh getter hands back the shared mesh itself, so an edit through it changes every
        /// user of that mesh. Unity's mesh getter first gives this filter its own copy.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        /// <summary>
        /// The material getter likewise gives the shared material, made on first use. Unity's
        /// material getter gives a copy for this renderer alone.
        /// </summary>
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material()); } set { sharedMaterial = value; } }

        public virtual Bounds bounds { get { return WorldBounds(transform, new Bounds(Vector3.zero, Vector3.one)); } }

        /// <summary>A local box moved and scaled into the world (rotation is not applied).</summary>
        internal static Bounds WorldBounds(Transform transform, Bounds local)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 abs = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
            return new Bounds(transform.position + Vector3.Scale(scale, local.center), Vector3.Scale(abs, local.size));
        }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter == null ? null : filter.sharedMesh;
                return WorldBounds(transform, mesh == null ? new Bounds(Vector3.zero, Vector3.one) : mesh.bounds);
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public void SetWidth(float start, float end) { }
        public void SetVertexCount(int count) { }
        public void SetPosition(int index, Vector3 position) { }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class Camera : Behaviour
    {
        /// <summary>Half the screen's height in world units.</summary>
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return Runtime.LiveComponents().OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
        }

        private float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position + new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel,
                (position.y - Screen.height / 2f) * UnitsPerPixel, 0);
            return new Ray(origin, Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / UnitsPerPixel + Screen.width / 2f, offset.y / UnitsPerPixel + Screen.height / 2f, offset.z);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The last state played or triggered.</summary>
        public string state = string.Empty;

        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        /// <summary>
        /// A trigger is stored as the state name here, while Unity only sets a parameter that the
        /// controller may act on. SetFloat keeps nothing.
        /// </summary>
        public void SetTrigger(string name) { state = name; }
        public void SetFloat(string name, float value) { }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Debug.Log("[host] clip played: " + (clip == null ? name : clip.name));
        }

        public void Stop() { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("[host] clip played: " + (clip == null ? "(none)" : clip.name));
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity;
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("[host] vibration"); }
    }

    public static class Resources
    {
        /// <summary>A blank placeholder asset of the asked type, named after the path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // A path with no asset behind it still gives a new blank object of the asked type
            // here. Unity returns null.
            Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = path;
            return asset;
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle textField = new GUIStyle();
    }

    public enum EventType
    {
        repaint
    }

    public class Event
    {
        public EventType type = EventType.repaint;
        /// <summary>
        /// The one current event is always a repaint, so OnGUI code that waits for mouse or key
        /// events never sees them, as it would in Unity.
        /// </summary>
        public static Event current = new Event();
    }

    /// <summary>Immediate-mode GUI: a press inside a text field focuses it; typing goes to the focused one.</summary>
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        internal static string typed = string.Empty;
        private static string _nextName = string.Empty;
        private static string _focused = string.Empty;

        internal static void Reset()
        {
            skin = new GUISkin();
            typed = string.Empty;
            _nextName = string.Empty;
            _focused = string.Empty;
        }

        internal static void BeginFrame()
        {
            if (Input.GetMouseButtonDown(0)) _focused = string.Empty;
        }

        internal static void EndFrame() { typed = string.Empty; }

        public static void SetNextControlName(string name) { _nextName = name; }
        public static string GetNameOfFocusedControl() { return _focused; }

        public static string TextField(Rect position, string text, int maxLength)
        {
            string name = _nextName;
            _nextName = string.Empty;
            // GUI rectangles count y from the top of the screen.
            Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (Input.GetMouseButtonDown(0) && position.Contains(mouse)) _focused = name;
            if (_focused == name && name != string.Empty && typed.Length > 0)
            {
                // A backspace character takes the last letter off.
                foreach (char c in typed)
                {
                    text = text ?? string.Empty;
                    text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
                }
                typed = string.Empty;
                if (text.Length > maxLength) text = text.Substring(0, maxLength);
            }
            return text;
        }

        public static void DrawTexture(Rect position, Texture image) { }
    }
}
