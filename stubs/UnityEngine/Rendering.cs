// Stand-in for the Unity engine's rendering (written for this project, not Unity's code): no
// pixels are drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    [System.Flags] public enum DepthTextureMode { None = 0, Depth = 1 }
    public enum FilterMode { Point, Bilinear }
    public enum TextureFormat { RGBA32 = 4, BGRA32 = 14 }
    public enum RenderTextureFormat { Default = 7 }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader here, made and cached on first lookup, so a misspelt name still
        /// gives a non-null result; Unity's Shader.Find returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => found.TryGetValue(name, out var s) ? s : found[name] = new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        /// <summary>Stand-in only: the properties set, by name.</summary>
        public readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        /// <summary>Stand-in only: how many materials are made and not destroyed.</summary>
        public static int live;
        public Material(Shader shader) { this.shader = shader; live++; }
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetInt(string name, int value) => properties[name] = value;
        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetVector(string name, Vector4 value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        T Get<T>(string name) => properties.TryGetValue(name, out object v) ? (T)v : default;
        public float GetFloat(string name) => System.Convert.ToSingle(Get<object>(name));
        public int GetInt(string name) => System.Convert.ToInt32(Get<object>(name));
        public Vector4 GetVector(string name) => Get<Vector4>(name);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Vector4(Vector3 v) => new Vector4(v.x, v.y, v.z, 0);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w);
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width; this.height = height; pixels = new Color[width * height];
        }
        /// <summary>Copies the active RenderTexture's fill colour into the rect placed at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            if (RenderTexture.active == null) { Debug.LogError("ReadPixels: no active RenderTexture"); return; }
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++) pixels[y * width + x] = RenderTexture.active.fill;
        }
        /// <summary>
        /// Does nothing in this stub; in Unity, Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
    }

    public struct RenderTextureDescriptor
    {
        public int width, height, depthBufferBits;
        public RenderTextureFormat colorFormat;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        /// <summary>Stand-in only: how many temporaries are not yet released.</summary>
        public static int liveTemporaries;
        /// <summary>Stand-in only: the passes blitted into this texture, in order.</summary>
        public readonly List<Material> passes = new List<Material>();
        /// <summary>Stand-in only: the colour a camera filled it with.</summary>
        public Color fill;
        RenderTextureFormat format;
        int depth;
        bool temporary;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public RenderTextureDescriptor descriptor =>
            new RenderTextureDescriptor { width = width, height = height, depthBufferBits = depth, colorFormat = format };
        /// <summary>
        /// Each call makes a new texture and only counts it; Unity keeps a pool and may hand back a
        /// texture released earlier with a matching description.
        /// </summary>
        public static RenderTexture GetTemporary(RenderTextureDescriptor desc)
        {
            liveTemporaries++;
            return new RenderTexture(desc.width, desc.height, desc.depthBufferBits, desc.colorFormat) { temporary = true };
        }
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null || !temp.temporary) return;
            temp.temporary = false;
            liveTemporaries--;
        }
    }

    public static class Graphics
    {
        /// <summary>Stand-in only: what a blit to null writes, the frame's screen or the camera's target.</summary>
        internal static RenderTexture backBuffer;

        /// <summary>The destination (null: the back buffer) gets the source's passes and fill, then this material.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            var src = source as RenderTexture;
            dest = dest ?? backBuffer;
            dest.passes.Clear();
            if (src != null) { dest.passes.AddRange(src.passes); dest.fill = src.fill; }
            dest.passes.Add(mat);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;
        /// <summary>Stand-in only: the destination of the main camera's last frame.</summary>
        public static RenderTexture lastRendered;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        RenderTexture Fill(RenderTexture rt)
        {
            rt.passes.Clear();
            rt.fill = backgroundColor;
            return rt;
        }

        public void Render() { if (targetTexture != null) Fill(targetTexture); }

        /// <summary>The main camera's image, then its image effects in component order, each reading the
        /// one before; the last writes the camera's destination, null when it renders to the screen.</summary>
        internal static void RenderFrame()
        {
            Camera cam = main;
            if (cam == null) return;
            RenderTexture dest = cam.targetTexture ?? new RenderTexture(Screen.width, Screen.height, 24);
            Graphics.backBuffer = dest;
            var effects = cam.GetComponents<MonoBehaviour>().Where(mb => mb.started && mb.isActiveAndEnabled &&
                mb.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null) != null).ToList();
            RenderTexture src = cam.Fill(effects.Count == 0 ? dest : RenderTexture.GetTemporary(dest.descriptor));
            for (int i = 0; i < effects.Count; i++)
            {
                RenderTexture dst = i == effects.Count - 1 ? cam.targetTexture : RenderTexture.GetTemporary(dest.descriptor);
                if (dst != null) dst.passes.Clear();
                Engine.Send(effects[i], "OnRenderImage", src, dst);
                RenderTexture.ReleaseTemporary(src);
                src = dst;
            }
            lastRendered = dest;
        }
    }

    public class Light : Behaviour { }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Both draw nothing in this stub, unlike Unity, which draws them in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>
        /// Only logs a line in this stub; Unity's Play starts the clip playing, and volume and
        /// pitch change nothing here.
        /// </summary>
        public void Play() => Debug.Log("Audio: " + (clip == null ? "no clip" : clip.name) + " on " + name);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
