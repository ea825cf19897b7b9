using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Mecha choice of the gundam mode; PanelBattleGundam pops it for the player whose skill called
/// the mecha. A pick sends its 1-based index (as PanelSuperOw sends the hero) and hides;
/// PanelBattleGundam starts the morph on the server's answer.
/// </summary>
public class PanelGundamSelect : BasePanel
{
    /// <summary>The mecha slots "role_1" .. of the prefab.</summary>
    private const int ROLE_COUNT = 3;

    public PanelGundamSelect()
    {
        SetPanelPrefabPath("UI/Battle/PanelGundamSelect");
        AddPreLoadRes("UI/Battle/PanelGundamSelect", EResType.UI);
    }

    public override void InitEvent()
    {
        for (int i = 1; i <= ROLE_COUNT; i++)
        {
            int index = i;
            UGUIClickHandler.Get(m_tran.Find("role_" + i)).onPointerClick += (target, eventData) => OnSelect(index);
        }
    }

    public override void OnShow()
    {
        if (!Driver.isMobilePlatform || Application.isEditor)
            PanelBattleCursorManager.lockCursor(false);
    }

    public override void OnHide()
    {
        if (!Driver.isMobilePlatform || Application.isEditor)
            PanelBattleCursorManager.lockCursor(true);
    }

    private void OnSelect(int index)
    {
        NetLayer.Send(new tos_fight_select_role { index = index });
        HidePanel();
    }
}
