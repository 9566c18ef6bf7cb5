// Stand-in for UnityEngine's rendering side: renderers, meshes, materials, textures, sprites,
// cameras, canvas, fog settings, particle systems, text meshes and animation curves. Nothing is
// drawn: each only keeps its values. As in Unity, Renderer.material and MeshFilter.mesh give the
// renderer its own copy the first time they are read, while sharedMaterial and sharedMesh do not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private Material[] m_Materials = new Material[1];

        /// <summary>Which slots hold a copy this renderer made (not copied by Instantiate).</summary>
        private bool[] owned = new bool[1];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetMaterials(new Material[] { value }); }
        }

        /// <summary>This renderer's own copy of its material, made on first read.</summary>
        public Material material
        {
            get
            {
                OwnSlot(0);
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    OwnSlot(i);
                }
                return (Material[])m_Materials.Clone();
            }
            set { SetMaterials(value); }
        }

        private void SetMaterials(Material[] value)
        {
            m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
            owned = new bool[m_Materials.Length];
        }

        private void OwnSlot(int i)
        {
            if (owned.Length != m_Materials.Length)
            {
                owned = new bool[m_Materials.Length];
            }
            if (i >= m_Materials.Length || owned[i])
            {
                return;
            }
            if (m_Materials[i] != null)
            {
                Material copy = (Material)m_Materials[i].CloneAsset();
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
            }
            owned[i] = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    /// <summary>A trail's settings and its list of points; points are only what SetPositions put there.</summary>
    public class TrailRenderer : Renderer
    {
        [field: SerializeField]
        public float time { get; set; } = 5f;

        [field: SerializeField]
        public float startWidth { get; set; } = 1f;

        [field: SerializeField]
        public float endWidth { get; set; } = 1f;

        [field: SerializeField]
        public Color startColor { get; set; } = Color.white;

        [field: SerializeField]
        public Color endColor { get; set; } = Color.white;

        [field: SerializeField]
        public LineAlignment alignment { get; set; } = LineAlignment.View;

        private readonly List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get { return positions.Count; }
        }

        /// <summary>Copies up to positions.Length points into positions; returns how many.</summary>
        public int GetPositions(Vector3[] positions)
        {
            int count = Math.Min(positions.Length, this.positions.Count);
            for (int i = 0; i < count; i++)
            {
                positions[i] = this.positions[i];
            }
            return count;
        }

        public void SetPositions(Vector3[] positions)
        {
            this.positions.Clear();
            this.positions.AddRange(positions);
        }

        public void Clear()
        {
            positions.Clear();
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField]
        private Mesh m_Mesh;

        private bool owned;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                owned = false;
            }
        }

        /// <summary>This filter's own copy of its mesh, made on first read.</summary>
        public Mesh mesh
        {
            get
            {
                if (!owned && m_Mesh != null)
                {
                    Mesh copy = (Mesh)m_Mesh.CloneAsset();
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    owned = true;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                owned = true;
            }
        }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Color[] m_Colors = new Color[0];

        public Bounds bounds { get; set; }

        /// <summary>A copy of the vertices, as in Unity.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = value != null ? (Color[])value.Clone() : new Color[0]; }
        }

        internal override Object CloneAsset()
        {
            Mesh copy = (Mesh)base.CloneAsset();
            copy.m_Vertices = (Vector3[])m_Vertices.Clone();
            copy.m_Colors = (Color[])m_Colors.Clone();
            return copy;
        }
    }

    /// <summary>Colours and textures by property name; "_Color" and "_MainTex" are the main ones.</summary>
    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        /// <summary>The colour set under name; white if none was.</summary>
        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.colors = new Dictionary<string, Color>(colors);
            copy.textures = new Dictionary<string, Texture>(textures);
            return copy;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }

        public int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads nothing: there are no pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Does nothing here; in Unity it uploads the texture's changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>No pixels, so no image: an empty array.</summary>
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Only stored here; in Unity it also sets the render target that Texture2D.ReadPixels
        /// copies from, which this stub's ReadPixels ignores.
        /// </summary>
        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Camera : Behaviour
    {
        [field: SerializeField]
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        [field: SerializeField]
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera of an active live object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.LiveObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        [field: SerializeField]
        public Camera worldCamera { get; set; }
    }

    /// <summary>The scene's fog settings.</summary>
    public sealed class RenderSettings : Object
    {
        private RenderSettings()
        {
        }

        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

        public static float fogStartDistance { get; set; } = 0f;

        public static float fogEndDistance { get; set; } = 300f;
    }

    /// <summary>Keeps whether it plays and its rates; emits nothing.</summary>
    public sealed class ParticleSystem : Component
    {
        private bool playing;

        [field: SerializeField]
        public float emissionRate { get; set; } = 10f;

        [field: SerializeField]
        public float playbackSpeed { get; set; } = 1f;

        [field: SerializeField]
        public float startSpeed { get; set; } = 5f;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Clear()
        {
        }

        /// <summary>
        /// Does nothing and leaves isPlaying as it was; Unity fast-forwards the system by t seconds
        /// and then pauses it.
        /// </summary>
        public void Simulate(float t)
        {
        }
    }

    public sealed class TextMesh : Component
    {
        [field: SerializeField]
        public string text { get; set; } = "";
    }

    /// <summary>Only named by the scripts (settings fields, tween eases): holds no keys.</summary>
    [Serializable]
    public class AnimationCurve
    {
    }
}
