// Stand-in for Unity's layout groups (UnityEngine.UI): preferred sizes from the active children, and their placing.
// Children are placed again when the set of children or a size changes (Unity relayouts only when dirty), centred in their slots.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        string m_LastLayout;

        protected RectTransform rectTransform => transform as RectTransform;

        /// <summary>The active RectTransform children, in order (those the layout places).</summary>
        protected List<RectTransform> rectChildren
        {
            get
            {
                // Only activeSelf is checked, and no LayoutElement can opt a child out here.
                // Unity's layout groups also skip children marked ignoreLayout.
                var list = new List<RectTransform>();
                Transform t = transform;
                for (int i = 0; i < t.childCount; i++)
                    if (t.GetChild(i) is RectTransform rt && rt.gameObject.activeSelf) list.Add(rt);
                return list;
            }
        }

        public abstract float preferredWidth { get; }
        public abstract float preferredHeight { get; }

        /// <summary>Places the children now.</summary>
        public abstract void SetLayout();

        protected override void OnEnable() { base.OnEnable(); m_LastLayout = null; }

        // Relayout when the set of children or a size changed since the last layout.
        protected virtual void LateUpdate()
        {
            var key = new System.Text.StringBuilder();
            RectTransform self = rectTransform;
            if (self is object) key.Append(self.sizeDelta.x).Append(',').Append(self.sizeDelta.y);
            foreach (RectTransform c in rectChildren)
                key.Append('|').Append(c.GetInstanceID()).Append(':').Append(c.sizeDelta.x).Append(',').Append(c.sizeDelta.y);
            string k = key.ToString();
            if (k == m_LastLayout) return;
            SetLayout();
            m_LastLayout = k;
        }

        /// <summary>
        /// Writes the child's centre as an offset from the parent's centre into localPosition.
        /// Unity's layout groups instead anchor each child to the parent's upper left and set its
        /// anchoredPosition.
        /// </summary>
        protected static void Place(RectTransform child, float x, float y)
        {
            Vector3 p = child.localPosition;
            child.localPosition = new Vector3(x, y, p.z);
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; } = true;
        public bool childForceExpandHeight { get; set; } = true;

        protected abstract bool isVertical { get; }

        float Along(RectTransform c) => isVertical ? c.sizeDelta.y : c.sizeDelta.x;
        float Across(RectTransform c) => isVertical ? c.sizeDelta.x : c.sizeDelta.y;

        float SumAlong()
        {
            List<RectTransform> cs = rectChildren;
            float sum = 0f;
            foreach (RectTransform c in cs) sum += Along(c);
            return cs.Count > 0 ? sum + spacing * (cs.Count - 1) : 0f;
        }

        float MaxAcross()
        {
            float max = 0f;
            foreach (RectTransform c in rectChildren) max = Mathf.Max(max, Across(c));
            return max;
        }

        public override float preferredWidth => isVertical ? MaxAcross() : SumAlong();
        public override float preferredHeight => isVertical ? SumAlong() : MaxAcross();

        // Left to right (or top to bottom); with force-expand the spare room is shared equally between the slots.
        public override void SetLayout()
        {
            RectTransform self = rectTransform;
            List<RectTransform> cs = rectChildren;
            if (self is null || cs.Count == 0) return;
            // There is no padding or childAlignment, and children are never resized. Unity
            // subtracts padding and, with child size control on, resizes the children.
            float room = isVertical ? self.sizeDelta.y : self.sizeDelta.x;
            bool expand = isVertical ? childForceExpandHeight : childForceExpandWidth;
            float extra = expand ? Mathf.Max(0f, room - SumAlong()) / cs.Count : 0f;
            float pos = 0f;
            foreach (RectTransform c in cs)
            {
                float slot = Along(c) + extra;
                float centre = pos + slot / 2f;
                if (isVertical) Place(c, 0f, room / 2f - centre);
                else Place(c, centre - room / 2f, 0f);
                pos += slot + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool isVertical => false;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool isVertical => true;
    }

    /// <summary>Cells of cellSize, row by row from the upper left; the children take the cell size.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        Vector2 m_CellSize = new Vector2(100, 100);
        Vector2 m_Spacing = Vector2.zero;
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        int Columns(int count)
        {
            switch (constraint)
            {
                case Constraint.FixedColumnCount: return Mathf.Max(1, constraintCount);
                case Constraint.FixedRowCount: return Mathf.Max(1, Mathf.CeilToInt(count / (float)Mathf.Max(1, constraintCount)));
                default:
                    RectTransform self = rectTransform;
                    float width = self is object ? self.sizeDelta.x : 0f;
                    return Mathf.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            }
        }

        int Rows(int count) => count == 0 ? 0 : Mathf.CeilToInt(count / (float)Columns(count));

        public override float preferredWidth
        {
            get
            {
                int n = rectChildren.Count, cols = Mathf.Min(n, Columns(n));
                return Mathf.Max(0f, cols * (m_CellSize.x + m_Spacing.x) - m_Spacing.x);
            }
        }

        public override float preferredHeight
        {
            get
            {
                int rows = Rows(rectChildren.Count);
                return Mathf.Max(0f, rows * (m_CellSize.y + m_Spacing.y) - m_Spacing.y);
            }
        }

        public override void SetLayout()
        {
            RectTransform self = rectTransform;
            List<RectTransform> cs = rectChildren;
            if (self is null || cs.Count == 0) return;
            // Cells always fill from the upper left of the whole rect. Unity also offers
            // startCorner, startAxis, padding and childAlignment.
            int cols = Columns(cs.Count);
            for (int i = 0; i < cs.Count; i++)
            {
                cs[i].sizeDelta = m_CellSize;
                float x = (i % cols) * (m_CellSize.x + m_Spacing.x) + m_CellSize.x / 2f - self.sizeDelta.x / 2f;
                float y = self.sizeDelta.y / 2f - (i / cols) * (m_CellSize.y + m_Spacing.y) - m_CellSize.y / 2f;
                Place(cs[i], x, y);
            }
        }
    }
}
