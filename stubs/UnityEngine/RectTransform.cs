// Stand-in for the Unity engine: RectTransform (anchors, pivot, size; rect computed from them and the parent's rect).
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        public Vector2 anchorMin { get { return m_anchorMin; } set { var a = anchoredPosition; m_anchorMin = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { var a = anchoredPosition; m_anchorMax = value; anchoredPosition = a; } }
        public Vector2 pivot { get { return m_pivot; } set { var a = anchoredPosition; m_pivot = value; anchoredPosition = a; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

        Vector2 ParentSize()
        {
            var p = m_parent as RectTransform;
            if (p == null) return Vector2.zero;
            var r = p.rect;
            return new Vector2(r.width, r.height);
        }

        Vector2 AnchorReference()
        {
            var p = m_parent as RectTransform;
            if (p == null) return Vector2.zero;
            var r = p.rect;
            return new Vector2(r.x + r.width * Mathf.Lerp(m_anchorMin.x, m_anchorMax.x, m_pivot.x),
                               r.y + r.height * Mathf.Lerp(m_anchorMin.y, m_anchorMax.y, m_pivot.y));
        }

        public Vector2 anchoredPosition
        {
            get { var r = AnchorReference(); return new Vector2(m_localPosition.x - r.x, m_localPosition.y - r.y); }
            set { var r = AnchorReference(); m_localPosition = new Vector3(value.x + r.x, value.y + r.y, m_localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, m_localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); m_localPosition = new Vector3(m_localPosition.x, m_localPosition.y, value.z); }
        }

        public Rect rect
        {
            get
            {
                var ps = ParentSize();
                float w = ps.x * (m_anchorMax.x - m_anchorMin.x) + m_sizeDelta.x;
                float h = ps.y * (m_anchorMax.y - m_anchorMin.y) + m_sizeDelta.y;
                return new Rect(-m_pivot.x * w, -m_pivot.y * h, w, h);
            }
        }
    }
}
