/*
 * Lists the survival stages from ConfigStageSurvival as one clickable render per config line, and
 * lets the player open a room for any stage up to one past the highest cleared. The static stageId
 * and stageStarInfo are kept by the stage star handler, which reads PanelZombieRoom.stageId to
 * learn which stage was just fought.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The zombie stages (ConfigStageSurvival), one PVEZombieItemRender each. stageId is the highest
/// stage cleared and stageStarInfo the stars won on each cleared stage; a stage star reply after
/// a zombie stage room's fight records them.
/// </summary>
public class PanelZombiePass : BasePanel
{
    public static int stageId = 0;
    public static Dictionary<int, int> stageStarInfo = new Dictionary<int, int>();

    Transform m_tranStages;
    List<PVEZombieItemRender> m_renders = new List<PVEZombieItemRender>();

    public PanelZombiePass()
    {
        SetPanelPrefabPath("UI/Room/PanelZombiePass");
        AddPreLoadRes("UI/Room/PanelZombiePass", EResType.UI);
        AddPreLoadRes("Atlas/PVE", EResType.Atlas);
    }

    public override void Init()
    {
        m_tranStages = m_tran.Find("stages");
        GameObject template = m_tranStages.Find("item").gameObject;
        ConfigStageSurvivalLine[] lines = ConfigManager.GetConfig<ConfigStageSurvival>().m_dataArr;
        for (int i = 0; i < lines.Length; i++)
        {
            // The first line reuses the prefab's own item and later lines clone it, so with no
            // lines the template is hidden instead.
            GameObject go = i == 0 ? template : UIHelper.Instantiate(template);
            PVEZombieItemRender render = go.AddMissingComponent<PVEZombieItemRender>();
            UGUIClickHandler.Get(go).onPointerClick += OnClickStage;
            m_renders.Add(render);
        }
        if (lines.Length == 0)
            template.TrySetActive(false);
    }

    public override void OnShow()
    {
        ConfigStageSurvivalLine[] lines = ConfigManager.GetConfig<ConfigStageSurvival>().m_dataArr;
        // Bounded by both counts, so a mismatch between the renders built in Init and the current
        // config lines cannot index past either.
        for (int i = 0; i < m_renders.Count && i < lines.Length; i++)
            m_renders[i].SetData(lines[i]);
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelPVE>();
    }

    /// <summary>
    /// A cleared stage or the next one opens a room of that stage.
    /// </summary>
    void OnClickStage(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        PVEZombieItemRender render = target.GetComponent<PVEZombieItemRender>();
        ConfigStageSurvivalLine line = render != null ? render.m_renderData as ConfigStageSurvivalLine : null;
        // Example: with stageId 3, stages 1 to 4 open a room and stage 5 is ignored.
        if (line == null || line.StageId > stageId + 1)
            return;
        NetLayer.Send(new tos_joinroom_create { channel = RoomModel.FindChannelByType(ChannelTypeEnum.stage_survival, null), stage = line.StageId });
    }

    static void Toc_player_stage_star(toc_player_stage_star proto)
    {
        int stage = PanelZombieRoom.stageId;
        // Replies outside a stage survival room, or with no stage set, are dropped.
        if (RoomModel.ChannelType != ChannelTypeEnum.stage_survival || stage <= 0)
            return;
        int old;
        // Keeps the best result: a missing entry or a higher star count is written, and a lower
        // one is discarded.
        if (!stageStarInfo.TryGetValue(stage, out old) || proto.star > old)
            stageStarInfo[stage] = proto.star;
        if (stage > stageId)
            stageId = stage;
    }
}
