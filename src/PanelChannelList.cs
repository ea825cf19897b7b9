/*
 * A panel that lists the channels passed in m_params in a DataGrid, with one page dot per 8
 * channels. OnShow keeps only channels whose config line exists and is displayed, sorts them, and
 * regroups them with CheckChannelList. Update first plays a zoom-in, then fills each row's
 * occupancy bar and marks the current page dot. Selecting a row checks platform, capacity and
 * level before opening the PvP or survival room list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class PanelChannelList : BasePanel
{
    private DataGrid m_channellist;
    private GameObject m_roller; 
    private GameObject m_pagecontent;
    private int m_channelnum;
    private ConfigChannel m_cc;
    private int m_pagenum;
    private GameObject m_itempage;
    private List<ItemPageChannel> m_pages;

    /// <summary>
    /// One channel row: name, a background greyed when the platform is disabled, and an occupancy
    /// bar and label chosen by player count.
    /// </summary>
    public class ItemChannel : ItemRender
    {
        public Text m_name; 
        public Image m_bar;
        public float m_per;
        public Image m_state;
        private ConfigChannel m_cc;
        private Text m_statetxt;
        private Image m_bg;
        public override void Awake()
        {
            m_name = transform.Find("name").GetComponent<Text>() as Text;
            m_bar = transform.Find("processbar/bar").GetComponent<Image>() as Image;
            m_state = transform.Find("state").GetComponent<Image>() as Image;
            m_statetxt = transform.Find("state/Text").GetComponent<Text>() as Text;
            m_bg = transform.Find("").GetComponent<Image>() as Image;
        }

        protected override void OnSetData(System.Object data)
        {
            m_cc = ConfigManager.GetConfig<ConfigChannel>(); 
            p_channel_info tmp = data as p_channel_info;
            m_name.text = m_cc.GetLine(tmp.id).Name;

            if (m_cc.GetLine(tmp.id).IsPlatformEnable())
            {
                Util.SetNormalShader(m_bg);
            }
            else
            {
                Util.SetGrayShader(m_bg);
            }

            // The bar restarts from empty each time data is set, and Update then raises it toward
            // m_per.
            m_bar.fillAmount = 0;
            // Target fill is measured against a fixed 1000 rather than player_max, so 500 players
            // gives 0.5.
            m_per = tmp.player_cnt / 1000f;
            
            // Three bands by player count: below 800, 800 to 999, and 1000 or more.
            if (tmp.player_cnt < 800)
            {
                m_bar.SetSprite(ResourceManager.LoadSprite("Room", "normalbar"));
                m_state.SetSprite(ResourceManager.LoadSprite("Room", "normalpoint"));
                m_statetxt.text = "Легко";
                m_statetxt.color = new Color(0, 1, 0);
            }
            else if (tmp.player_cnt >= 800 && tmp.player_cnt < 1000)
            {
                m_bar.SetSprite(ResourceManager.LoadSprite("Room", "yongjipoint"));
                m_state.SetSprite(ResourceManager.LoadSprite("Room", "yongjipoint"));
                m_statetxt.text = "Тесно";
                m_statetxt.color = new Color(1, 0.43529412f, 0.12941177f);
            }
            else
            {
                m_bar.SetSprite(ResourceManager.LoadSprite("Room", "baomanbar"));
                m_state.SetSprite(ResourceManager.LoadSprite("Room", "baomanpoint"));
                m_statetxt.text = "Полно";
                m_statetxt.color = new Color(1, 0, 0);
            }
        }

        public void SetBar(float per)
        {
            m_bar.fillAmount = per;
        }
    }

    /// <summary>
    /// Registers the prefab and the Room atlas for preloading.
    /// </summary>
    public PanelChannelList()
    {
        SetPanelPrefabPath("UI/Room/PanelChannelList");
        AddPreLoadRes("UI/Room/PanelChannelList", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void Init()
    {
        // m_roller is the element that Update scales down for the opening zoom.
        m_pagenum = 0;
        m_roller = m_tran.Find("channellist").gameObject;

        m_channellist = m_tran.Find("channellist/content").gameObject.AddComponent<DataGrid>();
        m_channellist.SetItemRender(m_tran.Find("ItemChannel").gameObject, typeof(ItemChannel));
        m_channellist.autoSelectFirst = false;

        m_cc = ConfigManager.GetConfig<ConfigChannel>();
        m_pagecontent = m_tran.Find("pagetip").gameObject;
        m_itempage = m_tran.Find("pagetip/ItemPage").gameObject;
        m_pages = new List<ItemPageChannel>();
     }

    public override void InitEvent()
    {
        m_channellist.onItemSelected += goToRoomList;
        
        UGUIClickHandler.Get(m_tran.Find("next").gameObject).onPointerClick += Next;
        UGUIClickHandler.Get(m_tran.Find("pre").gameObject).onPointerClick += Pre;
    }

    private void Next(GameObject target, PointerEventData data)
    {
    }

    private void Pre(GameObject target, PointerEventData data)
    {
    }

    /// <summary>
    /// Checks run in order: platform enabled, then not full (count reaching max), then level. Both
    /// level bounds are parsed before the new-server branch, so both paths need numeric config
    /// strings.
    /// </summary>
    private void goToRoomList(object renderData)
    {
        
        p_channel_info pss = renderData as p_channel_info;
        if(!m_cc.GetLine(pss.id).IsPlatformEnable())
        {
            TipsManager.Instance.showTips("Работающая платформа недоступна на канале");
            return;
        }
        
        if (pss.player_cnt >= pss.player_max)
        {
            TipsManager.Instance.showTips("Канал заполнен,  выберите другой");
            return;
        }

        ConfigChannelLine clc = m_cc.GetLine(pss.id);

        string lv = Util.GetCfgStrByLang(clc.LevelMin);
        int lvm = int.Parse(lv);
        lv = Util.GetCfgStrByLang(clc.LevelMax);
        int lvma = int.Parse(lv);

        // On a new server the level range is not checked.
        if (Driver.IsNewServer())
        {
            // Records the chosen channel before switching panels. For a type that is neither pvp
            // nor survival, the panel is only hidden.
            RoomModel.m_channel = pss.id;
            HidePanel();
            if (m_cc.GetLine(pss.id).Type == ChannelTypeEnum.pvp)
            {
                UIManager.ShowPanel<PanelPvpRoomList>();
            }
            else if (m_cc.GetLine(pss.id).Type == ChannelTypeEnum.survival)
            {
                UIManager.ShowPanel<PanelSurvivalRoomList>();
            }
        }
        else if (( lvm <= PlayerSystem.roleData.level && lvma >= PlayerSystem.roleData.level))
        {
            RoomModel.m_channel = pss.id;
            HidePanel();
            if (m_cc.GetLine(pss.id).Type == ChannelTypeEnum.pvp)
            {
                UIManager.ShowPanel<PanelPvpRoomList>();
            }
            else if (m_cc.GetLine(pss.id).Type == ChannelTypeEnum.survival)
            {
                UIManager.ShowPanel<PanelSurvivalRoomList>();
            }
        }
        else
        {
            TipsManager.Instance.showTips("Ваш ур не подходит для данного канала");
        }
    }

    public override void OnBack()
    {
        HidePanel();
        // Going back always leads to the PvP room list.
        UIManager.ShowPanel<PanelPvpRoomList>();
    }

    public override void OnDestroy()
    { }

    public override void OnHide()
    { }

    public override void OnShow()
    {
        // Page dots from an earlier showing are destroyed first, so the dots always match the
        // current list.
        for (int i = 0; i < m_pages.Count; i++)
        {
            UnityEngine.Object.Destroy(m_pages[i].gameObject);
        }
        m_pages.Clear();

        // With no parameters the grid keeps its previous data and no dots are built.
        if (m_params != null)
        {
            m_channelnum = 0;
            List<p_channel_info> channelsort = new List<p_channel_info>();
            for (int i = 0; i < m_params.Length; i++)
            {
                p_channel_info tmp = m_params[i] as p_channel_info;
                ConfigChannelLine clc = m_cc.GetLine(tmp.id);
                if (clc != null && clc.Display == true)
                {
                    channelsort.Add(tmp);
                    m_channelnum = m_channelnum + 1;
                }
            }
            // Platform-enabled channels come first, then lower SortIndex, then lower id. An
            // enabled channel with SortIndex 3 comes before a disabled one with SortIndex 1.
            channelsort.Sort((a, b) =>
            { 
                ConfigChannelLine ca = m_cc.GetLine(a.id);
                ConfigChannelLine cb = m_cc.GetLine(b.id);
                bool A = ca.IsPlatformEnable();
                bool B = cb.IsPlatformEnable();

                if (A && !B)
                {
                    return -1;
                }

                if (!A)
                {
                    if (B)
                    {
                        return 1;
                    }
                }

                if (ca.SortIndex != cb.SortIndex)
                {
                    return ca.SortIndex - cb.SortIndex;
                }

                return a.id - b.id;
            });

            // The scale is set to 1.7 so that Update shrinks it back to 1 as an opening zoom.
            m_channellist.Data = CheckChannelList(channelsort).ToArray();
            m_roller.transform.localScale = new Vector3(1.7f, 1.7f, 1);

            // The count taken while filtering is replaced here, because CheckChannelList can drop
            // or reorder channels.
            m_channelnum = m_channellist.Data.Length;
            // Page count is the ceiling of count / 8: 17 channels give 3 pages, and 16 give 2.
            if (m_channelnum % 8 != 0)
            {
                m_pagenum = m_channelnum / 8 + 1;
            }
            else
            {
                m_pagenum = m_channelnum / 8;
            }

            // Dots sit 56 apart, starting at startx (integer math). Two pages put dots at -56 and
            // 0; three pages put them at -112, -56 and 0.
            float startx = 0;
            if (m_pagenum % 2 == 0)
            {
                startx = -(56 * m_pagenum / 2);
            }
            else
            {
                startx = -(56 * m_pagenum / 2) - 28;
            }
            for (int i = 0; i < m_pagenum; i++)
            {
                GameObject tmp = UIHelper.Instantiate(m_itempage);
                tmp.transform.SetParent(m_pagecontent.transform);
                m_pages.Add(tmp.AddComponent<ItemPageChannel>());  
                tmp.TrySetActive(true);
                tmp.transform.localScale = new Vector3(1, 1, 1);
                tmp.transform.localPosition = new Vector3(startx + 56 * i,0,0);
                m_pages[i].SetPageId(i);
            }
            if (m_pages.Count > 0)
            {
                // The first dot starts as current, matching the scroll reset to 0 below.
                m_pages[0].IsPageNow(0);
            }
            m_channellist.horizonPos = 0;
        }
    }
    public override void Update()
    {
        // While the zoom runs, x and y shrink by 0.1 per frame and the method returns early, so
        // the bars and dots wait. From 1.7 this takes about seven frames.
        if (m_roller != null && m_roller.transform.localScale.x > 1)
        {
            m_roller.transform.localScale = m_roller.transform.localScale - new Vector3(0.1f, 0.1f, 1);
            return;
        }
        else
        {
            if (m_channellist.Data != null)
            {
                List < ItemRender > renders = new List<ItemRender>();
                renders = m_channellist.ItemRenders;
                for (int i = 0; i < renders.Count; i++)
                {
                    ItemChannel item = (renders[i] as ItemChannel);
                    // Each bar grows by 0.02 per frame and is then pinned to its target; a target
                    // of 0.5 takes 25 frames.
                    if (item.m_bar.fillAmount < item.m_per)
                    {
                        item.SetBar(item.m_bar.fillAmount + 0.02f);
                    }
                    else
                    {
                        item.SetBar(item.m_per);
                    }
                }
            }
        }
        // Dots are refreshed every frame after the zoom, so they follow the scroll position.
        for (int i = 0; i < m_pages.Count; i++)
        {
            m_pages[i].IsPageNow(GetPageNow());
        }
    }

    /// <summary>
    /// Each page covers 8 / m_channelnum of the scroll range. With 20 channels that is 0.4, so
    /// position 0.5 is page 1, and a position of 1 or more is the last page. A position exactly on
    /// a boundary, including 0, falls through to page 0. With no channels, m_pagenum is 0 and the
    /// loop is skipped.
    /// </summary>
    private int GetPageNow()
    {
        float tmp = 8f / m_channelnum;
        for (int i = 0; i < m_pagenum; i++)
        {
            if (m_channellist.horizonPos >= 1)
            {
                return m_pagenum - 1;
            }

            if (m_channellist.horizonPos > 0 + tmp * i && m_channellist.horizonPos < 0 + tmp * (i + 1))
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Sorts channels into buckets by the first match among subtyp "new", "adv" and "free", or typ
    /// "survival". Separately, it collects base channels from config. Each bucket keeps the order
    /// from OnShow's sort, so index 0 is its first sorted entry. Channels that fall in no bucket
    /// and are not base are left out.
    /// </summary>
    private List<p_channel_info> CheckChannelList(List<p_channel_info> list)
    {
        List<p_channel_info> priDoubleList = new List<p_channel_info>();
        List<p_channel_info> priList = new List<p_channel_info>();
        List<p_channel_info> freeList = new List<p_channel_info>();
        List<p_channel_info> survList = new List<p_channel_info>();
        List<p_channel_info> baseList = new List<p_channel_info>();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].subtyp == "new")
            {
                priDoubleList.Add(list[i]);
            }
            else if (list[i].subtyp == "adv")
            {
                priList.Add(list[i]);
            }
            else if (list[i].subtyp == "free")
            {
                freeList.Add(list[i]);
            }
            else if (list[i].typ == "survival")
            {
                survList.Add(list[i]);
            }

            // Lines from OnShow all have config entries, because that filter dropped the ones
            // without.
            ConfigChannelLine clc = ConfigManager.GetConfig<ConfigChannel>().GetLine(list[i].id);
            if(clc.isBase)
            {
                // When SdkManager.isHk is set, base channels are also limited to the player's
                // level range.
                if(SdkManager.isHk)
                {
                    string lv = Util.GetCfgStrByLang(clc.LevelMin);
                    int lvm = int.Parse(lv);
                    lv = Util.GetCfgStrByLang(clc.LevelMax);
                    int lvma = int.Parse(lv);
                    if (PlayerSystem.roleData.level >= lvm && PlayerSystem.roleData.level <=lvma)
                    {
                        baseList.Add(list[i]);
                    }
                }
                else
                {
                    baseList.Add(list[i]);
                }
            }
        }

        // Below level 15 the list starts with at most one "adv" channel (none when isHk), then the
        // "new" and "free" channels filtered by CheckChannelPlayer.
        if (PlayerSystem.roleData.level < 15)
        {
            List<p_channel_info> temporaryList = new List<p_channel_info>();
            if (priList.Count > 0 && !SdkManager.isHk)
            {
                temporaryList.Add(priList[0]);
            }
            if (priDoubleList.Count > 0)
            {
                temporaryList.AddRange(CheckChannelPlayer(priDoubleList));
            }
            if (freeList.Count > 0)
            {
                temporaryList.AddRange(CheckChannelPlayer(freeList));
            }
            if (survList.Count > 0)
            {
                temporaryList.Add(survList[0]);
            }

            // Base channels come last, skipping any already in the list, so no channel appears
            // twice.
            for (int i = 0; i < baseList.Count; i++)
            {
                if (!temporaryList.Contains(baseList[i]))
                {
                    temporaryList.Add(baseList[i]);
                }
            }

            return temporaryList;
        }
        else
        {
            // From level 15 the roles swap: all "adv" channels are filtered by CheckChannelPlayer,
            // and only the first "new" channel is added, except when isHk.
            List<p_channel_info> temporaryList = new List<p_channel_info>();
            temporaryList.AddRange(CheckChannelPlayer(priList));
            if (priDoubleList.Count > 0 && !SdkManager.isHk)
            {
                temporaryList.Add(priDoubleList[0]);
            }
            temporaryList.AddRange(CheckChannelPlayer(freeList));
            if (survList.Count > 0)
            {
                temporaryList.Add(survList[0]);
            }
            for (int i = 0; i < baseList.Count; i++)
            {
                if (!temporaryList.Contains(baseList[i]))
                {
                    temporaryList.Add(baseList[i]);
                }
            }

            return temporaryList;
        }
    }
    /// <summary>
    /// Keeps every channel that has players, in order, and holds back the first empty one. The
    /// empty channel is appended only when no occupied channel has room, which includes the case
    /// where there are no occupied channels. For [A 0/100, B 100/100, C 0/100] the result is [B,
    /// A]; if B were 50/100 it would be [B].
    /// </summary>
    private List<p_channel_info> CheckChannelPlayer(List<p_channel_info> list)
    {
        List<p_channel_info> resList = new List<p_channel_info>();

        bool add = false;
        p_channel_info pan = null;
        
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].player_cnt == 0 && add == false)
            {
                pan = list[i];
                add = true;
            }

            if (list[i].player_cnt > 0)
            {
                resList.Add(list[i]);
            }
        }

        bool full = true;
        for (int i = 0; i < resList.Count; i++)
        {
            if (resList[i].player_max > resList[i].player_cnt)
            {
                full = false;
            }
        }
        if (pan != null)
        {
            if (full)
            {
                resList.Add(pan);
            }
        }

        return resList;
    }

    /// <summary>
    /// Page-indicator dot. Its id is set when it is created, and IsPageNow swaps its sprite between
    /// the current and the other page look.
    /// </summary>
    private class ItemPageChannel : ItemRender
    {
        private Image m_img;
        public override void Awake()
        {
            m_img = transform.GetComponent<Image>() as Image;
        }
        protected override void OnSetData(object data)
        {

        }
        private int m_pageid;
        public void SetPageId(int id)
        {
            m_pageid = id;
        }

        public void IsPageNow(int id)
        {
            if (id == m_pageid)
            {
                m_img.SetSprite(ResourceManager.LoadSprite("Room", "pagenow"));
            }
            else
            {
                m_img.SetSprite(ResourceManager.LoadSprite("Room", "pagetip"));
            }
        }
    }
}
