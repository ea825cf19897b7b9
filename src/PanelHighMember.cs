/*
 * Shows the high membership panel: its privilege bonuses, the gift items of recharge rows 3 and 4,
 * the time left on a high membership, and a two-option quick buy. The constructor loads those two
 * rows into _quick_data, and Init binds every text and gift object from the prefab before filling
 * the static content once through InitView. Each OnShow selects the second toggle, which sets
 * _quick_index and the price text, and then refreshes the remaining time from MemberManager.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelHighMember : BasePanel
{
    /// <summary>
    /// Number of gift slots per offer; InitView reads this many entries from each gift bag, so a
    /// bag needs at least three items.
    /// </summary>
    private static int GIFT_NUM = 3;

    private static int MEMBER_PRIVILEGE_ID = 2;

    private static int MEMBER_RECHARGE_7DAY_ID = 3;

    private static int MEMBER_RECHARGE_30DAY_ID = 4;

    #region component parameter
    #region Quick buy view

    /// <summary>
    /// Index into _quick_data parsed from the clicked toggle's name; OnQuickBuyBtnClick only pays
    /// when it is below the array length.
    /// </summary>
    private int _quick_index;

    /// <summary>
    /// Kept in the order of the ids array: entry 0 is the MEMBER_RECHARGE_7DAY_ID row and entry 1
    /// the MEMBER_RECHARGE_30DAY_ID row, matching Toggle_0 and Toggle_1.
    /// </summary>
    private TDRecharge[] _quick_data;
    public ToggleGroup quick_canvas;

    //two package price txt field
    public Text quick_cost_txt;

    #endregion
    #region Member privilege view
    //remain time
    private Text m_txtRemainTime;

    //coin addition
    private Text m_txtCoinAdd;

    //honor addition
    private Text m_txtHonorAdd;

    //exp addition
    private Text m_txtExpAdd;

    //dimond addition
    private Text m_txtDiamondAdd;

    //trainning addition
    private Text m_txtTrainningAdd;

    //trainning effect addition
    private Text m_txtTrainningEffect;

    //reward item prefab and txt
    private GameObject[] m_7DayGiftObj = new GameObject[GIFT_NUM];
    private GameObject[] m_30DaysGiftObj = new GameObject[GIFT_NUM];
    #endregion
    #endregion
    public PanelHighMember()
    {
        SetPanelPrefabPath("UI/Member/PanelHighMember");
        AddPreLoadRes("UI/Member/PanelHighMember", EResType.UI);
        AddPreLoadRes("Atlas/Member", EResType.Atlas);

        int[] ids = new int[]
        {
            MEMBER_RECHARGE_7DAY_ID,
            MEMBER_RECHARGE_30DAY_ID
        };

        _quick_data = new TDRecharge[ids.Length];

        for (int i = 0; i < _quick_data.Length; ++i)
        {
            // Rows are fetched here once per panel instance and reused by every price update and
            // purchase.
            _quick_data[i] = ConfigManager.GetConfig<ConfigRecharge>().GetLine(ids[i]);
        }
    }

    override public void Init()
    {
        quick_canvas = m_tran.Find("quick_canvas").GetComponent<ToggleGroup>();
        quick_cost_txt = m_tran.Find("quick_canvas/buy_btn/Text").GetComponent<Text>();
        m_txtRemainTime = m_tran.Find("remain_time/time_value").GetComponent<Text>();
        m_txtCoinAdd = m_tran.Find("privilege/content/coin_add/value").GetComponent<Text>();
        m_txtHonorAdd = m_tran.Find("privilege/content/honor_add/value").GetComponent<Text>();
        m_txtExpAdd = m_tran.Find("privilege/content/exp_add/value").GetComponent<Text>();
        m_txtDiamondAdd = m_tran.Find("privilege/content/diamond_add/value").GetComponent<Text>();
        m_txtTrainningAdd = m_tran.Find("privilege/content/trainning_add/value1").GetComponent<Text>();
        m_txtTrainningEffect = m_tran.Find("privilege/content/trainning_add/value2").GetComponent<Text>();

        // Slot children are numbered from 1, so i = 0 looks up gift_item1 under each reward block.
        for (int i = 0; i < GIFT_NUM; ++i)
        {
            string path7day = string.Format("reward/7day_gift/gift_item{0}", (i + 1).ToString());
            string path30day = string.Format("reward/30day_gift/gift_item{0}", (i + 1).ToString());
            m_7DayGiftObj[i] = m_tran.Find(path7day).gameObject;
            m_30DaysGiftObj[i] = m_tran.Find(path30day).gameObject;
        }

        InitView();
    }

    override public void Update()
    {

    }

    override public void InitEvent()
    {
        // Only the length of this array matters: it hooks Toggle_0 and Toggle_1 to OnToggleClick.
        int[] idsOnSale = new int[]
        {
            0, 1
        };

        for (int index = 0; index < idsOnSale.Length; ++index)
        {
            UGUIClickHandler.Get(quick_canvas.transform.Find("Toggle_" + index)).onPointerClick += OnToggleClick;
        }

        UGUIClickHandler.Get(m_tran.Find("quick_canvas/buy_btn")).onPointerClick += OnQuickBuyBtnClick;
    }

    void OnQuickBuyBtnClick(GameObject target, PointerEventData eventData)
    {
        TDRecharge recharge = _quick_index < _quick_data.Length ? _quick_data[_quick_index] : null;
        if (recharge != null)
        {
            SdkManager.Pay(recharge.ID, 1);
        }
    }

    void OnToggleClick(GameObject target, PointerEventData eventData)
    {
        // The index is the text after the last underscore of the clicked object's name, e.g.
        // Toggle_1 gives 1; a name without a numeric suffix makes Int32.Parse throw.
        _quick_index = Int32.Parse(target.name.Substring(target.name.LastIndexOf('_') + 1));
        // Index 2 or more has no loaded row, so a placeholder price is shown and _quick_index
        // stays out of range, which the buy handler then ignores.
        if (_quick_index >= _quick_data.Length)
        {
            quick_cost_txt.text = "￥??????";
            return;
        }

        quick_cost_txt.text = string.Format("￥ {0}  ({1} д.)", _quick_data[_quick_index].PlatformCost, _quick_data[_quick_index].Guarantee);
    }

    override public void OnShow()
    {
        // The OnToggleClick call below overwrites this with 1, the index parsed from Toggle_1, so
        // the price shown is the second offer's.
        _quick_index = 0;
        Toggle toggle = quick_canvas.transform.Find("Toggle_1").GetComponent<Toggle>();
        toggle.isOn = true;
        // Called directly because setting isOn does not raise the pointer-click handler; eventData
        // is null and not read.
        OnToggleClick(toggle.gameObject, null);

        UpdateDays();
    }

    override public void OnHide()
    {
    }

    override public void OnBack()
    {
    }

    override public void OnDestroy()
    {
    }

    //update view of member remain days
    protected void UpdateDays()
    {
        if (MemberManager.IsHighMember())
        {
            TimeSpan time = MemberManager.GetHighMemberRemainTime();

            // Only whole days and hours are shown: 2 days 5 hours 40 minutes displays 2 and 5.
            m_txtRemainTime.text = string.Format("{0} д. {1} час.", time.Days, time.Hours);
        }
        else
        {
            m_txtRemainTime.text = "0 д. 0 час.";
        }
    }

    //init view
    protected void InitView()
    {
        ConfigMemberPrivilege privilege = ConfigManager.GetConfig<ConfigMemberPrivilege>();
        ConfigMemberPrivilegeLine lPrivilege = privilege.GetLine(MEMBER_PRIVILEGE_ID);
        m_txtCoinAdd.text = lPrivilege.Coin + "%";
        m_txtHonorAdd.text = lPrivilege.Medal + "%";
        m_txtExpAdd.text = lPrivilege.Exp + "%";
        m_txtDiamondAdd.text = string.Format("{0} алм. в день", lPrivilege.Diamond);
        m_txtTrainningAdd.text = string.Format("Открыть тренировку на {0} час.", lPrivilege.TrainHour.ToString());
        m_txtTrainningEffect.text = string.Format("Максимальный {0}% эффект тренировки", lPrivilege.MaxTrain.ToString());

        ConfigRecharge recharge = ConfigManager.GetConfig<ConfigRecharge>();
        TDRecharge l7DayReward = recharge.GetLine(MEMBER_RECHARGE_7DAY_ID);
        TDRecharge l30DayReward = recharge.GetLine(MEMBER_RECHARGE_30DAY_ID);

        ConfigGiftBag gift = ConfigManager.GetConfig<ConfigGiftBag>();
        // Each recharge row points to a gift bag through GiftBagId, and the first three items of
        // each bag fill the slots.
        ConfigGiftBagLine glIdx999 = gift.GetLine(l7DayReward.GiftBagId);
        ConfigGiftBagLine glIdx8 = gift.GetLine(l30DayReward.GiftBagId);
        for (int i = 0; i < GIFT_NUM; ++i)
        {
            ResetGift(m_7DayGiftObj[i], glIdx999.GiftList[i], 7);
            ResetGift(m_30DaysGiftObj[i], glIdx8.GiftList[i], 30);
        }
    }

    /// <summary>
    /// Fills one gift slot: the day count label, the item's icon resized to its sprite's native
    /// size, and the item's display name, all taken from ItemDataManager by info.ID.
    /// </summary>
    protected void ResetGift(GameObject item, ItemInfo info, int day)
    {
        //day
        item.transform.FindChild("day").GetComponent<Text>().text = day + "д.";

        //item icon
        ConfigItemLine itemLine = ItemDataManager.GetItem(info.ID);

        Image imgIcon = item.transform.FindChild("item_icon").GetComponent<Image>();
        ExtendFuncHelper.SetSprite(imgIcon, ResourceManager.LoadIcon(itemLine.Icon), itemLine.SubType);
        imgIcon.SetNativeSize();

        //item name
        item.transform.FindChild("name").GetComponent<Text>().text = itemLine.DispName;
    }
}
