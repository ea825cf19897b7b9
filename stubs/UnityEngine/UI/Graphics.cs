// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage, Mask, Shadow, Outline).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public partial class Graphic : UIBehaviour
    {
        static Material s_DefaultMaterial;
        public static Material defaultGraphicMaterial { get { if ((object)s_DefaultMaterial == null) s_DefaultMaterial = new Material(Shader.Find("UI/Default")); return s_DefaultMaterial; } }
        protected Material m_Material;
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get { return m_Material != null ? m_Material : defaultGraphicMaterial; } set { m_Material = value; } }
        public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
        public RectTransform rectTransform
        {
            get
            {
                var rt = transform as RectTransform;
                return (object)rt != null ? rt : gameObject.AddComponent<RectTransform>();
            }
        }
        public virtual void SetNativeSize() { }
    }

    public partial class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public partial class Text : MaskableGraphic
    {
        string m_Text = "";
        TextGenerator m_LayoutGenerator;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
        public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
        /// <summary>
        /// This is fixed at 1 in this stub, while Unity derives it from the canvas scale factor and
        /// the font, so preferred sizes here are never rescaled.
        /// </summary>
        public float pixelsPerUnit { get { return 1f; } }
        public TextGenerator cachedTextGeneratorForLayout { get { return m_LayoutGenerator ?? (m_LayoutGenerator = new TextGenerator()); } }
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                font = font, fontSize = fontSize, lineSpacing = lineSpacing, richText = supportRichText,
                textAnchor = alignment, horizontalOverflow = horizontalOverflow, verticalOverflow = verticalOverflow,
                generationExtents = extents, pivot = rectTransform.pivot, scaleFactor = pixelsPerUnit, color = color
            };
        }
        public virtual float preferredWidth { get { return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)) / pixelsPerUnit; } }
        public virtual float preferredHeight { get { return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(rectTransform.rect.size.x, 0f))) / pixelsPerUnit; } }
    }

    public partial class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }
        public override Texture mainTexture { get { return sprite != null && sprite.texture != null ? sprite.texture : base.mainTexture; } }
        /// <summary>
        /// The sprite's pixel rect is used as the size directly, while Unity divides it by the
        /// image's pixels-per-unit.
        /// </summary>
        public override void SetNativeSize()
        {
            Sprite s = sprite;
            if (s == null) return;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture { get { return texture != null ? texture : base.mainTexture; } }
        public override void SetNativeSize()
        {
            if (texture == null) return;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }

    public partial class Mask : UIBehaviour
    {
        /// <summary>
        /// Only the flag is stored, and nothing is clipped, unlike Unity's Mask, which hides child
        /// graphics outside its own graphic.
        /// </summary>
        public bool showMaskGraphic { get; set; } = true;
    }

    public partial class BaseMeshEffect : UIBehaviour
    {
    }

    public partial class Shadow : BaseMeshEffect
    {
        /// <summary>
        /// These values are stored but no mesh is changed, while Unity's Shadow, and Outline
        /// through it, draws offset copies of the graphic's vertices.
        /// </summary>
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
        public bool useGraphicAlpha { get; set; } = true;
    }

    public partial class Outline : Shadow
    {
    }
}
