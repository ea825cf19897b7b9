/// <summary>
/// Loads the small panel background sprite and builds a panel with one left-aligned text showing
/// the config Content. If the target is missing at load time, the panel waits hidden on the root
/// canvas. Update retries each frame, reparents it and shows it once the target exists. EndGuide
/// destroys the panel.
/// </summary>
internal class GuideTipPanel : BaseGuide
{
    private UnityEngine.GameObject m_goRoot;

    private UnityEngine.Transform m_tranTarget;

    protected override void DoGuide() {
        ResourceManager.LoadSprite("Guide", "guideSmallPanelBg", OnLoaded);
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
        // The text stretches over the whole background, trimmed by 199 wide and 101 high and
        // offset 80 right and 20 down.
        UnityEngine.UI.Text text = Util.CreateText(image.rectTransform, new UnityEngine.Vector2(80f, -20f), 20, default(UnityEngine.Color32), null);
        ((UnityEngine.Component)text).gameObject.name = "txtContent";
        ((UnityEngine.UI.Graphic)text).rectTransform.anchorMin = UnityEngine.Vector2.zero;
        ((UnityEngine.UI.Graphic)text).rectTransform.anchorMax = UnityEngine.Vector2.one;
        ((UnityEngine.UI.Graphic)text).rectTransform.sizeDelta = new UnityEngine.Vector2(-199f, -101f);
        text.alignment = UnityEngine.TextAnchor.MiddleLeft;
        text.text = m_config.Content;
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
        // After the first successful lookup, this block never runs again until EndGuide clears the
        // target.
        if (m_tranTarget == null) {
            m_tranTarget = GetTarget();
            if (m_tranTarget != null) {
                m_goRoot.transform.SetParent(m_tranTarget, false);
                ExtendFuncHelper.TrySetActive(m_goRoot, true);
            }
        }
    }
}
