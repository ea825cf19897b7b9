/*
 * Builds one row per offered id from a hidden template. Disguise ids are filled from the item
 * data, and buff ids from ConfigBuff. Rows are pooled in m_items: OnShow clones only the rows that
 * are missing, hides any extras and fills the active ones. A click is mapped back to its id
 * through the row's index. Only a disguise offer acts on a click; buff rows only display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Hide-and-seek's offer at the start of a round: the disguises (item type 1, role ids) or the
/// buffs (item type 2, buff ids) the server lets the player pick from.
/// Params: the offered ids, then the item type. Picking a disguise sends it and closes the panel.
/// </summary>
class PanelGetHideItem : BasePanel
{
    const int TYPE_DISGUISE = 1;

    GameObject m_goTemplate;
    List<GameObject> m_items = new List<GameObject>();
    object[] m_ids = new object[0];
    int m_itemType;

    public PanelGetHideItem()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelGetHideItem");
        AddPreLoadRes("UI/Battle/PanelGetHideItem", EResType.UI);
    }

    public override void Init()
    {
        m_goTemplate = m_tran.Find("list/item").gameObject;
        // The template stays hidden, so only its clones are ever visible.
        m_goTemplate.TrySetActive(false);
    }

    public override void OnShow()
    {
        if (m_params == null || m_params.Length < 2)
            return;
        // A first parameter that is not an object[] is treated as an empty offer.
        object[] ids = m_params[0] as object[] ?? new object[0];
        // The item type must be a boxed int, or the unboxing throws InvalidCastException.
        int itemType = (int)m_params[1];
        m_ids = ids;
        m_itemType = itemType;
        // For example, with 3 pooled rows and 5 ids, 2 clones are made. A later offer of 2 ids
        // hides rows 2 to 4 and keeps them for reuse.
        while (m_items.Count < ids.Length)
        {
            GameObject go = UIHelper.Instantiate(m_goTemplate);
            // The click handler is attached once per clone, so a reused row does not collect extra
            // handlers.
            UGUIClickHandler.Get(go).onPointerClick += OnClickItem;
            m_items.Add(go);
        }
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].TrySetActive(i < ids.Length);
            if (i < ids.Length)
                ShowItem(m_items[i].transform, (int)ids[i], itemType);
        }
    }

    void OnClickItem(GameObject target, PointerEventData eventData)
    {
        // The row's position in m_items is also its index into m_ids, because the rows are filled
        // in id order.
        int index = m_items.IndexOf(target);
        if (index < 0 || m_itemType != TYPE_DISGUISE)
            return;
        NetLayer.Send(new tos_fight_hide_fight_disguise() { disguise = (int)m_ids[index] });
        HidePanel();
    }

    static void ShowItem(Transform item, int id, int itemType)
    {
        Text name = item.Find("name").GetComponent<Text>();
        Image icon = item.Find("icon").GetComponent<Image>();
        if (itemType == TYPE_DISGUISE)
        {
            ConfigItemLine role = ItemDataManager.GetItem(id);
            name.text = role != null ? role.DispName : id.ToString();
            // A disguise's icon is loaded by its item id. A buff's icon comes from the Battle
            // atlas, and an unknown buff gets a null sprite.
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
