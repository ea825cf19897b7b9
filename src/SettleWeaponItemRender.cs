/*
 * Shows one weapon on the settlement screen with the experience it gained, its strengthen level
 * and state, its durability and its repair cost. OnSetData resolves the depot item from the int
 * array it receives, reads the weapon's strengthen data and sets both experience bars to the value
 * before the gain. Update then grows the new bar to the value after the gain over EXP_FILL_TIME
 * seconds and calls PanelSettle.PopWeaponLevelup once that time has passed. The fix button sends a
 * repair request for the stored item.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class SettleWeaponItemRender : ItemRender
{
    const float EXP_FILL_TIME = 0.5f; // 经验条填补时间
    /// <summary>
    /// MAX_STATE also sets how many state icons Awake looks up, state_ico_0 to state_ico_2.
    /// </summary>
    const uint MAX_STATE = 3;
    const uint MAX_LEVEL = 9;

    private int[] _data;
    private p_item _item;
    private Image _item_img;
    private Text _name_txt;
    private Image[] _state_list;
    private Text _exp_txt;
    private Text m_tipText;
    private Image _exp_new;
    private Image _exp_old;
    private Text _lvl_txt;
    /// <summary>
    /// MaxValue marks a fill that has not started; the first Update that gets past its checks
    /// replaces it with the current time.
    /// </summary>
    private float _exp_fill_start_time = float.MaxValue;
    private float _exp_fill_new_value;
    private Text m_txtCost;
    private Button m_btnFix;
    private Image m_imgDurability;
    private Image m_imgBroken;
    private TDStrengthenLevel upgrade_info;
    private UIEffect m_effect;

    

    public override void Awake()
    {
        Transform root = transform;
        _item_img = root.Find("item_img").GetComponent<Image>();
        _name_txt = root.Find("name_txt").GetComponent<Text>();
        _exp_txt = root.Find("exp_txt").GetComponent<Text>();
        _exp_new = root.Find("exp_new").GetComponent<Image>();
        _exp_old = root.Find("exp_old").GetComponent<Image>();
        _lvl_txt = root.Find("lvl_txt").GetComponent<Text>();

        m_txtCost = root.Find("txtCost").GetComponent<Text>();

        m_tipText = root.Find("tips_txt").GetComponent<Text>();

        m_btnFix = root.Find("btnFix").GetComponent<Button>();

        m_imgDurability = root.Find("imgDurability/value").GetComponent<Image>();
        m_imgBroken = transform.Find("imgDurability/imgBroken").GetComponent<Image>();

        UGUIClickHandler.Get(m_btnFix.gameObject).onPointerClick += OnBtnFixClick;

        _state_list = new Image[MAX_STATE];
        for (int i = 0; i < _state_list.Length; i++)
        {
            _state_list[i] = transform.Find("state_ico_" + i).GetComponent<Image>();
        }
    }

    void OnBtnFixClick(GameObject target, PointerEventData eventData)
    {
        // Durability runs from 0 to 200, so a fully repaired item sends no request.
        if (_item == null || _item.durability == 200)
        {
            return;
        }

        NetLayer.Send(new tos_player_repair_weapons()
        {
            weapon_uids = new int[]{ _item.uid }
        });
    }

    protected override void OnSetData(object data)
    {
        // Data layout: [0] item id, [1] experience gained, optional [2] item uid; a nonzero uid is
        // looked up first.
        _data = data as int[];

        if (_data.Length > 2 && _data[2] != 0)
        {
            _item = ItemDataManager.GetDepotItemByUid(_data[2]);
        }
        else
        {
            _item = ItemDataManager.GetDepotItem(_data[0]);
        }


        // Without an item the row keeps what it showed before.
        if (_item == null)
        {
            Logger.Error("settle weapon item null, data len:" + _data.Length + ",[0]:" + _data[0] + ",[1]:" + _data[1]);            
            if (_data.Length > 2 && _data[2] != 0)
            {
                Logger.Error("settle weapon item null, data[2]:" + _data[2]);
            }

            return;
        }

        int item_id = _item.item_id;
        ConfigItemWeaponLine config = ItemDataManager.GetItem(item_id) as ConfigItemWeaponLine;
        ExtendFuncHelper.SetSprite(_item_img, ResourceManager.LoadIcon(config.Icon), config.SubType);

        _item_img.SetNativeSize();
        _name_txt.text = config.DispName;
        int repairPrice = int.Parse(Util.GetCfgStrByLang(config.RepairPrice));      
        // The cost is missing durability times the configured unit price: durability 150 with
        // price 3 costs 150.
        m_txtCost.text = _item != null ? ((200 - _item.durability) * repairPrice).ToString() : 0.ToString();

        p_weapon_strength_info_toc pdat = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(config.ID);
        // The info for the next level gives the experience needed; the target fill is current
        // experience over that need, so 600 of 1000 gives 0.6.
        upgrade_info = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStrengthenLevelInfo(pdat.level + 1, pdat.state, config.StrengthenGroup);

        _exp_fill_new_value = upgrade_info != null && upgrade_info.NeedExp > 0 ? pdat.cur_exp * 1.0f / (float)upgrade_info.NeedExp : 1.0f;

        // The old bar shows the experience before this match: 600 current with 200 gained gives
        // 0.4. If the gain is at least the current experience, the old bar starts empty.
        if (pdat.cur_exp <= _data[1])
        {
            _exp_old.fillAmount = 0;
        }
        else
        {
            _exp_old.fillAmount = upgrade_info != null && upgrade_info.NeedExp > 0 ? (pdat.cur_exp - _data[1]) * 1.0f / (float)upgrade_info.NeedExp : 1.0f;
        }

        m_tipText.text = "";
        if (pdat.cur_exp <= 0)
        {
            _exp_txt.text = "+" + 0;
        }
        else
        {
            _exp_txt.text = "+" + _data[1];
        }
        _exp_new.fillAmount = _exp_old.fillAmount;


        // The effect is hidden on each call and replayed only when the next level needs no
        // experience, in which case the bar is full and the tip text is set.
        if (m_effect != null)
        {
            m_effect.Hide();
        }
        // 武器达到最高等级后
        if (upgrade_info != null && upgrade_info.NeedExp == 0)
        {
            if (m_effect == null)
            {
                m_effect = UIEffect.ShowEffect(m_tipText.transform, "UI_jiesuan_shanguang", new Vector2(-3, 1));
            }
            else
            {
                m_effect.Play();
            }
            m_tipText.text = "Модернизируется";
            _exp_new.fillAmount = 1f;
        }

        // At the top state and level the max tip replaces the other tip and the effect stays
        // hidden.
        if (pdat != null && pdat.state == MAX_STATE && pdat.level == MAX_LEVEL)
        {
            m_tipText.text = "Макс. ур";
            _exp_new.fillAmount = 1f;
            if (m_effect != null)
            {
                m_effect.Hide();
            }
        }

        m_imgDurability.fillAmount = _item != null ? 1.0f * _item.durability / 200 : 0;
        ExtendFuncHelper.TrySetActive(m_imgBroken.gameObject, _item != null && _item.durability == 0);

        _lvl_txt.text = string.Format("{0} ур", pdat.level);


        for (int i = 0; i < _state_list.Length; i++)
        {
            // Icons below the current state are white and the rest black; all are shown only while
            // strengthening is open.
            _state_list[i].color = (i < pdat.state ? Color.white : Color.black);
            ExtendFuncHelper.TrySetActive(_state_list[i].gameObject, PanelStrengthenMain.IsStrengthenOpen);
        }
    }

    void Update()
    {
        // Update does nothing without upgrade info or when the next level needs no experience, so
        // the bar stays as OnSetData left it.
        if(upgrade_info == null)
        {
            return;
        }
        if (upgrade_info!=null&&upgrade_info.NeedExp == 0)
        {
            return;
        }
        if (_exp_fill_start_time > Time.realtimeSinceStartup)
        {
            _exp_fill_start_time = Time.realtimeSinceStartup;
        }
        float delay_time = Time.realtimeSinceStartup - _exp_fill_start_time;
        if (delay_time >= EXP_FILL_TIME)
        {
            _exp_new.fillAmount = _exp_fill_new_value;
        }
        else if(delay_time.CompareTo(.0f) <= 0)
        {
            _exp_new.fillAmount = _exp_old.fillAmount;
        }
        else
        {
            // The fill is linear: 0.25 s into a 0.4 to 0.6 fill gives 0.4 + 0.2 × 0.25 / 0.5 =
            // 0.5.
            _exp_new.fillAmount = _exp_old.fillAmount + (_exp_fill_new_value - _exp_old.fillAmount) * delay_time / EXP_FILL_TIME;
        }

        // Once the fill time has passed, this call repeats on every later frame.
        if (delay_time >= EXP_FILL_TIME)
        {
            PanelSettle.PopWeaponLevelup();
        }
    }
}
