using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story stages (ConfigStage), one PVEMissionItemRender each, drawn cleared up to
/// PlayerSystem.roleData.stage. A cleared stage or the next one creates a room of that stage on
/// the stage channel; RoomModel then shows PanelPassRoom.
/// </summary>
public class PanelLvlPass : BasePanel
{
    Transform m_tranStages;
    List<PVEMissionItemRender> m_renders = new List<PVEMissionItemRender>();

    public PanelLvlPass()
    {
        SetPanelPrefabPath("UI/Room/PanelLvlPass");
        AddPreLoadRes("UI/Room/PanelLvlPass", EResType.UI);
        AddPreLoadRes("Atlas/PVE", EResType.Atlas);
    }

    public override void Init()
    {
        m_tranStages = m_tran.Find("stages");
        GameObject template = m_tranStages.Find("item").gameObject;
        ConfigStageLine[] lines = ConfigManager.GetConfig<ConfigStage>().m_dataArr;
        for (int i = 0; i < lines.Length; i++)
        {
            GameObject go = i == 0 ? template : UIHelper.Instantiate(template);
            go.name = "item_" + lines[i].StageId;
            PVEMissionItemRender render = go.AddMissingComponent<PVEMissionItemRender>();
            UGUIClickHandler.Get(go).onPointerClick += OnClickStage;
            m_renders.Add(render);
        }
        if (lines.Length == 0)
            template.TrySetActive(false);
    }

    public override void OnShow()
    {
        ConfigStageLine[] lines = ConfigManager.GetConfig<ConfigStage>().m_dataArr;
        for (int i = 0; i < m_renders.Count && i < lines.Length; i++)
            m_renders[i].SetData(lines[i]);
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelPVE>();
    }

    /// <summary>
    /// A cleared stage or the next one opens a room of that stage; the marker then waits its
    /// lockout before it answers again.
    /// </summary>
    void OnClickStage(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        PVEMissionItemRender render = target.GetComponent<PVEMissionItemRender>();
        ConfigStageLine line = render != null ? render.Data : null;
        if (line == null || !render.interactive || line.StageId > PlayerSystem.roleData.stage + 1)
            return;
        render.interactive = false;
        PanelPassRoom.m_iStageId = line.StageId;
        NetLayer.Send(new tos_joinroom_create { channel = RoomModel.FindChannelByType(ChannelTypeEnum.stage, null), stage = line.StageId });
    }
}
