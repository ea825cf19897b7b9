/*
 * Drives a panel that shows four weapon-training slots and a title counting the speed-ups left
 * today. OnShow asks StrengthenModel for training info. When the train-info handler runs,
 * updateTrainDataByCMD builds the title, takes the model's train list, copies each trained
 * weapon's strength record into _train_strengthen_map, and then updateItemList fills the slots.
 * The stop-train handler opens PanelStrengthenDetail with the copies taken at the last info
 * update, so an info update must come before it to have any effect. The item new, update and
 * delete handlers all re-request the info through OnShow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class PanelStrengthenTrain : BasePanel
{
    /// <summary>
    /// Train slots taken from the model. It stays null until the first info update and is reset to
    /// null on hide, and while it is null every slot renders as an empty placeholder.
    /// </summary>
    private toc_player_weapon_train_info.train_info[] _traing_data;
    private Text _title_txt;
    private TrainingItemRender[] _item_list;
    /// <summary>
    /// Keyed by weapon id. It holds freshly built objects with four copied fields, so it keeps the
    /// values from the last info update rather than later model state.
    /// </summary>
    private Dictionary<int, p_weapon_strength_info_toc> _train_strengthen_map = new Dictionary<int, p_weapon_strength_info_toc>();

    public PanelStrengthenTrain()
      : base()
    {
        this.SetPanelPrefabPath("UI/Strengthen/PanelStrengthenTrain");
        this.AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        this.AddPreLoadRes("Atlas/Strengthen", EResType.Atlas);
        this.AddPreLoadRes("UI/Strengthen/PanelStrengthenTrain", EResType.UI);
    }

    public override void Init()
    {
        this._title_txt = this.m_tran.Find("title_txt").GetComponent<Text>();
        // The slot count is fixed at four, and the prefab is expected to hold children
        // grid/train_item_0 to grid/train_item_3.
        this._item_list = new TrainingItemRender[4];
        for (int index = 0; index < this._item_list.Length; ++index)
        {
            Transform child = this.m_tran.Find("grid/train_item_" + index.ToString());
            TrainingItemRender trainingItemRender = child.GetComponent<TrainingItemRender>();
            if ((UnityEngine.Object)trainingItemRender == (UnityEngine.Object)null)
                trainingItemRender = child.gameObject.AddComponent<TrainingItemRender>();
            // Each slot starts with null data until the first updateItemList call.
            trainingItemRender.SetData((object)null);
            this._item_list[index] = trainingItemRender;
        }
    }

    public override void InitEvent()
    {
    }

    private void updateTrainDataByCMD()
    {
        ConfigWeaponTrainQuicken config = ConfigManager.GetConfig<ConfigWeaponTrainQuicken>();
        int totalFreeQuickenTimes = config.GetTotalFreeQuickenTimes(PlayerSystem.roleData.vip_level);
        // Once used speed-ups reach the free allowance, the title switches to the paid count. For
        // example, with a free total of 3 and 3 used, the paid branch runs.
        if (Singleton<StrengthenModel>.Instance.training_data.quicken_times >= totalFreeQuickenTimes)
        {
            TDStrengthenTrainQuicken quickenUpper = config.GetQuickenUpper(PlayerSystem.roleData.vip_level);
            int num = 0;
            if (quickenUpper != null)
            {
                num = quickenUpper.Times;
                int times1 = num;
                // The paid cap grows by one for each expand item whose time_limit is still in the
                // future. For example, a cap of 5 with one active item gives 6, and with 4 used
                // the title shows 2.
                int times2 = TrainingItemRender.ExpandItem0 != null && (long)TrainingItemRender.ExpandItem0.time_limit > TimeUtil.GetNowTimeStamp() ? 1 : 0;
                num = times1 + times2;
                int times3 = num;
                int times4 = TrainingItemRender.ExpandItem1 != null && (long)TrainingItemRender.ExpandItem1.time_limit > TimeUtil.GetNowTimeStamp() ? 1 : 0;
                num = times3 + times4;
            }
            // With no paid-cap config for this VIP level, the title shows 0.
            this._title_txt.text = string.Format("Сегодня ускорений за деньги: {0}", (quickenUpper != null ? num - Singleton<StrengthenModel>.Instance.training_data.quicken_times : 0));
        }
        else
            this._title_txt.text = string.Format("Сегодня беспл. ускорений: {0}", (totalFreeQuickenTimes - Singleton<StrengthenModel>.Instance.training_data.quicken_times));
        this._traing_data = Singleton<StrengthenModel>.Instance.training_data.train_list;
        this._train_strengthen_map.Clear();
        for (int index = 0; this._traing_data != null && index < this._traing_data.Length; ++index)
        {
            // The slot's weapon code is looked up in the model's current strength data.
            p_weapon_strength_info_toc sstrengthenDataByCode = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._traing_data[index].weapon);
            p_weapon_strength_info_toc weapon_strength_info_toc = new p_weapon_strength_info_toc();
            weapon_strength_info_toc.weapon_id = sstrengthenDataByCode.weapon_id;
            weapon_strength_info_toc.state = sstrengthenDataByCode.state;
            weapon_strength_info_toc.level = sstrengthenDataByCode.level;
            weapon_strength_info_toc.cur_exp = sstrengthenDataByCode.cur_exp;
            p_weapon_strength_info_toc strengthenDataByCode = weapon_strength_info_toc;
            // If two slots train the same weapon id, the later slot's copy overwrites the earlier
            // one.
            this._train_strengthen_map[strengthenDataByCode.weapon_id] = strengthenDataByCode;
        }
        this.updateItemList();
    }

    public override void OnShow()
    {
        Singleton<StrengthenModel>.Instance.Tos_player_weapon_train_info();
    }

    private void updateItemList()
    {
        for (int index = 0; index < this._item_list.Length; ++index)
        {
            TrainingItemRender trainingItemRender = this._item_list[index];
            // Slots past the end of the train list get a placeholder whose 1-based index is the
            // slot position plus one, with weapon 0. Slot 2, for example, gets index 3.
            if (this._traing_data != null && index < this._traing_data.Length)
                trainingItemRender.SetData((object)this._traing_data[index]);
            else
                trainingItemRender.SetData((object)new toc_player_weapon_train_info.train_info()
                {
                    index = index + 1,
                    weapon = 0
                });
        }
    }

    public override void OnHide()
    {
        // Clearing the data before updateItemList turns all four slots back into placeholders.
        this._traing_data = (toc_player_weapon_train_info.train_info[])null;
        this.updateItemList();
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelStrengthen>();
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    private void Toc_player_weapon_train_info(toc_player_weapon_train_info data)
    {
        this.updateTrainDataByCMD();
    }

    private void Toc_player_stop_weapon_train(toc_player_stop_weapon_train data)
    {
        toc_player_weapon_train_info.train_info train_info = (toc_player_weapon_train_info.train_info)null;
        for (int index = 0; this._traing_data != null && index < this._traing_data.Length; ++index)
        {
            // The match uses the index field carried by the message, not the array position.
            if (this._traing_data[index].index == data.index)
            {
                train_info = this._traing_data[index];
                break;
            }
        }
        // Weapon 0 marks an empty placeholder, so no detail panel opens for it.
        if (train_info != null && train_info.weapon != 0)
        {
            p_weapon_strength_info_toc strengthenInfoToc = (p_weapon_strength_info_toc)null;
            this._train_strengthen_map.TryGetValue(train_info.weapon, out strengthenInfoToc);
            if (strengthenInfoToc != null)
                UIManager.ShowPanel<PanelStrengthenDetail>(new object[3]
                {
          (object) ItemDataManager.GetItem((int) train_info.weapon),
          (object) data,
          (object) strengthenInfoToc
                });
        }
        // Training info is re-requested whether or not the detail panel opened, so the slots
        // refresh.
        Singleton<StrengthenModel>.Instance.Tos_player_weapon_train_info();
    }

    private void Toc_item_new(toc_item_new data)
    {
        // OnShow only sends the info request, so any inventory change refreshes the slots through
        // the info handler.
        this.OnShow();
    }

    private void Toc_item_update(toc_item_update data)
    {
        this.OnShow();
    }

    private void Toc_item_del(toc_item_del dtat)
    {
        this.OnShow();
    }
}
