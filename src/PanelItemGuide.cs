using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Where to get a material (PanelWeaponUpgrade opens it with [ItemInfo consume]): the material's icon
/// and name, owned against needed, its description as the way to get it, and a go button to the page
/// its line names (GetMethodGoto, as the strengthen detail goes), shown only when there is one.
/// </summary>
public class PanelItemGuide : BasePanel
{
    private string m_goto;
    private Image m_itemImg;
    private Text m_nameTxt;
    private Text m_numTxt;
    private Text m_descTxt;
    private GameObject m_goBtn;

    public PanelItemGuide()
    {
        SetPanelPrefabPath("UI/Strengthen/PanelItemGuide");
        AddPreLoadRes("UI/Strengthen/PanelItemGuide", EResType.UI);
    }

    public override void Init()
    {
        m_itemImg = m_tran.Find("frame/item_img").GetComponent<Image>();
        m_nameTxt = m_tran.Find("frame/name_txt").GetComponent<Text>();
        m_numTxt = m_tran.Find("frame/num_txt").GetComponent<Text>();
        m_descTxt = m_tran.Find("frame/desc_txt").GetComponent<Text>();
        m_goBtn = m_tran.Find("frame/btnGo").gameObject;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_goBtn).onPointerClick += OnGoBtnClick;
        UGUIClickHandler.Get(m_tran.Find("frame/btnClose")).onPointerClick += delegate { HidePanel(); };
    }

    public override void OnShow()
    {
        ItemInfo consume = HasParams() ? m_params[0] as ItemInfo : null;
        ConfigItemLine item = consume != null ? ItemDataManager.GetItem(consume.ID) : null;
        if (item == null)
        {
            HidePanel();
            return;
        }
        p_item owned = ItemDataManager.GetDepotItem(item.ID);
        ExtendFuncHelper.SetSprite(m_itemImg, ResourceManager.LoadIcon(item.Icon), item.SubType);
        m_nameTxt.text = item.DispName;
        m_numTxt.text = (owned != null ? owned.item_cnt : 0) + "/" + consume.cnt;
        m_descTxt.text = item.Desc;
        ConfigItemWeaponLine weapon = item as ConfigItemWeaponLine;
        m_goto = weapon != null ? Util.GetCfgStrByLang(weapon.GetMethodGoto) : "";
        ExtendFuncHelper.TrySetActive(m_goBtn, !string.IsNullOrEmpty(m_goto));
    }

    private void OnGoBtnClick(GameObject target, PointerEventData eventData)
    {
        HidePanel();
        UIManager.GotoPanel(m_goto);
    }
}
