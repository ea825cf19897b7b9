using UnityEngine.UI;

/// <summary>A row of PanelServerList: the server's name and load, as the login panel shows the picked one.</summary>
public class ItemServerInfo : ItemRender
{
    Text m_txtName;
    Text m_txtStatus;

    public override void Awake()
    {
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtStatus = transform.Find("status").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        TDServerListData server = data as TDServerListData;
        m_txtName.text = server.ServerName;
        // Tag 1 is maintenance, 2 busy, 3 full; any other value shows as light load.
        m_txtStatus.text = server.Tag == 1 ? "Защита" : server.Tag == 2 ? "Тесно" : server.Tag == 3 ? "Полно" : "Легко";
    }
}
