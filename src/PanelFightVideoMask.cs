/*
 * Overlay shown at the end of a fight replay, with two buttons. Replay watches the same recorded
 * fight again. Exit ends replay mode and calls the callback passed as the first show parameter, if
 * there is one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PanelFightVideoMask : BasePanel
{
    private WorldManager.FightExitCallBack _callback;

    public PanelFightVideoMask()
    {
        SetPanelPrefabPath("UI/FightVideo/PanelFightVideoMask");
        AddPreLoadRes("UI/FightVideo/PanelFightVideoMask", EResType.UI);
        AddPreLoadRes("Atlas/FightVideo", EResType.Atlas);
    }

    /// <summary>
    /// The callback stays null when no parameters are given or when the first parameter is not that
    /// delegate type.
    /// </summary>
    public override void Init()
    {
        if (HasParams())
        {
            _callback = m_params[0] as WorldManager.FightExitCallBack;
        }
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("replay").gameObject).onPointerClick += onReplayHandle;
        UGUIClickHandler.Get(m_tran.Find("exit").gameObject).onPointerClick += onExitHandle;
    }

    /// <summary>
    /// Leaves the current room before requesting the record again. by_center is true only for
    /// "match" and "match_joke"; every other type sends false.
    /// </summary>
    public void onReplayHandle(GameObject target, PointerEventData eventData)
    {
        NetLayer.Send(new tos_room_leave());
        bool by_center = false;
        if (FightVideoManager.m_fightType == ChannelTypeEnum.match.ToString() || 
            FightVideoManager.m_fightType == ChannelTypeEnum.match.ToString() + "_joke")
        {
            by_center = true;
        }
        NetLayer.Send(new tos_record_watch_record() { id = FightVideoManager.m_curFightId ,by_center = by_center});
        FightVideoManager.isPlayFight = true;
        HidePanel();
    }

    public void onExitHandle(GameObject target, PointerEventData eventData)
    {
        // Leaving ends the replay, so the next fight is not taken for one.
        FightVideoManager.isPlayFight = false;
        if (_callback != null)
        {
            _callback();
        }
        HidePanel();
    }

    public override void OnShow()
    {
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

    public override void Update()
    {
    }
}
