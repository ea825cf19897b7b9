using UnityEngine.UI;

/// <summary>A row of PanelPCKeySetting: the action and the key it is bound to.</summary>
public class ItemPcKeyInfo : ItemRender
{
    Text m_txtAction;
    Text m_txtKey;

    public override void Awake()
    {
        m_txtAction = transform.Find("action").GetComponent<Text>();
        m_txtKey = transform.Find("key").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        ConfigBattlePcKeySettingLine line = data as ConfigBattlePcKeySettingLine;
        m_txtAction.text = line.Key;
        m_txtKey.text = GlobalBattleParams.singleton.GetPcKeyTextByKey(line.Key);
    }
}
