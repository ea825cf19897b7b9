using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hide-and-seek's offer at the start of a round: the disguises (item type 1, role ids) or the
/// buffs (item type 2, buff ids) the server lets the player pick from.
/// Params: the offered ids, then the item type.
/// </summary>
class PanelGetHideItem : BasePanel
{
    const int TYPE_DISGUISE = 1;

    GameObject m_goTemplate;
    List<GameObject> m_items = new List<GameObject>();

    public PanelGetHideItem()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelGetHideItem");
        AddPreLoadRes("UI/Battle/PanelGetHideItem", EResType.UI);
    }

    public override void Init()
    {
        m_goTemplate = m_tran.Find("list/item").gameObject;
        m_goTemplate.TrySetActive(false);
    }

    public override void OnShow()
    {
        if (m_params == null || m_params.Length < 2)
            return;
        object[] ids = m_params[0] as object[] ?? new object[0];
        int itemType = (int)m_params[1];
        while (m_items.Count < ids.Length)
            m_items.Add(UIHelper.Instantiate(m_goTemplate));
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].TrySetActive(i < ids.Length);
            if (i < ids.Length)
                ShowItem(m_items[i].transform, (int)ids[i], itemType);
        }
    }

    static void ShowItem(Transform item, int id, int itemType)
    {
        Text name = item.Find("name").GetComponent<Text>();
        Image icon = item.Find("icon").GetComponent<Image>();
        if (itemType == TYPE_DISGUISE)
        {
            ConfigItemLine role = ItemDataManager.GetItem(id);
            name.text = role != null ? role.DispName : id.ToString();
            icon.SetSprite(ResourceManager.LoadIcon(id));
        }
        else
        {
            TDBuffInfo buff = ConfigManager.GetConfig<ConfigBuff>().GetLine(id);
            name.text = buff != null ? buff.Name : id.ToString();
            icon.SetSprite(buff != null ? ResourceManager.LoadSprite("Battle", buff.BuffIcon) : null);
        }
    }
}
