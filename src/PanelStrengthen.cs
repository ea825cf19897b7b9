using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Weapon strengthening: the player's depot weapons, one entry a weapon, with their strengthen data
/// asked of the server on each show. A pick opens that weapon's PanelStrengthenDetail, the train
/// button PanelStrengthenTrain; back leads to the hall.
/// </summary>
public class PanelStrengthen : BasePanel
{
    private DataGrid m_weaponGrid;

    public PanelStrengthen()
    {
        SetPanelPrefabPath("UI/Strengthen/PanelStrengthen");
        AddPreLoadRes("UI/Strengthen/PanelStrengthen", EResType.UI);
        AddPreLoadRes("Atlas/Strengthen", EResType.Atlas);
    }

    public override void Init()
    {
        m_weaponGrid = m_tran.Find("weapon_list/content").gameObject.AddComponent<DataGrid>();
        m_weaponGrid.SetItemRender(m_tran.Find("weapon_list/content/item").gameObject, typeof(TrainItemSelectRender));
        m_weaponGrid.autoSelectFirst = false;
        m_weaponGrid.onItemSelected = OnWeaponSelected;
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("train_btn")).onPointerClick += OnTrainBtnClick;
    }

    public override void OnShow()
    {
        Singleton<StrengthenModel>.Instance.Tos_player_weapon_strengthen_data();
        // A weapon held twice (a timed copy beside a permanent one) is listed once.
        List<p_item> weapons = new List<p_item>();
        List<int> weaponIds = new List<int>();
        p_item[] equips = ItemDataManager.GetDepotItemsByType(GameConst.ITEM_TYPE_EQUIP, "ALL");
        for (int i = 0; i < equips.Length; i++)
        {
            if (ItemDataManager.GetItemWeapon(equips[i].item_id) != null && !weaponIds.Contains(equips[i].item_id))
            {
                weapons.Add(equips[i]);
                weaponIds.Add(equips[i].item_id);
            }
        }
        m_weaponGrid.Data = weapons.ToArray();
    }

    private void OnWeaponSelected(object renderData)
    {
        p_item item = renderData as p_item;
        ConfigItemWeaponLine weapon = item != null ? ItemDataManager.GetItemWeapon(item.item_id) : null;
        if (weapon != null)
        {
            UIManager.ShowPanel<PanelStrengthenDetail>(new object[] { weapon });
        }
    }

    private void OnTrainBtnClick(GameObject target, PointerEventData eventData)
    {
        UIManager.ShowPanel<PanelStrengthenTrain>();
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }
}
