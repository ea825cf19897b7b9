/*
 * Builds one clickable item per role id in the static heroIDArray each time the panel is shown.
 * Items made on earlier shows are reused and any extra ones are hidden. Each item is labelled with
 * its config display name, or with the raw id when no config exists. A click sends the item's
 * place in the list, counted from 1, to the server and closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Choice of the hero role to play, from the list the server sends (heroIDArray, role ids).
/// Picking one sends its 1-based place in the list and closes the panel.
/// </summary>
class PanelChooseHero : BasePanel
{
    public static int[] heroIDArray = new int[0];

    GameObject m_goTemplate;
    List<GameObject> m_items = new List<GameObject>();

    public PanelChooseHero()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelChooseHero");
        AddPreLoadRes("UI/Battle/PanelChooseHero", EResType.UI);
    }

    public override void Init()
    {
        m_goTemplate = m_tran.Find("list/item").gameObject;
        m_goTemplate.TrySetActive(false);
    }

    public override void OnShow()
    {
        int[] heroes = heroIDArray ?? new int[0];
        // Items are only ever added, never destroyed, so the pool grows to the largest hero count
        // seen.
        while (m_items.Count < heroes.Length)
        {
            GameObject go = UIHelper.Instantiate(m_goTemplate);
            UGUIClickHandler.Get(go).onPointerClick += OnClickHero;
            m_items.Add(go);
        }
        for (int i = 0; i < m_items.Count; i++)
        {
            GameObject go = m_items[i];
            // Extra items from a longer earlier list are hidden and skipped.
            go.TrySetActive(i < heroes.Length);
            if (i >= heroes.Length)
                continue;
            ConfigItemLine role = ItemDataManager.GetItem(heroes[i]);
            go.transform.Find("name").GetComponent<Text>().text = role != null ? role.DispName : heroes[i].ToString();
            go.transform.Find("icon").GetComponent<Image>().SetSprite(ResourceManager.LoadIcon(heroes[i]));
        }
    }

    void OnClickHero(GameObject target, PointerEventData eventData)
    {
        // An item's place in m_items matches its id's place in heroIDArray, because both are
        // filled in order. For example, the third item sends index 3.
        int index = m_items.IndexOf(target);
        if (index < 0)
            return;
        NetLayer.Send(new tos_fight_select_role() { index = index + 1 });
        HidePanel();
    }
}
