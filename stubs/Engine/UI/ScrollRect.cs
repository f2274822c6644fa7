// Stand-in for Unity's ScrollRect (UnityEngine.UI): dragging moves the content; after a drag it glides with its velocity and slows down.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        RectTransform m_Content;
        Vector2 m_Velocity;
        bool m_Dragging;
        Vector2 m_PrevPosition;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        /// <summary>Share of the velocity kept after one second.</summary>
        public float decelerationRate { get; set; } = 0.135f;
        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || m_Content is null) return;
            m_Dragging = true;
            m_Velocity = Vector2.zero;
            m_PrevPosition = m_Content.anchoredPosition;
        }

        /// <summary>Moves the content by the pointer's delta along the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || m_Content is null) return;
            Vector2 d = eventData.delta;
            Vector2 p = m_Content.anchoredPosition;
            // The content moves without limit, with no viewport or bounds. Unity's default Elastic
            // movement type springs the content back inside its viewport.
            m_Content.anchoredPosition = new Vector2(horizontal ? p.x + d.x : p.x, vertical ? p.y + d.y : p.y);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        /// <summary>While dragging, velocity follows the content's movement; after it, the content glides and slows.</summary>
        protected virtual void LateUpdate()
        {
            if (m_Content is null) return;
            // This uses scaled time. Unity's ScrollRect uses Time.unscaledDeltaTime, so there a
            // timeScale of 0 does not stop the glide.
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            Vector2 pos = m_Content.anchoredPosition;
            if (m_Dragging)
            {
                if (inertia)
                {
                    var now = new Vector2((pos.x - m_PrevPosition.x) / dt, (pos.y - m_PrevPosition.y) / dt);
                    m_Velocity = new Vector2(Mathf.Lerp(m_Velocity.x, now.x, dt * 10f), Mathf.Lerp(m_Velocity.y, now.y, dt * 10f));
                }
            }
            else if (m_Velocity.x != 0f || m_Velocity.y != 0f)
            {
                if (!inertia) m_Velocity = Vector2.zero;
                else
                {
                    float keep = Mathf.Pow(decelerationRate, dt);
                    m_Velocity = new Vector2(Slow(m_Velocity.x * keep), Slow(m_Velocity.y * keep));
                    pos = new Vector2(horizontal ? pos.x + m_Velocity.x * dt : pos.x, vertical ? pos.y + m_Velocity.y * dt : pos.y);
                    m_Content.anchoredPosition = pos;
                }
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }

        static float Slow(float v) => Mathf.Abs(v) < 1f ? 0f : v;

        protected override void OnDisable() { m_Dragging = false; m_Velocity = Vector2.zero; base.OnDisable(); }
    }
}
