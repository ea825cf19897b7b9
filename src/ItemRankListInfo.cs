using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Row of the rank list panel: place, name, corps and value; a click opens the panel's option list (view, add) for the row.
/// </summary>
public class ItemRankListInfo : ItemRender
{
    private ItemRankData m_data;
    private Text m_txtQueue;
    private Text m_txtName;
    private Text m_txtCorps;
    private Text m_txtValue;

    public override void Awake()
    {
        m_txtQueue = transform.Find("queue").GetComponent<Text>();
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtCorps = transform.Find("corps").GetComponent<Text>();
        m_txtValue = transform.Find("value").GetComponent<Text>();
        UGUIClickHandler.Get(gameObject).onPointerClick += OnClickRow;
    }

    protected override void OnSetData(object data)
    {
        m_data = data as ItemRankData;
        if (m_data == null)
        {
            m_txtQueue.text = "";
            m_txtName.text = "";
            m_txtCorps.text = "";
            m_txtValue.text = "";
            return;
        }
        m_txtQueue.text = m_data.queue.ToString();
        m_txtName.text = m_data.name;
        m_txtCorps.text = m_data.corps_name;
        // The "ace" list shows its value over its extra value, as the panel's own score line does.
        ConfigRanklistLine line = PanelRankList.GetRanklistLine(PanelRankList.m_curRankType);
        if (line != null && line.Name == "ace")
        {
            m_txtValue.text = m_data.val + "/" + m_data.ext;
        }
        else
        {
            m_txtValue.text = m_data.val.ToString();
        }
    }

    /// <summary>
    /// The panel's drop target catches the next click outside the list and closes it again.
    /// </summary>
    private void OnClickRow(GameObject target, PointerEventData eventData)
    {
        PanelRankList panel = UIManager.GetPanel<PanelRankList>();
        if (m_data == null || panel == null || !panel.IsOpen())
        {
            return;
        }
        ItemRankData rowData = m_data;
        ExtendFuncHelper.TrySetActive(panel.dropTarget, true);
        UIManager.ShowDropList(panel.OptionList, delegate (ItemDropInfo info)
        {
            UIManager.HideDropList();
            ExtendFuncHelper.TrySetActive(panel.dropTarget, false);
            panel.DoOption(info.subtype, rowData);
        }, panel.transform, gameObject, 220f, 30f);
    }
}
