/*
 * Shows an ItemOtherInfo as a labelled toggle. A disabled entry stays visible but cannot be
 * toggled and shows its lock image. Null data gives a blank, background-less slot, and Awake hides
 * the Background/icon child for every instance.
 */
using UnityEngine;
using UnityEngine.UI;

internal class ItemOtherRender : ItemRender
{
	public class ItemOtherInfo
	{
		public string label;

		public string data;

		public bool enable;
	}

	private Text m_txtName;

	private Image m_imgBg;

	private Toggle m_toggle;

	private Image m_lock;

	public override void Awake()
	{
		Transform transform = base.transform;
		m_txtName = transform.Find("Background/Checkmark/Text").GetComponent<Text>();
		m_imgBg = transform.Find("Background").GetComponent<Image>();
		m_lock = transform.Find("lock").GetComponent<Image>();
		m_toggle = transform.GetComponent<Toggle>();
		ExtendFuncHelper.TrySetActive(transform.Find("Background/icon").gameObject, false);
	}

	protected override void OnSetData(object data)
	{
		ItemOtherInfo itemOtherInfo = data as ItemOtherInfo;
		m_toggle.interactable = itemOtherInfo != null && itemOtherInfo.enable;
		m_imgBg.enabled = itemOtherInfo != null;
		m_txtName.text = ((itemOtherInfo == null) ? "" : itemOtherInfo.label);
		// The lock appears only for an entry that exists and is disabled, never for an empty slot.
		m_lock.enabled = itemOtherInfo != null && !itemOtherInfo.enable;
	}
}
