/*
 * Shows timed buff effects during battle as pooled UI objects. PassiveSkillItemRender reuses the
 * skill button's mask but fills it in reverse over the buff's time. PassiveSkillManager shows one
 * such icon per active buff in a horizontal row, and PassiveSkillTextManager shows each buff's
 * text sprite in a vertical stack. Both keep active entries in a linked list with the newest
 * first, reposition the whole list after each change, and start a timeout that removes the entry
 * when the buff time ends. Removed entries are hidden and pooled by buff ID for reuse until
 * Release destroys everything.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

class PassiveSkillItemRender : SkillItemRender
{
    public override void Awake()
    {
        // Must be set before base.Awake, which loads this name as the default mask sprite.
        _cd_mask_img = "buff_bg_mask";
        base.Awake();
    }

    /// <summary>
    /// Hides the base overload for TDBuffInfo data; the clear type stays 0 and OnSetData registers
    /// no listeners, so only time ends the buff cooldown.
    /// </summary>
    protected void SetKillInfo(int id, TDBuffInfo info)
    {
        _id = id;
        _cd = info.Time + 0.5f;
        ExtendFuncHelper.SetSprite(_avatar_img, ResourceManager.LoadSprite("Battle", info.BuffIcon));
        _avatar_img.SetNativeSize();
        if (!string.IsNullOrEmpty(info.BuffMask))
        {
            ExtendFuncHelper.SetSprite(_cd_mask, ResourceManager.LoadSprite("Battle", info.BuffMask));
            _cd_mask.SetNativeSize();
        }
        _cd_mask.rectTransform.anchoredPosition = info.BuffMaskOffset;
    }

    protected override void OnSetData(object data)
    {
        if (m_renderData == null) return;
        TDBuffInfo info = m_renderData as TDBuffInfo;
        if (info == null)
        {
            Logger.Error("Data is null");
            return;
        }
        _reverse = true;
        _isSetData = true;
        if (this._last_time == -1)
        {
            // On the first data assignment the cooldown starts at once; PassiveSkillManager
            // restarts it with the real buff time when it shows the icon.
            this.frozen = true;
        }
        SetKillInfo(info.ID, info);
    }
}

class PassiveSkillData
{
    /// <summary>
    /// Pairs a shown icon with the timeout id that will remove it; the id is -1 once it has been
    /// cancelled by id-based removal.
    /// </summary>
    public PassiveSkillItemRender data;
    public int timerId;
}

class PassiveSkillManager
{
    /// <summary>
    /// Set by the constructor, so it points at the most recently constructed manager, also after
    /// Release.
    /// </summary>
    public static PassiveSkillManager singleton;

    private const float ITEM_GAP_SIZE = 50;

    /// <summary>
    /// Inactive icons per buff ID, taken from the end by GetItem and refilled by DeactiveItem.
    /// </summary>
    private Dictionary<int, List<PassiveSkillItemRender>> m_dicItemCache = new Dictionary<int, List<PassiveSkillItemRender>>();

    /// <summary>
    /// Every icon ever created, active or pooled, so Release can destroy them all.
    /// </summary>
    private List<PassiveSkillItemRender> m_listAllItem = new List<PassiveSkillItemRender>();

    /// <summary>
    /// Active entries, newest first; their order decides each icon's position.
    /// </summary>
    private LinkedList<PassiveSkillData> m_kPassiveSkill = new LinkedList<PassiveSkillData>();

    public PassiveSkillManager()
    {
        singleton = this;
    }

    public void AddPassiveSkill(TDBuffInfo buff, float buffTime)
    {
        PassiveSkillItemRender item = GetItem(buff);
        // The given time replaces the cooldown the item set from its data, and frozen restarts the
        // mask from now, so a pooled icon starts over.
        item.cd = buffTime;
        item.frozen = true;
        ExtendFuncHelper.TrySetActive(item.gameObject, true);
        PassiveSkillData node = new PassiveSkillData();
        node.data = item;
        // The node handle is captured by the timeout below, so expiry removes exactly this entry
        // even when the same buff is shown more than once.
        var nodeHandle = m_kPassiveSkill.AddFirst(node);
        ResetList();
        node.timerId = TimerManager.SetTimeOut(buffTime, () =>
        {
            RemovePassiveSkill(nodeHandle);
        });
    }

    public void RemovePassiveSkill(int id)
    {
        LinkedListNode<PassiveSkillData> handler;
        foreach(var item in m_kPassiveSkill)
        {
            if(item.data.skillId == id)
            {
                // Find searches the list again for the node holding this entry; matching starts
                // from the newest entry, so only the latest instance of the buff is removed.
                handler = m_kPassiveSkill.Find(item);
                if(handler.Value.timerId != -1)
                {
                    TimerManager.RemoveTimeOut(handler.Value.timerId);
                    handler.Value.timerId = -1;
                }
                RemovePassiveSkill(handler);
                // Leaving the loop is required because the list was just changed, and continuing
                // the foreach would throw.
                break;
            }
        }
    }

    public void RemoveAllPassiveSkill()
    {
        // Each entry goes back to the pool and its timeout is cancelled before the list is
        // cleared, so no pending timer removes a node later.
        foreach (var item in m_kPassiveSkill)
        {

            DeactiveItem(item.data);
            TimerManager.RemoveTimeOut(item.timerId);
        }
        m_kPassiveSkill.Clear();// 清理整个链表
    }

    private void RemovePassiveSkill(LinkedListNode<PassiveSkillData> node)
    {
        DeactiveItem(node.Value.data);
        m_kPassiveSkill.Remove(node);
        ResetList();
    }

    private void ResetList()
    {
        int nIndex = 0;
        foreach(var item in m_kPassiveSkill)
        {
            // With ITEM_GAP_SIZE 50, the newest icon sits at x 0, the next at 50, and the third at
            // 100.
            item.data.transform.localPosition = new Vector3(nIndex ++ * ITEM_GAP_SIZE,0,0);
        }
    }

    private PassiveSkillItemRender GetItem(TDBuffInfo buff)
    {
        List<PassiveSkillItemRender> vec = null;
        m_dicItemCache.TryGetValue(buff.ID, out vec);
        if (null == vec)
        {
            vec = new List<PassiveSkillItemRender>();
            m_dicItemCache.Add(buff.ID, vec);
        }
        PassiveSkillItemRender item;
        // Takes the last pooled icon; an empty pool gives -1 and a new icon is built.
        int nIndex = vec.Count - 1;
        if (nIndex != -1)
        {
            item = vec[nIndex];
            vec.RemoveAt(nIndex);
        }
        else
        {
            // New icons are created inactive under the battle panel's passiveSkill object and get
            // their buff data only here; pooled icons keep it.
            item = new GameObject("PassiveSkill_" + buff.ID).AddComponent<PassiveSkillItemRender>();
            item.transform.SetParent(UIManager.GetPanel<PanelBattle>().passiveSkill.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            ExtendFuncHelper.TrySetActive(item.gameObject, false);
            // 设置数据
            item.SetData(buff);
            m_listAllItem.Add(item);
        }
        return item;
    }

    public void DeactiveItem(PassiveSkillItemRender item)
    {
        if (item == null) return;
        ExtendFuncHelper.TrySetActive(item.gameObject, false);
        List<PassiveSkillItemRender> vec = null;
        // The pool key is the item's skillId, which must equal the buff ID that GetItem looks up
        // for the icon to be reused.
        m_dicItemCache.TryGetValue(item.skillId, out vec);
        if (null == vec)
        {
            vec = new List<PassiveSkillItemRender>();
            m_dicItemCache.Add(item.skillId, vec);
        }
        vec.Add(item);
    }

    public void Release()
    {
        for (int i = 0; i < m_listAllItem.Count; i++)
        {
            var item = m_listAllItem[i];
            // Destroys the whole icon GameObject, not only the render component.
            if (item != null) GameObject.Destroy(item.gameObject);
        }
        // Pending timeouts are cancelled so none of them fires into the cleared list.
        foreach(var item in m_kPassiveSkill)
        {
            TimerManager.RemoveTimeOut(item.timerId);
        }
        m_dicItemCache.Clear();
        m_listAllItem.Clear();
        m_kPassiveSkill.Clear();
    }
}

class PassiveSkillTextData
{
    public GameObject gameObject;
    public int timerId;
}

class PassiveSkillTextManager
{
    public static PassiveSkillTextManager singleton;

    private const float ITEM_GAP_SIZE = 30;

    /// <summary>
    /// Pool keyed by GameObject name, which GetItem sets to the buff ID as a string, such as "12";
    /// renaming an item would break reuse.
    /// </summary>
    private Dictionary<string, List<GameObject>> m_dicItemCache = new Dictionary<string, List<GameObject>>();

    private List<GameObject> m_listAllItem = new List<GameObject>();

    private LinkedList<PassiveSkillTextData> m_kPassiveSkill = new LinkedList<PassiveSkillTextData>();

    public PassiveSkillTextManager()
    {
        singleton = this;
    }

    public void AddPassiveSkill(TDBuffInfo buff, float buffTime)
    {
        GameObject text = GetItem(buff);
        ExtendFuncHelper.TrySetActive(text, true);
        PassiveSkillTextData node = new PassiveSkillTextData();
        node.gameObject = text;
        var nodeHandle = m_kPassiveSkill.AddFirst(node);
        ResetList();
        node.timerId = TimerManager.SetTimeOut(buffTime, () =>
        {
            RemovePassiveSkill(nodeHandle);
        });
    }

    /// <summary>
    /// Matches by GameObject name, so callers pass the buff ID as a string.
    /// </summary>
    public void RemovePassiveSkill(string name)
    {
        LinkedListNode<PassiveSkillTextData> handler;
        foreach (var item in m_kPassiveSkill)
        {
            if (item.gameObject.name == name)
            {
                handler = m_kPassiveSkill.Find(item);
                if (handler.Value.timerId != -1)
                {
                    TimerManager.RemoveTimeOut(handler.Value.timerId);
                    handler.Value.timerId = -1;
                }
                RemovePassiveSkill(handler);
                break;
            }
        }
    }

    public void RemoveAllPassiveSkill()
    {
        foreach (var item in m_kPassiveSkill)
        {

            DeactiveItem(item.gameObject);
            TimerManager.RemoveTimeOut(item.timerId);
        }
        m_kPassiveSkill.Clear();// 清理整个链表
    }

    private void RemovePassiveSkill(LinkedListNode<PassiveSkillTextData> node)
    {
        DeactiveItem(node.Value.gameObject);
        m_kPassiveSkill.Remove(node);
        ResetList();
    }

    private void ResetList()
    {
        int nIndex = 0;
        foreach (var item in m_kPassiveSkill)
        {
            // Text sprites stack vertically 30 units apart: the newest at y 0, then 30, then 60.
            item.gameObject.transform.localPosition = new Vector3(0, nIndex++ * ITEM_GAP_SIZE, 0);
        }
    }

    private GameObject GetItem(TDBuffInfo buff)
    {
        List<GameObject> vec = null;
        m_dicItemCache.TryGetValue(buff.ID.ToString(), out vec);
        if (null == vec)
        {
            vec = new List<GameObject>();
            m_dicItemCache.Add(buff.ID.ToString(), vec);
        }
        GameObject item;
        int nIndex = vec.Count - 1;
        if (nIndex != -1)
        {
            item = vec[nIndex];
            vec.RemoveAt(nIndex);
        }
        else
        {
            item = new GameObject(buff.ID.ToString());
            item.transform.SetParent(UIManager.GetPanel<PanelBattle>().passiveSkillText.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            // The Image and its sprite are set only on creation; pooled objects keep the text of
            // their buff ID.
            Sprite text = ResourceManager.LoadSprite("Battle", buff.BuffText);
            Image img = item.AddComponent<Image>();
            ExtendFuncHelper.SetSprite(img, text);
            img.SetNativeSize();
            ExtendFuncHelper.TrySetActive(item.gameObject, false);
            m_listAllItem.Add(item);
        }
        return item;
    }

    public void DeactiveItem(GameObject item)
    {
        if (item == null) return;
        ExtendFuncHelper.TrySetActive(item.gameObject, false);
        List<GameObject> vec = null;
        m_dicItemCache.TryGetValue(item.name, out vec);
        if (null == vec)
        {
            vec = new List<GameObject>();
            m_dicItemCache.Add(item.name, vec);
        }
        vec.Add(item);
    }

    public void Release()
    {
        for (int i = 0; i < m_listAllItem.Count; i++)
        {
            var item = m_listAllItem[i];
            GameObject.Destroy(item);
        }
        foreach (var item in m_kPassiveSkill)
        {
            TimerManager.RemoveTimeOut(item.timerId);
        }
        m_dicItemCache.Clear();
        m_listAllItem.Clear();
        m_kPassiveSkill.Clear();
    }
}
