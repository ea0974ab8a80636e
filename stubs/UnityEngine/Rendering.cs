// Stand-in for Unity's rendering data (UnityEngine, UnityEngine.Rendering): shaders, materials,
// textures, renderers, meshes, cameras, command buffers, lightmap and render settings. They keep
// what is set on them; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
        [NonSerialized] internal readonly HashSet<string> mProperties = new HashSet<string>();

        /// <summary>The shader of that name; the host may name properties its source declares.</summary>
        public static Shader Find(string name, params string[] properties)
        {
            Shader shader;
            // An unknown name makes and keeps a new shader here, whereas Unity's Shader.Find
            // returns null for a shader it cannot find.
            if (!sShaders.TryGetValue(name, out shader))
            {
                sShaders[name] = shader = new Shader { name = name };
            }
            shader.mProperties.UnionWith(properties);
            return shader;
        }
    }

    public class Material : Object
    {
        [NonSerialized] private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var pair in source.mProperties)
            {
                mProperties[pair.Key] = pair.Value;
            }
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public bool HasProperty(string name)
        {
            // Unity asks only the shader. Here a property set on this material also counts, so any
            // Set call makes HasProperty true for that name.
            return mProperties.ContainsKey(name) || (shader != null && shader.mProperties.Contains(name));
        }

        private T Get<T>(string name)
        {
            object value;
            return mProperties.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public void SetColor(string name, Color value) { mProperties[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetFloat(string name, float value) { mProperties[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInt(string name, int value) { mProperties[name] = value; }
        public int GetInt(string name) { return Get<int>(name); }
        public void SetTexture(string name, Texture value) { mProperties[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public enum RenderTextureReadWrite
    {
        Default = 0
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Every call makes a new texture here and ignores format, read-write mode and
        /// anti-aliasing, while Unity hands out textures from a pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        /// <summary>
        /// Empty here, whereas Unity returns the texture to its pool.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Renderer : Component
    {
        private Material[] mMaterials = new Material[0];
        [NonSerialized] private bool mInstanced;

        public bool enabled { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);

        public Material sharedMaterial
        {
            get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mMaterials.Clone(); }
            set { mMaterials = (Material[])value.Clone(); mInstanced = false; }
        }

        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { sharedMaterial = value; mInstanced = true; }
        }

        /// <summary>The first read gives this renderer its own copies of its materials, as Unity does.</summary>
        public Material[] materials
        {
            get
            {
                if (!mInstanced)
                {
                    mInstanced = true;
                    mMaterials = mMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                }
                return (Material[])mMaterials.Clone();
            }
            set { sharedMaterials = value; mInstanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        /// <summary>No trail points are kept, so there is nothing to drop.</summary>
        public void Clear() { }
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        private Color mStartColor = Color.white;

        public bool isPlaying { get; private set; }

        public MainModule main { get { return new MainModule(this); } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>No particles are simulated, so there are none to remove.</summary>
        public void Clear() { }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem mSystem;

            internal MainModule(ParticleSystem system) { mSystem = system; }

            public MinMaxGradient startColor
            {
                get { return mSystem.mStartColor; }
                set { mSystem.mStartColor = value.color; }
            }
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>Made on first read when the filter has none.</summary>
        public Mesh mesh
        {
            // This gives back the shared mesh itself, or a new empty one when there is none.
            // Unity's first read instead duplicates an assigned shared mesh and returns the copy.
            get { return sharedMesh ?? (sharedMesh = new Mesh()); }
            set { sharedMesh = value; }
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        [NonSerialized] private readonly Dictionary<CameraEvent, List<CommandBuffer>> mCommandBuffers = new Dictionary<CameraEvent, List<CommandBuffer>>();

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Host.sGameObjects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(c => c.enabled);
            }
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public bool allowDynamicResolution { get; set; }
        public bool allowHDR { get; set; } = true;
        public bool allowMSAA { get; set; } = true;
        public bool useOcclusionCulling { get; set; } = true;

        /// <summary>Copies the other camera's settings and places this one where it is.</summary>
        public void CopyFrom(Camera other)
        {
            orthographic = other.orthographic;
            orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane;
            depth = other.depth;
            cullingMask = other.cullingMask;
            clearFlags = other.clearFlags;
            backgroundColor = other.backgroundColor;
            targetTexture = other.targetTexture;
            allowDynamicResolution = other.allowDynamicResolution;
            allowHDR = other.allowHDR;
            allowMSAA = other.allowMSAA;
            useOcclusionCulling = other.useOcclusionCulling;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
        }

        /// <summary>Nothing is drawn.</summary>
        public void Render() { }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            if (!mCommandBuffers.ContainsKey(evt))
            {
                mCommandBuffers[evt] = new List<CommandBuffer>();
            }
            mCommandBuffers[evt].Add(buffer);
        }

        public CommandBuffer[] GetCommandBuffers(CameraEvent evt)
        {
            List<CommandBuffer> buffers;
            return mCommandBuffers.TryGetValue(evt, out buffers) ? buffers.ToArray() : new CommandBuffer[0];
        }

        public void RemoveAllCommandBuffers() { mCommandBuffers.Clear(); }

        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            List<CommandBuffer> buffers;
            if (mCommandBuffers.TryGetValue(evt, out buffers))
            {
                buffers.Remove(buffer);
            }
        }
    }

    public enum LightmapsMode
    {
        NonDirectional = 0,
        CombinedDirectional = 1
    }

    public class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class AssetBundleManifest : Object { }
}

namespace UnityEngine.Rendering
{
    public enum CameraEvent
    {
        AfterForwardOpaque = 4
    }

    /// <summary>Records the draws asked of it in draws, in order.</summary>
    public class CommandBuffer
    {
        public string name { get; set; }

        public readonly List<KeyValuePair<Renderer, Material>> draws = new List<KeyValuePair<Renderer, Material>>();

        public void DrawRenderer(Renderer renderer, Material material)
        {
            draws.Add(new KeyValuePair<Renderer, Material>(renderer, material));
        }

        public void Clear() { draws.Clear(); }

        /// <summary>
        /// This only empties the draw list, whereas Unity's Release frees the buffer itself.
        /// </summary>
        public void Release() { draws.Clear(); }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Named by AssetBundleIndex's usings only; no script sends a request.</summary>
    public class UnityWebRequest { }
}
