/// <summary>
/// Loads the tip background sprite, then builds a panel showing the config Title in a header strip
/// and Content in a body text. If the target is not found at load time, the panel waits hidden on
/// the root canvas. Update then retries every frame, moves the panel under the target once it
/// appears, and shows it. EndGuide destroys the panel and forgets the target.
/// </summary>
internal class GuideTip : BaseGuide
{
    private UnityEngine.GameObject m_goRoot;

    private UnityEngine.Transform m_tranTarget;

    protected override void DoGuide() {
        ResourceManager.LoadSprite("Guide", "guideTipBg", OnLoaded);
    }

    private void OnLoaded(UnityEngine.Sprite sprite) {
        if (m_config == null) {
            return;
        }
        m_tranTarget = GetTarget();
        m_goRoot = new UnityEngine.GameObject("imgGuide_" + m_config.GuideId);
        UnityEngine.UI.Image image = m_goRoot.AddComponent<UnityEngine.UI.Image>();
        ExtendFuncHelper.SetSprite(image, sprite);
        if (m_tranTarget != null) {
            image.rectTransform.SetParent(m_tranTarget, false);
        }
        else {
            m_goRoot.transform.SetParent((UnityEngine.Transform)UIManager.m_rootCanvas, false);
            ExtendFuncHelper.TrySetActive(m_goRoot, false);
        }
        image.SetNativeSize();
        image.rectTransform.anchorMin = m_config.AnchorMin;
        image.rectTransform.anchorMax = m_config.AnchorMax;
        image.rectTransform.anchoredPosition = new UnityEngine.Vector2(m_config.Position.x, m_config.Position.y);
        // Header strip: anchored across the top edge with a height of 32, centred light-cyan text
        // at size 14.
        UnityEngine.UI.Text text = Util.CreateText(image.rectTransform, new UnityEngine.Vector2(0f, -32f), 14, new UnityEngine.Color32(180, 252, 255, byte.MaxValue), null);
        ((UnityEngine.Component)text).gameObject.name = "txtTitle";
        ((UnityEngine.UI.Graphic)text).rectTransform.anchorMin = new UnityEngine.Vector2(0f, 1f);
        ((UnityEngine.UI.Graphic)text).rectTransform.anchorMax = UnityEngine.Vector2.one;
        ((UnityEngine.UI.Graphic)text).rectTransform.sizeDelta = new UnityEngine.Vector2(0f, 32f);
        text.alignment = UnityEngine.TextAnchor.MiddleCenter;
        text.text = m_config.Title;
        // Body text spans 98% of the width and the lower 71% of the height. The negative size
        // delta trims a further 30 by 10 units.
        UnityEngine.UI.Text text2 = Util.CreateText(image.rectTransform, new UnityEngine.Vector2(5f, -5f), 18, default(UnityEngine.Color32), null);
        ((UnityEngine.Component)text2).gameObject.name = "txtContent";
        ((UnityEngine.UI.Graphic)text2).rectTransform.anchorMin = UnityEngine.Vector2.zero;
        ((UnityEngine.UI.Graphic)text2).rectTransform.anchorMax = new UnityEngine.Vector2(0.98f, 0.71f);
        ((UnityEngine.UI.Graphic)text2).rectTransform.sizeDelta = new UnityEngine.Vector2(-30f, -10f);
        text2.alignment = UnityEngine.TextAnchor.UpperLeft;
        text2.text = m_config.Content;
    }

    protected override void EndGuide() {
        if (m_goRoot != null) {
            UnityEngine.GameObject.Destroy(m_goRoot);
        }
        m_goRoot = null;
        m_tranTarget = null;
    }

    protected override void Update() {
        if (m_goRoot == null) {
            return;
        }
        // Runs only until a target is found. The false flag keeps the configured anchors and
        // position relative to the new parent.
        if (m_tranTarget == null) {
            m_tranTarget = GetTarget();
            if (m_tranTarget != null) {
                m_goRoot.transform.SetParent(m_tranTarget, false);
                ExtendFuncHelper.TrySetActive(m_goRoot, true);
            }
        }
    }
}
