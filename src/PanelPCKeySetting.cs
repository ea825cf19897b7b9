/*
 * Rebinds PC keys for battle actions. Picking a row stores that row in m_waiting. Update then
 * checks each frame for a pressed key and, on the first keyboard key found, stores it through
 * SetPcKeyParam, clears the wait and redraws the grid. Default writes every line's Value back as
 * its key. OnShow drops any pending wait.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// PC key bindings, a tab of PanelSetting: the INPUT_KEY_* actions of ConfigBattlePcKeySetting with
/// their keys. Picking an action waits for the next key pressed and binds it
/// (GlobalBattleParams.SetPcKeyParam); "default" puts every action back on its table key.
/// </summary>
public class PanelPCKeySetting : BasePanel
{
    private DataGrid m_keyDataGrid;
    private Text m_txtHint;
    private ConfigBattlePcKeySettingLine m_waiting;

    public PanelPCKeySetting()
    {
        SetPanelPrefabPath("UI/Setting/PanelPCKeySetting");
        AddPreLoadRes("UI/Setting/PanelPCKeySetting", EResType.UI);
        AddPreLoadRes("UI/Setting/ItemPcKey", EResType.UI);
    }

    public override void Init()
    {
        m_tran.Find("ScrollDataGrid/content").gameObject.AddComponent<DataGrid>();
        m_keyDataGrid = m_tran.Find("ScrollDataGrid/content").GetComponent<DataGrid>();
        m_keyDataGrid.SetItemRender(ResourceManager.LoadUIRef("UI/Setting/ItemPcKey"), typeof(ItemPcKeyInfo));
        m_keyDataGrid.autoSelectFirst = false;
        m_txtHint = m_tran.Find("hint").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        m_keyDataGrid.onItemSelected = OnSelectAction;
        UGUIClickHandler.Get(m_tran.Find("default").gameObject).onPointerClick += OnClkDefault;
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
    }

    public override void OnShow()
    {
        // Reopening the panel cancels a wait left over from the last visit.
        m_waiting = null;
        m_txtHint.text = "";
        m_keyDataGrid.Data = ConfigManager.GetConfig<ConfigBattlePcKeySetting>().m_dataArr;
    }

    public override void Update()
    {
        // Frames with no new key press are skipped before the KeyCode enum is scanned.
        if (m_waiting == null || !Input.anyKeyDown)
        {
            return;
        }
        // If several keys go down in the same frame, the first in KeyCode enum order wins.
        foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
        {
            // Codes below Mouse0 exclude the mouse and joystick buttons, and None is skipped. The
            // binding is stored as the enum name, for example "Space".
            if (code < KeyCode.Mouse0 && code != KeyCode.None && Input.GetKeyDown(code))
            {
                GlobalBattleParams.singleton.SetPcKeyParam(m_waiting.Key, code.ToString());
                m_waiting = null;
                m_txtHint.text = "";
                m_keyDataGrid.UpdateView();
                return;
            }
        }
    }

    private void OnSelectAction(object renderData)
    {
        // A row of another type leaves m_waiting null, so no key press is awaited, although the
        // hint still shows.
        m_waiting = renderData as ConfigBattlePcKeySettingLine;
        m_txtHint.text = "Нажмите клавишу";
    }

    protected void OnClkDefault(GameObject target, PointerEventData eventData)
    {
        foreach (ConfigBattlePcKeySettingLine line in ConfigManager.GetConfig<ConfigBattlePcKeySetting>().m_dataArr)
        {
            // Each action's Key is bound back to the Value in its table line.
            GlobalBattleParams.singleton.SetPcKeyParam(line.Key, line.Value);
        }
        m_keyDataGrid.UpdateView();
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }
}
