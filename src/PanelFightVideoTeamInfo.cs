/*
 * Shows the two teams of a recorded fight side by side and lets the player start watching it.
 * OnShow reads the mode name, map id, fight id and team data from the show parameters and spreads
 * the roles over two five-row grids. The play button sends the watch request for that id, and
 * hiding the panel clears the replay flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public partial class PanelFightVideoTeamInfo : BasePanel
{
    private DataGrid m_dataGrid1;
    private DataGrid m_dataGrid2;
    private Text m_mapNameText; 
    private Text m_modeNameText;
    private long m_id;
    private string chanelType;
    public PanelFightVideoTeamInfo()
    {
        SetPanelPrefabPath("UI/FightVideo/PanelFightVideoTeamInfo");
        AddPreLoadRes("UI/FightVideo/PanelFightVideoTeamInfo", EResType.UI);
    }

    public override void Init()
    {
        m_dataGrid1 = m_tran.Find("LeftList/content").gameObject.AddMissingComponent<DataGrid>();
        m_dataGrid1.SetItemRender(m_tran.Find("LeftList/content/ItemTeamMember").gameObject, typeof(TeamMemberItem));
        // Each side shows five empty rows until OnShow supplies roles.
        m_dataGrid1.Data = new object[5];

        m_dataGrid2 = m_tran.Find("RightList/content").gameObject.AddMissingComponent<DataGrid>();
        m_dataGrid2.SetItemRender(m_tran.Find("RightList/content/ItemTeamMember").gameObject, typeof(TeamMemberItem));
        m_dataGrid2.Data = new object[5];

        m_modeNameText = m_tran.Find("modeName").GetComponent<Text>();
        m_mapNameText = m_tran.Find("mapName").GetComponent<Text>();

    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += delegate(GameObject param0, PointerEventData param1)
        {
            HidePanel();
        };
        UGUIClickHandler.Get(m_tran.Find("playbtn").gameObject).onPointerClick += onPlayVideo;

        
    }

    private void onPlayVideo(GameObject target, PointerEventData eventData)
    {
        // Marks this fight as watched locally: the key is "fightVideo_" plus the id, set to 1 on
        // the first play and left unchanged afterwards.
        int count = PlayerPrefs.GetInt("fightVideo_" + m_id);
        if(count == 0)
        {
            PlayerPrefs.SetInt("fightVideo_" + m_id, 1);
        }
        FightVideoManager.isPlayFight = true;
        bool by_center = false;
        // Same rule as the replay overlay: by_center is true only for match and match_joke.
        if(FightVideoManager.m_fightType == ChannelTypeEnum.match.ToString() || 
            FightVideoManager.m_fightType == ChannelTypeEnum.match.ToString() + "_joke")
        {
            by_center = true;
        }
        NetLayer.Send(new tos_record_watch_record() { id = m_id,by_center = by_center });
    }

    public override void OnShow()
    {
        if(HasParams())
        {
            m_modeNameText.text = m_params[0].ToString();
            var map_id = Convert.ToInt32(m_params[1]);
            // This is an unboxing cast, so the parameter must be a boxed long; a boxed int throws
            // InvalidCastException.
            m_id = (long)m_params[2];
            chanelType = m_params[3].ToString();
            p_team_info[] group = m_params[3] as p_team_info[];
            p_team_role[] group1 = new p_team_role[5];
            p_team_role[] group2 = new p_team_role[5];
            // When the second team has no roles, the first team holds both sides. With 10 roles,
            // len is 5, so roles 0 to 4 go left and roles 5 to 9 go right.
            if(group[1].roles.Length == 0)
            {
                int len = group[0].roles.Length / 2;
                for (int i = 0; i < len; i++)
                {
                    group1[i] = group[0].roles[i];
                    group2[i] = group[0].roles[len + i];
                }
            }
            else
            {
                // Otherwise each team fills its own grid, and slots past a team's role count stay
                // null and render as empty rows.
                for (int i = 0; i < group[0].roles.Length; i++)
                {
                    group1[i] = group[0].roles[i];
                }
                for (int i = 0; i < group[1].roles.Length; i++)
                {
                    group2[i] = group[1].roles[i];
                }
            }
            
            m_dataGrid1.Data = group1;
            m_dataGrid2.Data = group2;
            showMapID(map_id);
        }
    }

    public override void OnHide()
    {
        FightVideoManager.isPlayFight = false;
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }
}
