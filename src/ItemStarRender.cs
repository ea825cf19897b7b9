/*
 * Shows an icon-atlas sprite named by the string passed as data, sized to the sprite's native
 * size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ItemStarRender : ItemRender
{
	private Image m_image;

	public override void Awake()
	{
		m_image = transform.GetComponent<Image>();
	}

	protected override void OnSetData(object data)
	{
		ExtendFuncHelper.SetSprite(m_image, ResourceManager.LoadSprite(AtlasName.Icon, (string)data));
		m_image.SetNativeSize();
	}
}
