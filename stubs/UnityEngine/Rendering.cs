// Stand-in for the Unity engine (renderers, camera, materials, textures, sprites, text mesh, gizmos): they hold their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material; // no per-renderer copy of the material
        // World box of a unit mesh under the transform's position and scale.
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// In Unity, Find gives null for a shader name that does not exist, but this stub returns a
        /// new shader for any name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // A blank 1x1 PNG and an empty JPEG (start and end markers): nothing is rendered here.
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height;
        }
        /// <summary>
        /// In Unity, ReadPixels copies screen pixels into the texture, but this stub's body is
        /// empty, so the texture stays blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// The bytes always encode the 1x1 image, whatever width and height the texture was given,
        /// unlike Unity, which encodes the texture's real pixels.
        /// </summary>
        public byte[] EncodeToPNG() => (byte[])blankPng.Clone();
        public byte[] EncodeToJPG() => new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        Sprite() { }
        /// <summary>
        /// The pivot and pixelsPerUnit arguments are dropped, and the sprite keeps only its texture
        /// and rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
    }

    public struct CharacterInfo
    {
        public int index;
        public float width;
    }

    public class Font : Object
    {
        // No glyph data behind this stand-in: every character is missing.
        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            info = default;
            return false;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public float characterSize = 1f;
        public Font font;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // the enabled camera tagged "MainCamera"
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
                return null;
            }
        }

        static float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // half sizes of the view at distance d
        Vector2 HalfView(float d)
        {
            float h = orthographic ? orthographicSize : d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(p.z);
            return new Vector3((p.x / half.x + 1f) * 0.5f * Screen.width, (p.y / half.y + 1f) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            Vector3 p = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * p;
        }

    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
