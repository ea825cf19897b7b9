using UnityEngine.UI;

/// <summary>
/// The privileges of a sacred weapon (the mall's and the strengthen detail's privilege buttons open
/// it with [ConfigWeaponSacredPropLine line, string weaponName]): the weapon's name as the title and
/// the weapon's introduction; the prop line holds no more than the weapon's id. Display only.
/// </summary>
public class PanelTequan : BasePanel
{
    private Text m_titleTxt;
    private Text m_descTxt;

    public PanelTequan()
    {
        SetPanelPrefabPath("UI/Common/PanelTequan");
        AddPreLoadRes("UI/Common/PanelTequan", EResType.UI);
    }

    public override void Init()
    {
        m_titleTxt = m_tran.Find("frame/title_txt").GetComponent<Text>();
        m_descTxt = m_tran.Find("frame/desc_txt").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("frame/btnClose")).onPointerClick += delegate { HidePanel(); };
    }

    public override void OnShow()
    {
        ConfigWeaponSacredPropLine line = HasParams() ? m_params[0] as ConfigWeaponSacredPropLine : null;
        ConfigItemLine weapon = line != null ? ItemDataManager.GetItem(line.ID) : null;
        m_titleTxt.text = HasParams() && m_params.Length > 1 ? m_params[1] as string : "";
        m_descTxt.text = weapon != null ? weapon.Introduction : "";
    }
}
