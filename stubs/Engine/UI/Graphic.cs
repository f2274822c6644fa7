// Stand-in for Unity's UI graphics (UnityEngine.UI): UIBehaviour, Graphic with a real OnPopulateMesh rebuild, Image, Text, VertexHelper, UIVertex, DataUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One vertex of a UI mesh.</summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }
}

namespace UnityEngine.UI
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>Collects the vertices and triangles that a Graphic builds.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount => m_Verts.Count;
        public int currentIndexCount => m_Indices.Count;
        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void AddVert(UIVertex v) => m_Verts.Add(v);
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => AddVert(new UIVertex { position = position, color = color, uv0 = uv0 });
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }
        internal UIVertex[] Vertices => m_Verts.ToArray();
        internal int[] Indices => m_Indices.ToArray();
    }

    /// <summary>
    /// A UI graphic. When dirtied (enable, colour, sprite...) and active, its mesh is rebuilt at once through
    /// OnPopulateMesh; the last build can be read from builtVertices/builtIndices/builtVertexCount/builtTriangleCount.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;
        UIVertex[] m_BuiltVertices = new UIVertex[0];
        int[] m_BuiltIndices = new int[0];

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;

        public IList<UIVertex> builtVertices => m_BuiltVertices;
        public IList<int> builtIndices => m_BuiltIndices;
        public int builtVertexCount => m_BuiltVertices.Length;
        public int builtTriangleCount => m_BuiltIndices.Length / 3;

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetLayoutDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { if (IsActive()) Rebuild(); }

        /// <summary>Builds the mesh now (Unity does it at the next canvas update).</summary>
        public void Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            m_BuiltVertices = vh.Vertices;
            m_BuiltIndices = vh.Indices;
        }

        /// <summary>Default mesh: one quad over the rect, in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            RectTransform rt = rectTransform;
            Rect r = rt is object ? rt.rect : new Rect(0, 0, 0, 0);
            Color32 c = color;
            vh.AddVert(new Vector3(r.x, r.y), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.x, r.y + r.height), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.x + r.width, r.y + r.height), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.x + r.width, r.y), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        Sprite m_Sprite, m_OverrideSprite;
        Type m_Type;
        float m_FillAmount = 1f;

        public Sprite sprite { get => m_Sprite; set { if (ReferenceEquals(m_Sprite, value)) return; m_Sprite = value; SetAllDirty(); } }
        /// <summary>The sprite shown: the override when set, else sprite.</summary>
        /// <summary>The override sprite alone (shown by EngineLoop.Dump as {name}).</summary>
        internal Sprite shownOverride => m_OverrideSprite;
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set { if (ReferenceEquals(m_OverrideSprite, value)) return; m_OverrideSprite = value; SetAllDirty(); } }
        public Type type { get => m_Type; set { if (m_Type == value) return; m_Type = value; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set { float v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); } }

        /// <summary>Sizes the RectTransform to the shown sprite's pixel size.</summary>
        public virtual void SetNativeSize()
        {
            Sprite s = overrideSprite;
            RectTransform rt = rectTransform;
            if (s == null || rt is null) return;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
            SetAllDirty();
        }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        int m_FontSize = 14;

        public Text() { color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f); }

        public virtual string text { get => m_Text; set { string v = value ?? ""; if (m_Text == v) return; m_Text = v; SetVerticesDirty(); } }
        public int fontSize { get => m_FontSize; set { if (m_FontSize == value) return; m_FontSize = value; SetAllDirty(); } }
    }

    /// <summary>
    /// Stand-in for UnityEngine.Sprites.DataUtility, placed here because its one caller (CricleImage.cs) imports
    /// UnityEngine.UI but not UnityEngine.Sprites: the sprite's outer UV rect (x, y = min; z, w = max).
    /// </summary>
    public static class DataUtility
    {
        public static Vector4 GetOuterUV(Sprite sprite) => new Vector4(0, 0, 1, 1);
    }
}
