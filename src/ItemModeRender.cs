/*
 * Shows one game-rule entry as a grid toggle with the mode name, an optional sub-icon sprite and a
 * GameObject name taken from the rule type. Any other data, null included, gives a blank,
 * non-interactive slot named "empty" that the panels use as padding. Awake must run before
 * OnSetData so the child references are cached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

internal class ItemModeRender : ItemRender
{
	private Text m_txtName;

	private Image m_imgBg;

	private Image m_icon;

	private Toggle m_toggle;

	public override void Awake()
	{
		Transform transform = base.transform;
		m_txtName = transform.Find("Background/Checkmark/Text").GetComponent<Text>();
		m_imgBg = transform.Find("Background").GetComponent<Image>();
		m_toggle = transform.GetComponent<Toggle>();
		m_icon = transform.Find("Background/icon").GetComponent<Image>();
	}

	protected override void OnSetData(object data)
	{
		ConfigGameRuleLine configGameRuleLine = data as ConfigGameRuleLine;
		m_toggle.interactable = configGameRuleLine != null;
		m_imgBg.enabled = configGameRuleLine != null;
		base.name = ((configGameRuleLine == null) ? "empty" : configGameRuleLine.Type);
		m_txtName.text = ((configGameRuleLine == null) ? "" : configGameRuleLine.Mode_Name);
		// The icon is hidden first so that a render reused for a different entry does not keep the
		// previous entry's icon.
		ExtendFuncHelper.TrySetActive(m_icon.gameObject, false);
		if (configGameRuleLine != null && !string.IsNullOrEmpty(configGameRuleLine.ModeSubIcon))
		{
			ExtendFuncHelper.TrySetActive(m_icon.gameObject, true);
			ExtendFuncHelper.SetSprite(m_icon, ResourceManager.LoadSprite("Common", configGameRuleLine.ModeSubIcon));
			m_icon.SetNativeSize();
		}
	}
}
