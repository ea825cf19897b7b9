/// <summary>
/// Starts a battle for the guide. On start it registers as a network handler, sets GuideManager's
/// battle-entry flag and asks the server to create a room on the stage channel for stage 10000.
/// When Toc_room_room_info receives info for that room, it sends a start-game request and
/// unregisters. Update waits for the battle panel, switches the main player's weapon and completes
/// the guide. EndGuide unregisters and stops the polling.
/// </summary>
internal class GuideEnterBattle : BaseGuide
{
    private const float m_interval = 0f;

    private bool m_enable;

    private float m_nextTime;

    private int m_count;

    protected override void DoGuide() {
        m_nextTime = UnityEngine.Time.time + m_interval;
        m_enable = true;
        NetLayer.AddHandler(this);
        m_count = 0;
        GuideManager.m_isEnterBattle = true;
        NetLayer.AddHandler(this);
        NetLayer.Send(new tos_joinroom_create { channel = RoomModel.FindChannelByType(ChannelTypeEnum.stage), stage = 10000 });
        Logger.Warning("Guide_1");
    }

    protected override void EndGuide() {
        Logger.Warning("Guide_5");
        NetLayer.RemoveHandler(this);
        m_enable = false;
    }

    protected override void Update() {
        if (!m_enable) {
            return;
        }
        // This check comes before the time gate, so it runs on every enabled frame whatever
        // m_nextTime holds.
        if (UIManager.IsInited<PanelBattle>()) {
            Logger.Warning("Guide_2");
            MainPlayer.singleton.SendSwitchWeaponMsg("WEAPON2", 1);
            CompleteGuide();
        }
        if (UnityEngine.Time.time < m_nextTime) {
            return;
        }
        m_nextTime += m_interval;
    }

    private void Toc_room_room_info(toc_room_info data) {
        toc_room_info _data = data;
        // Only info for a stage-type channel at stage 10000, matching the request in DoGuide,
        // starts the game. Any other room info is ignored, and the handler stays registered.
        if (ConfigManager.GetConfig<ConfigChannel>().GetLine(_data.channel).Type == ChannelTypeEnum.stage && _data.stage == 10000) {
            NetLayer.Send(new tos_room_start_game());
            NetLayer.RemoveHandler(this);
        }
    }
}
