/*
 * Shows an input filled with the current role name and, on OK, sends the typed name through
 * PlayerSystem.TosRenameRoleName. An empty name only raises a tip panel. The panel stays open
 * after sending and hides on close or in Toc_player_rename.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Renames the role with a rename card; PanelDepot opens it with the item. PlayerSystem takes the reply.</summary>
public class PanelRename : BasePanel
{
    private InputField m_inputName;

    public PanelRename()
    {
        SetPanelPrefabPath("UI/PlayerInfo/PanelRename");
        AddPreLoadRes("UI/PlayerInfo/PanelRename", EResType.UI);
    }

    public override void Init()
    {
        m_inputName = m_tran.Find("name_input").GetComponent<InputField>();
        m_inputName.gameObject.AddComponent<InputFieldFix>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("ok").gameObject).onPointerClick += OnClkOk;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // The input is refilled on every show, so an earlier edit that was never sent is
        // discarded.
        m_inputName.text = PlayerSystem.roleData.name;
    }

    protected void OnClkOk(GameObject target, PointerEventData eventData)
    {
        string name = m_inputName.text;
        // Only a null or empty string is refused here, so a name made only of spaces passes this
        // check.
        if (string.IsNullOrEmpty(name))
        {
            UIManager.ShowTipPanel("Имя не выбрано", null);
            return;
        }
        PlayerSystem.TosRenameRoleName(name);
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    /// <summary>
    /// Hides the panel when the rename reply is handled here.
    /// </summary>
    private void Toc_player_rename(toc_player_rename data)
    {
        HidePanel();
    }
}
