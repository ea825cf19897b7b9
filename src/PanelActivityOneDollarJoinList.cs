/*
 * Shows one treasure's join list page by page. OnShow takes the id from the first parameter,
 * resets the PageChanger and shows the current page. The page callback sends a page request for
 * that id. The join info message fills up to twelve name labels, blanks the rest and passes the
 * server's page and page count back to the PageChanger.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class PanelActivityOneDollarJoinList : BasePanel
{
    /// <summary>
    /// Name labels per page. Init and the message handler both loop over 12.
    /// </summary>
    private const int PLAYER_CNT_PER_PAGE = 12;
    private Text m_joinCnt;
    private Text[] m_joinPlayerName;
    private PageChanger m_pageChanger;
    private int m_id;

    public PanelActivityOneDollarJoinList()
    {
        this.SetPanelPrefabPath("UI/ActivityFrame/PanelActivityOneDollarJoinList");
        this.AddPreLoadRes("UI/ActivityFrame/PanelActivityOneDollarJoinList", EResType.UI, 0);
        this.AddPreLoadRes("Atlas/Activity", EResType.UI, 0);
    }

    public override void Init()
    {
        this.m_joinPlayerName = new Text[12];
        for (int i = 0; i < 12; i++)
        {
            this.m_joinPlayerName[i] = this.m_tran.Find("bg/NameList/Text" + i).GetComponent<Text>();
        }
        this.m_joinCnt = this.m_tran.Find("bg/JoinCnt/Text").GetComponent<Text>();
        this.m_pageChanger = new PageChanger();
        // Every page change sends a request for the new page of the current m_id, so m_id must be
        // set before a page is shown.
        this.m_pageChanger.SetGo(this.m_tran.Find("bg/ChangePage").gameObject, page => NetLayer.Send(new tos_player_treasure_join_info { page = page, id = this.m_id }));
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(this.m_tran.Find("bg/Button")).onPointerClick += delegate (GameObject param0, PointerEventData param1) {
            this.HidePanel();
        };
        UGUIClickHandler.Get(this.m_tran.Find("bg/close")).onPointerClick += delegate (GameObject param0, PointerEventData param1) {
            this.HidePanel();
        };
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnShow()
    {
        if (this.HasParams())
        {
            // The id must be a boxed int. Without parameters, the previous id and page remain.
            this.m_id = (int) this.m_params[0];
            this.m_pageChanger.ResetPage();
            this.m_pageChanger.ShowCurrentPage();
        }
    }

    private void Toc_player_treasure_join_info(toc_player_treasure_join_info proto)
    {
        this.m_joinCnt.text = "Общ.кол-во:" + proto.total_cnt;
        int totalPage = proto.total_page;
        string[] joinPlayer = proto.join_player;
        // Labels beyond the received names are cleared. Names beyond twelve are not shown.
        for (int i = 0; i < 12; i++)
        {
            if (i < joinPlayer.Length)
            {
                this.m_joinPlayerName[i].text = joinPlayer[i];
            }
            else
            {
                this.m_joinPlayerName[i].text = string.Empty;
            }
        }
        this.m_pageChanger.SetPage(proto.page, totalPage);
    }

    public override void Update()
    {
    }
}
