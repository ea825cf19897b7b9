/*
 * Shows a kill-ranking HUD with two five-row grids of ESGRankItem, refreshed about once a second
 * from the battle model. With one camp, the grids hold that camp's ranks 1 to 5 and 6 to 10. With
 * two camps, each grid holds one camp's top five and the camp icons can show. The hide button
 * collapses and expands the list, flipping itself and toggling the camp icons. OnShow refreshes
 * the data, then the icons, then the second grid's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelESGkillRank : BasePanel
{
    private GameObject m_hideBtnGo;
    private ScrollRect m_scrollContent;
    private DataGrid m_campRankDataGrid1;
    private DataGrid m_campRankDataGrid2;
    private GameObject m_camp1;
    private GameObject m_camp2;
    private float m_tick;
    /// <summary>
    /// Set by OnUpdate from the camp count and read by OnShow and the hide button, so the icons
    /// follow the latest refresh.
    /// </summary>
    private bool m_isShowCampIcon;
    /// <summary>
    /// Counts the slots filled in the current pass and is reset before each camp's loop.
    /// </summary>
    private int m_count;
    /// <summary>
    /// Each hide-button click overwrites this with the list's visibility from before the toggle.
    /// </summary>
    private bool isShow = true;

    public PanelESGkillRank()
    {
        SetPanelPrefabPath("UI/ESG/PanelESGKillRank");
        AddPreLoadRes("UI/ESG/PanelESGKillRank", EResType.UI);
    }

    public override void Init()
    {
        m_hideBtnGo = m_tran.Find("hideBtn").gameObject;
        m_scrollContent = m_tran.Find("ScrollContent").GetComponent<ScrollRect>();
        m_campRankDataGrid1 = m_tran.Find("ScrollContent/ESGItemCampList0").gameObject.AddComponent<DataGrid>();
        m_campRankDataGrid1.SetItemRender(m_tran.Find("ScrollContent/ESGItemCampList0/ESGItem").gameObject, typeof(ESGRankItem));
        m_campRankDataGrid2 = m_tran.Find("ScrollContent/ESGItemCampList1").gameObject.AddComponent<DataGrid>();
        m_campRankDataGrid2.SetItemRender(m_tran.Find("ScrollContent/ESGItemCampList1/ESGItem").gameObject, typeof(ESGRankItem));
        m_camp1 = m_tran.Find("camp1").gameObject;
        m_camp2 = m_tran.Find("camp2").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_hideBtnGo).onPointerClick += OnHideBtnClick;
    }

    public override void OnShow()
    {
        isShow = true;
        // Runs before showCampIcon so that m_isShowCampIcon reflects the current camp count.
        OnUpdate();
        showCampIcon(m_isShowCampIcon);
        resetGridPosition();
    }

    // 重置列表的位置
    private void resetGridPosition()
    {
        List<SBattleCamp> campList = Singleton<PlayerBattleModel>.Instance.battle_info.camps;
        int listCount = campList.Count;
        // With two or more camps the second grid moves to (-6, -208); with one camp it moves to
        // (-6, -174).
        if (listCount > 1) // 两个阵营的情况下
        {
            ExtendFuncHelper.GetRectTransform(m_campRankDataGrid2.gameObject).anchoredPosition = new Vector3(-6, -208, 0);
        }
        else // 单个阵营的情况下
        {
            ExtendFuncHelper.GetRectTransform(m_campRankDataGrid2.gameObject).anchoredPosition = new Vector3(-6, -174, 0);
        }
    }

    public override void Update()
    {
        m_tick += Time.deltaTime;
        // Accumulates frame time and refreshes once it reaches one second, then restarts from zero
        // and drops any excess.
        if (m_tick >= 1)
        {
            m_tick = 0;
            OnUpdate();
        }
    }

    public void OnUpdate()
    {
        // Returns without touching the grids when the panel is not initialized or not open.
        if (!IsInited() || !IsOpen())
            return;
        List<SBattleCamp> campList = Singleton<PlayerBattleModel>.Instance.battle_info.camps;               
        List<KillNumRankData> killNumRankCampList0 = null;
        List<KillNumRankData> killNumRankCampList1 = null;
        // Each array has five fixed slots; unfilled slots stay null, and ESGRankItem hides a row
        // whose data is null.
        KillNumRankData[] campRankList0 = new KillNumRankData[5];
        KillNumRankData[] campRankList1 = new KillNumRankData[5];
        if (campList.Count == 1) // 只有一个阵营
        {
            m_isShowCampIcon = false;
            m_count = 0;
            killNumRankCampList0 = Singleton<PlayerBattleModel>.Instance.GetKillNumRankDataList(campList[0].camp);
            // Sorts by most kills first and breaks ties by lower id; for example, kills (id 3: 5,
            // id 1: 5, id 2: 7) sort as ids 2, 1, 3.
            killNumRankCampList0.Sort((a, b) => {
                if (b.killNum != a.killNum)
                {
                    return b.killNum - a.killNum;
                }
                else
                {
                    return a.id - b.id;
                }
            });
            for (int i = 0; i < killNumRankCampList0.Count; ++i)
            {
                // Entries with an id of 0 or less are skipped without using a slot, and at most
                // ten entries get ranks.
                if (killNumRankCampList0[i].id > 0 && m_count < 10)
                {
                    killNumRankCampList0[i].rank = m_count + 1;
                    if (m_count < 5)
                    {
                        campRankList0[m_count] = killNumRankCampList0[i];
                    }
                    else
                    {
                        // Ranks 6 to 10 go to the second grid; for example, the seventh kept entry
                        // has m_count 6 and lands in slot 6 % 5 = 1.
                        campRankList1[m_count % 5] = killNumRankCampList0[i];
                    }
                    m_count++;
                }
            }
        }
        else
        {
            // Any count other than one reaches this branch and reads camps 0 and 1, so at least
            // two camps must exist.
            m_isShowCampIcon = true;
            m_count = 0;
            killNumRankCampList0 = Singleton<PlayerBattleModel>.Instance.GetKillNumRankDataList(campList[0].camp);
            killNumRankCampList1 = Singleton<PlayerBattleModel>.Instance.GetKillNumRankDataList(campList[1].camp);
            killNumRankCampList0.Sort((a, b) => {
                if (b.killNum != a.killNum)
                {
                    return b.killNum - a.killNum;
                }
                else
                {
                    return a.id - b.id;
                }
            });
            killNumRankCampList1.Sort((a, b) => {
                if (b.killNum != a.killNum)
                {
                    return b.killNum - a.killNum;
                }
                else
                {
                    return a.id - b.id;
                }
            });
            for (int i = 0; i < killNumRankCampList0.Count; ++i)
            {
                if (killNumRankCampList0[i].id > 0 && m_count < 5)
                {
                    killNumRankCampList0[i].rank = m_count + 1;
                    campRankList0[m_count] = killNumRankCampList0[i];
                    m_count++;
                }
            }
            // The counter restarts so the second camp's ranks also begin at 1.
            m_count = 0;
            for (int i = 0; i < killNumRankCampList1.Count; ++i)
            {
                if (killNumRankCampList1[i].id > 0 && m_count < 5)
                {
                    killNumRankCampList1[i].rank = m_count + 1;
                    campRankList1[m_count] = killNumRankCampList1[i];
                    m_count++;
                }
            }
        }
        // Both grids get new arrays on each pass, with null slots included.
        m_campRankDataGrid1.Data = campRankList0;
        m_campRankDataGrid2.Data = campRankList1;
    }

    // 隐藏和显示阵营的图标
    private void showCampIcon(bool isShow)
    {
        ExtendFuncHelper.TrySetActive(m_camp1, isShow);
        ExtendFuncHelper.TrySetActive(m_camp2, isShow);
    }

    // 显示和隐藏列表
    private void OnHideBtnClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The state is read before toggling, so isShow means the list was visible; when expanding,
        // the camp icons show only in two-camp mode.
        isShow = m_scrollContent.gameObject.activeSelf;
        ExtendFuncHelper.TrySetActive(m_scrollContent.gameObject, !isShow);
        showCampIcon(!isShow && m_isShowCampIcon);
        if (isShow)
        {
            // Collapsing moves the button and mirrors it with a scale of -1, and expanding
            // restores its position and a scale of 1.
            ExtendFuncHelper.GetRectTransform(m_hideBtnGo).anchoredPosition = new Vector3(-24, -62f, 0);
            ExtendFuncHelper.GetRectTransform(m_hideBtnGo).localScale = new Vector3(-1, -1, -1);
        }
        else
        {
            ExtendFuncHelper.GetRectTransform(m_hideBtnGo).anchoredPosition = new Vector3(-175, -62f, 0);
            ExtendFuncHelper.GetRectTransform(m_hideBtnGo).localScale = new Vector3(1, 1, 1);
        }
    }
    

    public override void OnHide()
    {

    }

    public override void OnBack()
    {
        
    }

    public override void OnDestroy()
    {
        
    }
}
