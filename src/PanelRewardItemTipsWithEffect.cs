using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The items just gained, with an opening effect. Gift bags that open themselves wait in a queue
/// and are used one at a time, each after the previous reward (or equipment box) is closed.
/// </summary>
public class PanelRewardItemTipsWithEffect : BasePanel
{
    const float AUTO_CLOSE_TIME = 3f;

    /// <summary>The panel is open.</summary>
    public static bool isShowing = false;
    /// <summary>The next show goes without its opening effect (set before a use whose box shows its own).</summary>
    public static bool isSkip = false;

    static Queue<int> m_giftBagQueue = new Queue<int>();

    GameObject m_goTemplate;
    List<GameObject> m_items = new List<GameObject>();
    float m_closeTime = -1f;

    public PanelRewardItemTipsWithEffect()
    {
        SetPanelPrefabPath("UI/Common/PanelRewardItemTipsWithEffect");
        AddPreLoadRes("UI/Common/PanelRewardItemTipsWithEffect", EResType.UI);
    }

    public override void Init()
    {
        m_goTemplate = m_tran.Find("list/item").gameObject;
        m_goTemplate.TrySetActive(false);
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
    }

    /// <summary>
    /// Params: the items, then whether the panel closes itself after a few seconds.
    /// </summary>
    public override void OnShow()
    {
        isShowing = true;
        ItemInfo[] items = HasParams() ? m_params[0] as ItemInfo[] : null;
        bool autoClose = m_params != null && m_params.Length > 1 && (bool)m_params[1];
        if (items == null)
            items = new ItemInfo[0];
        while (m_items.Count < items.Length)
            m_items.Add(UIHelper.Instantiate(m_goTemplate));
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].TrySetActive(i < items.Length);
            if (i < items.Length)
                ShowItem(m_items[i].transform, items[i]);
        }
        if (!isSkip)
            UIEffect.ShowEffect(m_tran, "UI_huodewupin", 2f);
        isSkip = false;
        m_closeTime = autoClose ? Time.realtimeSinceStartup + AUTO_CLOSE_TIME : -1f;
    }

    public override void OnHide()
    {
        isShowing = false;
        m_closeTime = -1f;
        AutoUseGiftBag(0);
    }

    public override void Update()
    {
        if (m_closeTime >= 0f && Time.realtimeSinceStartup >= m_closeTime)
            HidePanel();
    }

    static void ShowItem(Transform item, ItemInfo info)
    {
        ConfigItemLine line = ItemDataManager.GetItem(info.ID);
        item.Find("icon").GetComponent<Image>().SetSprite(ResourceManager.LoadIcon(info.ID));
        item.Find("name").GetComponent<Text>().text = line != null ? line.DispName : info.ID.ToString();
        item.Find("count").GetComponent<Text>().text = info.cnt > 1 ? "x" + info.cnt : "";
    }

    public static void DoShow(ItemInfo[] items, bool autoClose = false)
    {
        if (items == null || items.Length == 0)
            return;
        UIManager.PopPanel<PanelRewardItemTipsWithEffect>(new object[] { items, autoClose }, true, null, LayerType.POP, 0.75f);
    }

    /// <summary>
    /// Queues a gift bag (itemId > 0) and uses the next queued one unless a reward or an
    /// equipment box is still on screen; 0 only moves the queue on.
    /// </summary>
    public static void AutoUseGiftBag(int itemId)
    {
        if (itemId > 0)
            m_giftBagQueue.Enqueue(itemId);
        if (isShowing || UIManager.IsOpen<PanelEquipBox>())
            return;
        while (m_giftBagQueue.Count > 0)
        {
            p_item item = ItemDataManager.GetDepotItem(m_giftBagQueue.Dequeue());
            if (item == null)
                continue;
            NetLayer.Send(new tos_player_use_item() { item_uid = item.uid });
            return;
        }
    }
}
