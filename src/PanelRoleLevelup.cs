/*
 * Shows the level-up notice from two show parameters, the old level first and the new one second.
 * A click anywhere on the panel's root hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Level up notice: the old and the new level with the new level's army icon; closes on a click.</summary>
public class PanelRoleLevelup : BasePanel
{
    private Text m_txtOldLevel;
    private Text m_txtNewLevel;
    private Image m_imgArmy;

    public PanelRoleLevelup()
    {
        SetPanelPrefabPath("UI/PlayerInfo/PanelRoleLevelup");
        AddPreLoadRes("UI/PlayerInfo/PanelRoleLevelup", EResType.UI);
    }

    public override void Init()
    {
        m_txtOldLevel = m_tran.Find("old_level").GetComponent<Text>();
        m_txtNewLevel = m_tran.Find("new_level").GetComponent<Text>();
        m_imgArmy = m_tran.Find("army").GetComponent<Image>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Without both parameters, the texts and the icon keep whatever they last showed.
        if (m_params == null || m_params.Length < 2)
        {
            return;
        }
        // Both parameters are cast straight to int, so they must be boxed ints. For example,
        // parameters 9 and 10 give "Ур.9", "Ур.10" and the army icon for level 10.
        int newLevel = (int)m_params[1];
        m_txtOldLevel.text = "Ур." + (int)m_params[0];
        m_txtNewLevel.text = "Ур." + newLevel;
        m_imgArmy.SetSprite(ResourceManager.LoadArmyIcon(newLevel));
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
