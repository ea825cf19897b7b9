/*
 * A tab label that shows the Name from a CDMallItem's info; any other data, including null, clears
 * the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemHeroWeaponTabbarRender : ItemRender
{
    private Text m_text;
    public override void Awake()
    {
        m_text = transform.Find("Background/Text").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        // The data is stored even when it is not a CDMallItem.
        m_renderData = data;
        CDMallItem info = data as CDMallItem;
        if (info == null)
        {
            m_text.text = "";
            return;
        }

        m_text.text = info.info.Name;
    }
}
