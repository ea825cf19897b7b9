using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ranking of the ranked match of the type PanelTeam hands (0 normal, 1 fun): the first page
/// of its rank list and the player's own place in it. Back leads to PanelTeam.
/// </summary>
public class PanelTeamRank : BasePanel
{
    DataGrid m_rankGrid;
    Text m_myRank;
    string m_rankName;
    int m_start;

    /// <summary>One ranked player: place, name, corps and score.</summary>
    public class ItemTeamRank : ItemRender
    {
        Text m_rank;
        Text m_name;
        Text m_corps;
        Text m_score;

        public override void Awake()
        {
            m_rank = transform.Find("rank").GetComponent<Text>();
            m_name = transform.Find("name").GetComponent<Text>();
            m_corps = transform.Find("corps").GetComponent<Text>();
            m_score = transform.Find("score").GetComponent<Text>();
        }

        protected override void OnSetData(object data)
        {
            toc_player_rank_list.rank_info info = data as toc_player_rank_list.rank_info;
            m_rank.text = (UIManager.GetPanel<PanelTeamRank>().m_start + transform.GetSiblingIndex()).ToString();
            m_name.text = PlayerSystem.GetRoleNameFull(info.name, info.id);
            m_corps.text = info.corps_name;
            m_score.text = info.val.ToString();
        }
    }

    public PanelTeamRank()
    {
        SetPanelPrefabPath("UI/Team/PanelTeamRank");
        AddPreLoadRes("UI/Team/PanelTeamRank", EResType.UI);
        AddPreLoadRes("Atlas/RankList", EResType.Atlas);
    }

    public override void Init()
    {
        m_myRank = m_tran.Find("myrank").GetComponent<Text>();
        m_rankGrid = m_tran.Find("ranklist/content").gameObject.AddComponent<DataGrid>();
        m_rankGrid.SetItemRender(m_tran.Find("ItemRank").gameObject, typeof(ItemTeamRank));
        m_rankGrid.autoSelectFirst = false;
    }

    /// <summary>
    /// The fun match has its own list; the normal one is split at level 15 as PanelTeam reads the
    /// player's place.
    /// </summary>
    public override void OnShow()
    {
        int bigType = HasParams() ? (int)m_params[0] : 0;
        if (bigType == 1)
            m_rankName = "joke_qualifying_score";
        else
            m_rankName = PlayerSystem.roleData.level >= 15 ? "qualifying_score" : "newer_qualifying_score";
        m_myRank.text = "Нету";
        m_rankGrid.Data = new object[0];
        NetLayer.Send(new tos_player_rank_list { name = m_rankName, page = 1 });
        NetLayer.Send(new tos_player_my_ranks());
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelTeam>();
    }

    void Toc_player_rank_list(toc_player_rank_list data)
    {
        if (!IsOpen() || data.name != m_rankName)
            return;
        m_start = data.start;
        m_rankGrid.Data = data.list;
    }

    void Toc_player_my_ranks(toc_player_my_ranks data)
    {
        if (!IsOpen())
            return;
        foreach (toc_player_my_ranks.my_rank rank in data.ranks)
        {
            if (rank.name == m_rankName && rank.rank != 0)
                m_myRank.text = rank.rank.ToString();
        }
    }
}
