// Stand-in for the Unity engine (no engine runs here): rendering-side components and assets (Material, renderers, colliders,
// Camera, Light, ReflectionProbe, Animator, TextAsset). Nothing is drawn: they keep their state, and Camera.Render fills
// its target with the background colour.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material sharedMaterial { get => m_Material; set => m_Material = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        [SerializeField] private RenderTexture m_TargetTexture;
        [SerializeField] private Color m_BackGroundColor = new Color(0.192156866f, 0.3019608f, 0.474509805f, 0f);

        /// <summary>The first active, enabled camera whose GameObject is tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                    if (camera.isActiveAndEnabled && camera.gameObject.tag == "MainCamera")
                        return camera;
                return null;
            }
        }

        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        public Color backgroundColor { get => m_BackGroundColor; set => m_BackGroundColor = value; }

        /// <summary>A ray (no projection is modelled: Physics.Raycast hits what the host points at).</summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray();

        /// <summary>Fills the target texture with the background colour; no scene is drawn.</summary>
        public void Render()
        {
            if (m_TargetTexture == null) return;
            Array.Fill(m_TargetTexture.pixels, m_BackGroundColor);
        }
    }

    public class Light : Behaviour { }

    public class ReflectionProbe : Behaviour
    {
        /// <summary>Stand-in only: how many times RenderProbe was called on this probe.</summary>
        public int RenderCount { get; private set; }

        /// <summary>Counts a render; the count serves as its id.</summary>
        public int RenderProbe(RenderTexture targetTexture = null)
        {
            return ++RenderCount;
        }
    }

    public class Animator : Behaviour { }

    public class TextAsset : Object
    {
        [SerializeField] private string m_Text;

        public TextAsset(string text) { m_Text = text; }

        public string text => m_Text;
    }
}
