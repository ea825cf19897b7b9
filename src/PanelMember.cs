/*
 * Shows the normal membership panel with the same layout as the high one: bonuses from privilege
 * row 1, gift items of recharge rows 1 and 2, the time left on a normal membership, and a
 * two-option quick buy. On iOS, Init hides the 7-day gift block and moves the 30-day block up.
 * InitView fills the static text once from Init, while OnShow reselects the second toggle and
 * refreshes the remaining time on every show. Purchases pass the row at _quick_index to
 * SdkManager.Pay.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelMember : BasePanel
{
    /// <summary>
    /// Gift slots per offer; each gift bag read by InitView must hold at least this many items.
    /// </summary>
    private static int GIFT_NUM = 3;

    private static int MEMBER_PRIVILEGE_ID = 1;

    private static int MEMBER_RECHARGE_7DAY_ID = 1;

    private static int MEMBER_RECHARGE_30DAY_ID = 2;

    #region component parameter
    #region Quick buy view

    /// <summary>
    /// Set from the clicked toggle's name suffix; the buy handler ignores it when it is not below
    /// _quick_data.Length.
    /// </summary>
    private int _quick_index;

    /// <summary>
    /// Entry 0 holds the MEMBER_RECHARGE_7DAY_ID row and entry 1 the MEMBER_RECHARGE_30DAY_ID row,
    /// the same order as Toggle_0 and Toggle_1.
    /// </summary>
    private TDRecharge[] _quick_data;

    public ToggleGroup quick_canvas;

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
    private GameObject m_7DayGiftHide;
    private GameObject m_30DayGiftMove;
    private GameObject[] m_7DayGiftObj = new GameObject[GIFT_NUM];
    private GameObject[] m_30DaysGiftObj = new GameObject[GIFT_NUM];
    #endregion
    #endregion
    public PanelMember()
    {
        SetPanelPrefabPath("UI/Member/PanelMember");
        AddPreLoadRes("UI/Member/PanelMember", EResType.UI);
        AddPreLoadRes("Atlas/Member", EResType.Atlas);

        int[] ids = new int[]
        {
            MEMBER_RECHARGE_7DAY_ID,
            MEMBER_RECHARGE_30DAY_ID,
        };

        _quick_data = new TDRecharge[ids.Length];
        
        for (int i = 0; i < _quick_data.Length; ++i)
        {
            // Looked up once in the constructor and reused for every price display and payment.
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

        // Only on iOS is the 7-day offer hidden and the 30-day block placed at local (0, 55, 0);
        // other platforms keep the prefab layout.
        if (Driver.m_platform == EnumPlatform.ios)
        {
            m_7DayGiftHide = m_tran.Find("reward/7day_gift").gameObject;
            ExtendFuncHelper.TrySetActive(m_7DayGiftHide, false);

            m_30DayGiftMove = m_tran.Find("reward/30day_gift").gameObject;
            m_30DayGiftMove.transform.localPosition = new Vector3(0, 55, 0);
        }

        // The 7-day slots are still looked up and filled on iOS; only their parent block is
        // inactive.
        for (int i = 0; i < GIFT_NUM; ++i)
        {
            string path7day = string.Format("reward/7day_gift/gift_item{0}", (i + 1).ToString());
            string path30day = string.Format("reward/30day_gift/gift_item{0}", (i + 1).ToString());
            m_7DayGiftObj[i] = m_tran.Find(path7day).gameObject;
            m_30DaysGiftObj[i] = m_tran.Find(path30day).gameObject;
        }

        // Runs after all lookups above, since it writes into those texts and slots.
        InitView();
    }

    override public void Update()
    {
    }

    override public void InitEvent()
    {
        int[] idsOnSale = new int[]
        {
            0, 1
        };

        // Hooks Toggle_0 and Toggle_1; the array's values are never read, only its length.
        for (int index = 0; index < idsOnSale.Length; ++index)
        {
            UGUIClickHandler.Get(quick_canvas.transform.Find("Toggle_" + index)).onPointerClick += OnToggleClick;
        }

        UGUIClickHandler.Get(m_tran.Find("quick_canvas/buy_btn")).onPointerClick += OnQuickBuyBtnClick;
    }

	override public void OnShow()
    {
        _quick_index = 0;
        Toggle toggle = quick_canvas.transform.Find("Toggle_1").GetComponent<Toggle>();
        toggle.isOn = true;
        // Sets _quick_index to 1, overriding the 0 above, and fills the price text; setting isOn
        // alone does not raise the click handler.
        OnToggleClick(toggle.gameObject, null);

        UpdateDays();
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
        // The digits after the last underscore become the index, e.g. Toggle_0 gives 0; a
        // non-numeric suffix makes Int32.Parse throw.
        _quick_index = Int32.Parse(target.name.Substring(target.name.LastIndexOf('_') + 1));
        // Beyond the two loaded rows a placeholder price is shown, and the out-of-range index
        // makes the buy button do nothing.
        if (_quick_index >= _quick_data.Length)
        {
            quick_cost_txt.text = "￥??????";
            return;
        }

        quick_cost_txt.text = string.Format("￥ {0}  ({1} д.)", _quick_data[_quick_index].PlatformCost, _quick_data[_quick_index].Guarantee);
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
        if (MemberManager.IsMember())
        {
            TimeSpan time = MemberManager.GetMemberRemainTime();

            // Whole days and hours only: 6 days 23 hours 59 minutes shows 6 and 23.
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
        // Each recharge row names its gift bag by GiftBagId, and items 0 to 2 of each bag fill the
        // slots.
        ConfigGiftBagLine glIdx999 = gift.GetLine(l7DayReward.GiftBagId);
        ConfigGiftBagLine glIdx8 = gift.GetLine(l30DayReward.GiftBagId);
        for (int i = 0; i < GIFT_NUM; ++i)
        {
            ResetGift(m_7DayGiftObj[i], glIdx999.GiftList[i], 7);
            ResetGift(m_30DaysGiftObj[i], glIdx8.GiftList[i], 30);
        }
    }

    /// <summary>
    /// Sets a slot's day label, loads the item's icon and resizes it to native size, then writes
    /// the item's display name, using the item row found by info.ID.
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
