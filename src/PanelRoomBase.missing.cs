// PanelRoomBase members that its subclasses and the map-select event use.
using UnityEngine.UI;

internal partial class PanelRoomBase
{
    protected Button btnChangeMode { get { return m_btnChangeMode; } }

    private void OnMapSelect(int mapId)
    {
        if (!IsOpen())
            return;

        m_roomRule.map = mapId;
        ApplyRoomRule();
    }
}
