/*
 * Defines a list row that shows the label of an ItemDropInfo, and the data class it renders; type,
 * subtype and sublabel are not displayed here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDropListRender : ItemRender
{
	ItemDropInfo m_data;
	Text m_text;
    
	public override void Awake()
	{
		m_text = transform.Find("Text").GetComponent<Text>();
	}

	protected override void OnSetData(object data)
	{
		m_data = data as ItemDropInfo;
		// Data that is not an ItemDropInfo leaves the previous label showing.
		if (m_data == null)
			return;

		m_text.text = m_data.label;
	}
}

public class ItemDropInfo
{
	public string type;
	public string subtype;
	public string label;
	public string sublabel;
}
