/// <summary>
/// Loads the sprite named by Body from the Guide set, then builds an image under the scene object
/// named by Target. The image is sized to the sprite and placed by the configured anchors and
/// position. A click on it completes the guide. For the masked type, a full-screen dark mask is
/// also placed under the target, with the image moved inside it. EndGuide destroys the built
/// objects.
/// </summary>
internal class GuideImage : BaseGuide
{
    private UnityEngine.GameObject m_go;

    private UnityEngine.UI.Image m_imgMask;

    protected override void DoGuide() {
        ResourceManager.LoadSprite("Guide", m_config.Body, OnLoaded);
    }

    private void OnLoaded(UnityEngine.Sprite sprite) {
        // The sprite arrives asynchronously; with no config by then, nothing is built.
        if (m_config == null) {
            return;
        }
        m_go = new UnityEngine.GameObject("imgGuide_" + m_config.GuideId);
        UnityEngine.UI.Image image = m_go.AddComponent<UnityEngine.UI.Image>();
        ExtendFuncHelper.SetSprite(image, sprite);
        UnityEngine.GameObject goTarget = UnityEngine.GameObject.Find(m_config.Target);
        UnityEngine.Transform transform = goTarget != null ? goTarget.transform : null;
        // GameObject.Find returns only active objects. If none matches, m_go is left unparented,
        // and EndGuide still destroys it.
        if (transform == null) {
            Logger.Error("指引目标不存在");
            return;
        }
        // Passing false keeps the image's local layout relative to the target; SetNativeSize then
        // matches the sprite's pixel size.
        image.rectTransform.SetParent(transform, false);
        image.SetNativeSize();
        image.rectTransform.anchorMin = m_config.AnchorMin;
        image.rectTransform.anchorMax = m_config.AnchorMax;
        image.rectTransform.anchoredPosition = new UnityEngine.Vector2(m_config.Position.x, m_config.Position.y);
        if (m_config.CompleteType == GuideCompleteType.MouseClick) {
            UGUIClickHandler.Get(m_go).onPointerClick += delegate {
                CompleteGuide();
            };
        }
        else if (m_config.CompleteType == GuideCompleteType.MaskMouseClick) {
            UGUIClickHandler uGUIClickHandler = UGUIClickHandler.Get(m_go);
            uGUIClickHandler.onPointerClick += delegate {
                CompleteGuide();
            };
            // The mask is built once and reused. Stretched anchors with a zero size delta make it
            // fill its parent, and MaskAlpha sets its darkness.
            if (m_imgMask == null) {
                m_imgMask = new UnityEngine.GameObject("Guide_mask").AddComponent<UnityEngine.UI.Image>();
                ((UnityEngine.UI.Graphic)m_imgMask).rectTransform.SetParent((UnityEngine.Transform)UIManager.m_guideLayer, false);
                m_imgMask.gameObject.layer = GameSetting.LAYER_VALUE_UI;
                ((UnityEngine.UI.Graphic)m_imgMask).rectTransform.SetAsFirstSibling();
                ((UnityEngine.UI.Graphic)m_imgMask).rectTransform.anchorMin = UnityEngine.Vector2.zero;
                ((UnityEngine.UI.Graphic)m_imgMask).rectTransform.anchorMax = UnityEngine.Vector2.one;
                ((UnityEngine.UI.Graphic)m_imgMask).rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
                ((UnityEngine.UI.Graphic)m_imgMask).rectTransform.sizeDelta = UnityEngine.Vector2.zero;
                ((UnityEngine.UI.Graphic)m_imgMask).color = new UnityEngine.Color(0f, 0f, 0f, m_config.MaskAlpha);
            }
            ((UnityEngine.UI.Graphic)m_imgMask).rectTransform.SetParent(transform);
            // The image becomes a child of the mask, so it draws on top of it. No false flag is
            // passed here, so world position is kept during the move.
            image.rectTransform.SetParent((UnityEngine.Transform)((UnityEngine.UI.Graphic)m_imgMask).rectTransform);
        }
    }

    protected override void EndGuide() {
        if (m_imgMask != null) {
            UnityEngine.GameObject.Destroy(((UnityEngine.Component)m_imgMask).gameObject);
        }
        if (m_go != null) {
            UnityEngine.GameObject.Destroy(m_go);
        }
        m_go = null;
    }

    protected override void Update() {
    }
}
