/*
 * Shows a vertical queue of at most m_maxQueueSize objects inside a frame, each removed after
 * m_staySeconds. QueueSpaceBuild divides the frame height into equal slots and stores an anchor,
 * pivot and offset for each slot according to m_iLayout. PushObj appends an object and evicts the
 * oldest ones when the queue is full. Update counts down lifetimes, and PopObjs removes items from
 * the front, recycles them into per-type pools and lays out the rest again. Start creates the
 * lists, so pushing or resizing must wait until after it has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIQueueObj : MonoBehaviour
{
    public int m_maxQueueSize = 5;
    public int m_staySeconds = 3;
    public int m_iLayout;

    private List<QueueItem>         m_queueObjList;
    private GameObject              m_goTopFrame;
    private Dictionary<string, Queue<GameObject>> _object_pool; 
    private List<ItemPosInfo>       m_itemsPosInfo;

    /// <summary>
    /// The pool is created in the constructor rather than in Start, so GetGameObjectRender can draw
    /// from it before Start.
    /// </summary>
    public UIQueueObj()
    {
        _object_pool = new Dictionary<string, Queue<GameObject>>();
    }
    public void Start()
    {
        m_itemsPosInfo = new List<ItemPosInfo>();
        m_queueObjList = new List<QueueItem>();
        m_goTopFrame = gameObject;

        QueueSpaceBuild();
    }

    /// <summary>
    /// Pools are keyed by the render type's name. A fresh instance gets a Canvas, while a pooled
    /// one is reused as it is and activated if needed.
    /// </summary>
    public T GetGameObjectRender<T>(GameObject prototype) where T : ItemRender
    {
        Queue<GameObject> value = null;
        _object_pool.TryGetValue(typeof(T).Name, out value);
        if (value == null)
        {
            value = new Queue<GameObject>();
            _object_pool.Add(typeof(T).Name, value);
        }
        

        GameObject go = null;
        if (value.Count == 0)
        {
            go = UIHelper.Instantiate(prototype);
            go.AddComponent<Canvas>();
        }
        else
        {
            go = value.Dequeue();
        }

        if (!go.activeSelf)
            go.TrySetActive(true);

        // An existing T on a pooled object is returned rather than duplicated.
        return go.AddMissingComponent<T>();
    }
    private void QueueSpaceBuild()
    {
        RectTransform framert = m_goTopFrame.GetComponent<RectTransform>();
        if (framert == null)
            framert = m_goTopFrame.AddComponent<RectTransform>();

        float height = framert.sizeDelta.y;
        // For example, a frame 300 high with 5 slots gives slots 60 apart, at y = 0, -60, -120 and
        // so on.
        float unitheight = height / m_maxQueueSize;

        // When the queue shrinks, the tail slots are dropped. The slots that remain are
        // overwritten below.
        if (m_itemsPosInfo.Count > m_maxQueueSize)
        {
            int nDel = m_itemsPosInfo.Count - m_maxQueueSize;
            m_itemsPosInfo.RemoveRange(m_itemsPosInfo.Count-nDel, nDel);
        }

        Vector2 anchor;
        anchor = default(Vector2);
        Vector2 pivot;
        pivot = default(Vector2);
        // Layout 0 anchors to the top left, 1 to the top centre and 2 to the top right. Any other
        // value leaves the anchor and pivot at (0,0).
        if (m_iLayout == 0)
        {
            anchor.x = 0;
            anchor.y = 1;

            pivot.x = 0;
            pivot.y = 1;
        }
        else if (m_iLayout == 1)
        {
            anchor.x = 0.5f;
            anchor.y = 1;

            pivot.x = 0.5f;
            pivot.y = 1;
        }
        else if (m_iLayout == 2)
        {
            anchor.x = 1.0f;
            anchor.y = 1;

            pivot.x = 1;
            pivot.y = 1;
        }
        

        int cnt = m_itemsPosInfo.Count;
        for (int index = 0; index < m_maxQueueSize; ++index)
        {
            ItemPosInfo info = null;
            if (index < cnt)
            {
                info = m_itemsPosInfo[index];
            }
            else
            {
                info = new ItemPosInfo();
            }

            info.anchor = anchor;

            info.pivot = pivot;
            info.anchoredPosition = new Vector2(0, -index*unitheight);//在内容面板中的偏移量
            info.localScale = new Vector3(1, 1, 1);

            if (index >= cnt)
            {
                m_itemsPosInfo.Add(info);
            }
        }
    }
    public int maxqueuesize
    {
        get { return m_maxQueueSize; }
        set 
        {
            int nold = m_maxQueueSize;
            m_maxQueueSize = value;

            // Slots are rebuilt only on a real change. Any excess items are popped oldest first,
            // and the pop itself lays the queue out again.
            if (nold != m_maxQueueSize)
            {
                QueueSpaceBuild();


                if (m_queueObjList.Count > m_maxQueueSize)
                {
                    PopObjs(m_queueObjList.Count - m_maxQueueSize);
                }
                else
                {
                    ShowQueue(false); // recaculate window position
                }
            }
        }
    }
    public GameObject framegameobject
    {
        set 
        {
            // ShowQueue reparents the items under the new frame if they are elsewhere.
            m_goTopFrame = value;

            QueueSpaceBuild();


            if (m_queueObjList.Count > m_maxQueueSize)
            {
                PopObjs(m_queueObjList.Count - m_maxQueueSize);
            }
            else
            {
                ShowQueue(false); // recaculate window position
            }
        }
    }

    public void PushObj(GameObject go)
    {
        // When full, enough items are popped to leave exactly one free slot. For example, a count
        // of 5 with a maximum of 5 pops 1.
        if (m_queueObjList.Count >= m_maxQueueSize)
        {
            int nCount = m_queueObjList.Count - m_maxQueueSize + 1;
            PopObjs(nCount);

            QueueItem item = new QueueItem();
            item.m_go = go;

            item.m_liveTime = m_staySeconds;
            m_queueObjList.Add(item);

            // Only the new item is placed, at the last slot, because PopObjs has already laid out
            // the rest.
            ShowQueue(true);
        }
        else
        {
            QueueItem item = new QueueItem();
            item.m_go = go;

            item.m_liveTime = m_staySeconds;
            m_queueObjList.Add(item);


            ShowQueue(true);
        }
    }
    public void PushTextInfo(string strInfo, Color textColor, int fontSize = 18)
    {
        GameObject go = new GameObject("Info");
        var text = Util.CreateText(go.transform, new Vector2(-80, 0), fontSize, textColor);
        text.horizontalOverflow = HorizontalWrapMode.Overflow;
        text.alignment = TextAnchor.MiddleRight;
        text.text = strInfo;

        PushObj(go);
    }
    private void PopObjs(int num)
    {
        // Items are taken from the front, which holds the oldest. If the list empties first, the
        // remaining iterations do nothing.
        for (; num > 0; --num)
        {
            if (m_queueObjList.Count > 0)
            {
                RecycleGameObject(m_queueObjList[0]);
                m_queueObjList.RemoveAt(0);
            }
        }

        ShowQueue(false); // recaculate window position
    }
    private void RecycleGameObject(QueueItem item)
    {
        if (item == null || item.m_go == null)
            return;

        // The layer is reset to default before the object is pooled or destroyed. ShowQueue sets
        // it back to the UI layer on reuse.
        item.m_go.layer = GameSetting.LAYER_VALUE_DEFAULT;
        ItemRender ir = item.m_go.GetComponent<ItemRender>();
        if (ir != null)
        {
            Queue<GameObject> value = null;
            _object_pool.TryGetValue(ir.GetType().Name, out value);
            // An object is pooled only if its render type already has a queue, which only
            // GetGameObjectRender creates, and that queue holds fewer than 10 objects. Otherwise
            // it is destroyed.
            if (value != null && value.Count < 10)
            {
                value.Enqueue(item.m_go);
            }
            else
            {
                UnityEngine.Object.Destroy(item.m_go);
            }
        }
        else
        {
            UnityEngine.Object.Destroy(item.m_go);
        }

        item.m_go = null;
        item.m_liveTime = 0;
    }



    /// <summary>
    /// 显示窗口
    /// </summary>
    private void ShowQueue(bool bAppend)
    {
        // A full relayout gives each item the slot at its list index, so the oldest item sits at
        // slot 0, at the top of the frame.
        if (!bAppend)
        {
            int idx = 0;
            foreach (QueueItem item in m_queueObjList)
            {
                GameObject go = item.m_go;
                go.layer = GameSetting.LAYER_VALUE_UI;//将父节点上的GameObject的layer同样设置为UI

                if (!go.activeSelf)
                    go.TrySetActive(true);

                if (go.transform.parent != m_goTopFrame.transform)
                    go.transform.SetParent(m_goTopFrame.transform);

                RectTransform rt = go.GetComponent<RectTransform>();
                if (rt == null)
                    rt = go.AddComponent<RectTransform>();

                ItemPosInfo info = m_itemsPosInfo[idx];
                rt.anchorMin = info.anchor;
                rt.anchorMax = info.anchor;
                rt.pivot = info.pivot;
                rt.anchoredPosition = info.anchoredPosition;
                rt.localScale = info.localScale;

                ++idx;
            }
        }
        else
        {
            int index = m_queueObjList.Count - 1;
            GameObject go = m_queueObjList[m_queueObjList.Count - 1].m_go;
            ItemPosInfo info = m_itemsPosInfo[index];

            go.layer = GameSetting.LAYER_VALUE_UI;//将父节点上的GameObject的layer同样设置为UI

            if (!go.activeSelf)
                go.TrySetActive(true);

            if (go.transform.parent != m_goTopFrame.transform)
                go.transform.SetParent(m_goTopFrame.transform);

            RectTransform rt = go.AddMissingComponent<RectTransform>();
            rt.anchorMin = info.anchor;
            rt.anchorMax = info.anchor;

            // Properties are written only when they differ from the slot's values.
            if (rt.pivot != info.pivot)
                rt.pivot = info.pivot;

            if (rt.anchoredPosition != info.anchoredPosition)
                rt.anchoredPosition = info.anchoredPosition;

            if (rt.localScale != info.localScale)
                rt.localScale = info.localScale;
        }
    }

    private void Update()
    {
        // Expired items are counted and the same number are popped from the front. These are the
        // expired ones when items expire in push order, which holds while m_staySeconds is
        // unchanged.
        int removeCount = 0;
        if (m_queueObjList != null)
        {
            foreach (QueueItem item in m_queueObjList)
            {
                item.m_liveTime -= Time.deltaTime;
                if (item.m_liveTime <= 0)
                {
                    ++removeCount;
                }
            }

            if (removeCount > 0)
            {
                PopObjs(removeCount);
            }
        }
    }

    private class QueueItem
    {
        public GameObject   m_go;
        public float        m_liveTime;
    }

    /// <summary>
    /// Precomputed placement for one queue slot.
    /// </summary>
    private class ItemPosInfo
    {
        public Vector2      anchor;
        public Vector2      pivot;
        public Vector2      anchoredPosition;
        public Vector2      sizeDelta;
        public Vector3      localScale;
    }

};
