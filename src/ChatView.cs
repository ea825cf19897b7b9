/*
 * Shows a scrolling chat list whose newest message is at index 0, sits at the top of the content
 * and has the others stacked downward at negative y. ReShowAllItems builds the first batch of rows
 * and keeps later records as placeholders. ShowNextGroupItems builds the next batch when the view
 * is pulled past the bottom. AddItem inserts a new row at the top and pushes the rest down.
 * m_contentHeight holds the summed row heights shared by these methods. Update turns rows on or
 * off by distance from the viewport, and LateUpdate eases the list back to the top after a new
 * message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatInfo
{
    public bool instanced;
    public ChatRecord renderData;
    public RectTransform rect;
    public float itemHeight;
}

public class ChatView : MonoBehaviour
{
    /// <summary>
    /// Scroll offset in pixels below which the reader counts as viewing the newest messages: new
    /// messages then scroll into view and the unread state is cleared.
    /// </summary>
    private const float LOCK_HEIGHT = 40;
    /// <summary>
    /// Number of rows built at once by ReShowAllItems and by each ShowNextGroupItems call.
    /// </summary>
    private const float INSTANCE_COUNT_PER_TIME = 10;
    /// <summary>
    /// Instanced entries always form a prefix of this list, because rows are built from the front
    /// and AddItem inserts built rows at index 0.
    /// </summary>
    private readonly List<ChatInfo> m_list = new List<ChatInfo>();
    private ScrollRect m_scrollView;
    private RectTransform m_rectScrollView, m_rectContent;
    private float m_lastPosY;
    private float m_contentHeight;
    private float m_currentVelocity;
    private bool m_beginTweenToTop;

    private void Awake()
    {
        m_rectContent = ExtendFuncHelper.GetRectTransform(gameObject);
        m_rectScrollView = ExtendFuncHelper.GetRectTransform(m_rectContent.parent.gameObject);
        m_scrollView = m_rectScrollView.GetComponent<ScrollRect>();
    }

    private void Update()
    {
        // Row visibility is only recomputed when the content has moved since the last frame.
        if (m_rectContent.anchoredPosition.y == m_lastPosY)
        {
            return;
        }
        // A small upward move between frames (between 0 and 20 pixels) cancels a pending tween to
        // the top.
        if ((m_rectContent.anchoredPosition.y - m_lastPosY) > 0 && (m_rectContent.anchoredPosition.y - m_lastPosY) < 20f)
        {
            m_beginTweenToTop = false;
        }
        m_lastPosY = m_rectContent.anchoredPosition.y;

        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        for (int i = 0; i < m_list.Count; ++i)
        {
            if (!m_list[i].instanced)
            {
                continue;
            }

            var rect = m_list[i].rect;
            if (rect == null)
            {
                continue;
            }

            bool shouldOn = ShouldItemShow(rect);
            if (shouldOn != rect.gameObject.activeSelf)
            {
                rect.gameObject.TrySetActive(shouldOn);
            }
        }

        if (m_rectContent.anchoredPosition.y <= LOCK_HEIGHT)
        {
            GameDispatcher.Dispatch("ui_chat_all_msg_readed");
        }

        // 滚动到底部时加载下一批聊天记录
        if (m_scrollView.verticalNormalizedPosition < 0)
        {
            ShowNextGroupItems();
        }
    }

    /// <summary> 发消息自动到最新聊天记录 <summary>
    private void LateUpdate()
    {
        // The tween stops once the content is at 0, when no tween was requested, or when the
        // content fits inside the viewport and cannot scroll.
        if (Mathf.Abs(m_rectContent.anchoredPosition.y) < 0.001f || !m_beginTweenToTop || m_rectContent.rect.height <= m_rectScrollView.rect.height)
        {
            m_beginTweenToTop = false;
            return;
        }

        var posDest = m_rectContent.anchoredPosition;
        // The scroll view's elasticity is used as the smoothing time, and unscaled time keeps the
        // tween running while the game is paused.
        posDest.y = Mathf.SmoothDamp(posDest.y, 0, ref m_currentVelocity, m_scrollView.elasticity, float.PositiveInfinity, Time.unscaledDeltaTime);
        m_rectContent.anchoredPosition = posDest;
    }

    public void AddItem(ChatRecord item)
    {
        ChatItem itemView = CreateChatItem(item, 0, true);

        //修改内容高度
        m_contentHeight += itemView.m_itemHeight;
        m_rectContent.sizeDelta = new Vector2(m_rectContent.sizeDelta.x, m_contentHeight);

        //修改滚动框位置，保持滚动历史记录
        var chatContentPosY = m_rectContent.anchoredPosition;
        // While reading history, the content is shifted by the new row's height so visible
        // messages stay put: y 100 plus a 60-high row becomes 160.
        if (m_rectContent.anchoredPosition.y > LOCK_HEIGHT)
        {
            m_rectContent.anchoredPosition = new Vector2(chatContentPosY.x, chatContentPosY.y + itemView.m_itemHeight);

            GameDispatcher.Dispatch("ui_chat_new_unread_msg");
        }
        else
        {
            // Near the top, the content jumps to the new row's height and LateUpdate eases it to
            // 0, revealing the new message.
            m_rectContent.anchoredPosition = new Vector2(chatContentPosY.x, itemView.m_itemHeight);
            m_beginTweenToTop = true;
        }

        //更新列表中各项的posY
        float posY = itemView.m_itemHeight;
        for (int i = 0; i < m_list.Count; i++)
        {
            if (m_list[i].rect != null)
            {
                m_list[i].rect.anchoredPosition = new Vector2(m_list[i].rect.anchoredPosition.x, -posY);
            }
            posY += m_list[i].itemHeight;
        }
        m_list.Insert(0, new ChatInfo { renderData = item, instanced = true, rect = itemView.m_rect, itemHeight = itemView.m_itemHeight });
    }

    public void ReShowAllItems(ChatRecord[] items)
    {
        Clear();

        for (int i = 0; i < items.Length; ++i)
        {
            // Records past the first batch are kept unbuilt, with no rect and zero height, until
            // ShowNextGroupItems reaches them.
            if (i >= INSTANCE_COUNT_PER_TIME)
            {
                m_list.Add(new ChatInfo { renderData = items[i], instanced = false });
                continue;
            }

            ChatItem itemView = CreateChatItem(items[i], 0, true);

            itemView.m_rect.anchoredPosition = new Vector2(itemView.m_rect.anchoredPosition.x, -m_contentHeight);
            m_contentHeight += itemView.m_itemHeight;
            m_list.Add(new ChatInfo { renderData = items[i], instanced = true, rect = itemView.m_rect, itemHeight = itemView.m_itemHeight });
        }

        //修改内容高度
        m_rectContent.sizeDelta = new Vector2(m_rectContent.sizeDelta.x, m_contentHeight);
    }

    private void ShowNextGroupItems()
    {
        // Returns when the list is empty or its last entry is built, which by the prefix rule
        // means every entry is built.
        if (m_list.Count == 0 || m_list[m_list.Count - 1].instanced)
        {
            return;
        }

        int start = -1;
        for (int i = 0; i < m_list.Count; ++i)
        {
            if (m_list[i].instanced)
            {
                continue;
            }

            if (start == -1)
            {
                start = i;
            }

            // Builds at most one batch, counted from the first unbuilt entry.
            if (i >= start + INSTANCE_COUNT_PER_TIME)
            {
                break;
            }

            // Rows start inactive; Update turns them on once they are inside the viewport.
            ChatItem itemView = CreateChatItem(m_list[i].renderData, 0, false);

            itemView.m_rect.anchoredPosition = new Vector2(itemView.m_rect.anchoredPosition.x, -m_contentHeight);
            m_contentHeight += itemView.m_itemHeight;

            m_list[i].instanced = true;
            m_list[i].rect = itemView.m_rect;
            m_list[i].itemHeight = itemView.m_itemHeight;
        }

        if (start != -1)
        {
            m_rectContent.sizeDelta = new Vector2(m_rectContent.sizeDelta.x, m_contentHeight);
        }
    }

    //判断item是否可显示
    private bool ShouldItemShow(RectTransform itemRect)
    {
        if (itemRect == null)
        {
            return false;
        }

        // Vertical distance from the scroll view's pivot. A 400-high view and a 60-high row show
        // the row while the distance is under 260.
        float dist = Mathf.Abs(m_rectScrollView.InverseTransformPoint(itemRect.position).y);
        return dist < 0.5f * m_rectScrollView.rect.height + itemRect.rect.height;
    }

    //ChatItem预制体控制脚本
    private ChatItem CreateChatItem(ChatRecord item, int chatItemType, bool goActive)
    {
        GameObject itemObj = UIHelper.Instantiate(ResourceManager.LoadUIRef("UI/Chat/ItemChat"));
        RectTransform itemRect = itemObj.GetComponent<RectTransform>();
        // Passing false keeps the prefab's local layout instead of its world position.
        itemRect.SetParent(m_rectContent, false);
        itemObj.TrySetActive(goActive);

        ChatItem chatItem = itemObj.AddComponent<ChatItem>();
        chatItem.CreateView(item);
        return chatItem;
    }

    // 重置到最上方
    public void ResetToTop()
    {
        // Normalized 1 is the top of the content, where the newest message sits.
        m_scrollView.verticalNormalizedPosition = 1;
    }

    public void Clear()
    {
        for (int i = 0; i < m_list.Count; ++i)
        {
            if (m_list[i].rect != null)
            {
                // Placeholders have no rect, so only built rows are destroyed.
                Destroy(m_list[i].rect.gameObject);
            }
        }
        m_list.Clear();
        m_contentHeight = 0;

        // Stops any running tween so the cleared list does not keep scrolling.
        m_currentVelocity = 0;
        m_beginTweenToTop = false;

        m_rectContent.sizeDelta = new Vector2(m_rectContent.sizeDelta.x, m_contentHeight);
    }
}
