using System.Text;
using UnityEngine.UI;

/// <summary>
/// Hide-and-seek's round end: the hiders that stayed alive, each with the role they hid as.
/// The params are the winData of each of them.
/// </summary>
class PanelHideWin : BasePanel
{
    public class winData
    {
        public int id;
        public string name;
    }

    Text m_txtList;

    public PanelHideWin()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelHideWin");
        AddPreLoadRes("UI/Battle/PanelHideWin", EResType.UI);
    }

    public override void Init()
    {
        m_txtList = m_tran.Find("list").GetComponent<Text>();
    }

    public override void OnShow()
    {
        StringBuilder sb = new StringBuilder();
        if (m_params != null)
        {
            foreach (object param in m_params)
            {
                winData data = param as winData;
                if (data == null)
                    continue;
                ConfigItemLine role = ItemDataManager.GetItem(data.id);
                sb.AppendLine(role != null ? data.name + "  " + role.DispName : data.name);
            }
        }
        m_txtList.text = sb.ToString();
    }
}
