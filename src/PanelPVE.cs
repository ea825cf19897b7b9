/*
 * Runs the player-versus-AI hub panel. It has four entry buttons: the level pass and zombie
 * buttons open their panels, the custom button sends a room creation request on the custom
 * channel, and the survival button stores the survival channel before opening the room list. It
 * also provides a random bot name and records the stage on a first-time stage win.
 */
using UnityEngine;
using System;

// 人机游戏
public class PanelPVE : BasePanel
{
    //随机名称列表
    public static string[] m_RandomNameList = new string[]{
          "Apollo"
        , "Brandon"
        , "Carl"
        , "Duke"
        , "Eddie"
        , "Fred"
        , "Gary"
        , "Hank"
        , "Ian"
        , "Jesse"
        , "Kyle"
        , "Lee"
        , "Max"
        , "Nelson"
        , "Owen"
        , "Philip"
        , "Randy"
        , "Spark"
    };

    private GameObject m_medalGo;

    public PanelPVE()
    {
        SetPanelPrefabPath("UI/Room/PanelPVE");

        AddPreLoadRes("UI/Room/PanelPVE", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
    }

    public override void Init()
    {
        m_medalGo = m_tran.Find("frame_survive/survive/medal").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame_lvl/lvl")).onPointerClick += OnSelLvlPass;
        UGUIClickHandler.Get(m_tran.Find("frame_user_define/user_define")).onPointerClick += OnSelUserDefine;
        UGUIClickHandler.Get(m_tran.Find("frame_survive/survive")).onPointerClick += OnSelSurvive;
        UGUIClickHandler.Get(m_tran.Find("frame_zombie/survive")).onPointerClick += OnSelZombie;
    }

    public override void OnShow()
    {
        // The medal is hidden when SdkManager.IsOverSea is true.
        m_medalGo.TrySetActive(!SdkManager.IsOverSea);
        PanelHall hall = UIManager.GetPanel<PanelHall>();
        if (hall != null)
        {
            // Marks the hall's battle tab as chosen while this panel is showing.
            hall.CheckChosen(hall.m_btgBattle);
        }
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    public override void Update()
    {
    }

    public override void OnDestroy()
    {
    }

    private void OnSelZombie(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelZombiePass>();
    }

    private void OnSelLvlPass(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelLvlPass>();
    }

    private void OnSelUserDefine(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Asks the server to create a room on the custom channel with stage 0; this handler opens
        // no panel itself.
        NetLayer.Send(new tos_joinroom_create { channel = RoomModel.FindChannelByType(ChannelTypeEnum.custom, null), stage = 0 });
    }

    private void OnSelSurvive(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The channel is stored before the list opens so the list can read it.
        RoomModel.m_channel = RoomModel.FindChannelByType(ChannelTypeEnum.survival, null);
        UIManager.ShowPanel<PanelSurvivalRoomList>();
    }

    //人机游戏--随机选择角色名称
    public static string GetRandomName()
    {
        // Random.Range with int bounds excludes the maximum, so the index runs from 0 to Length -
        // 1.
        int i = UnityEngine.Random.Range(0, m_RandomNameList.Length);
        return m_RandomNameList[i];
    }


    static void Toc_player_win_stage(toc_player_win_stage proto)
    {
        // The stored stage changes only when the win is flagged as a first-time win.
        if (proto.firsttime)
        {
            PlayerSystem.roleData.stage = proto.stageid;
        }
    }
}
