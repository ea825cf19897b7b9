/*
 * Dialog for choosing the relationship titles when inviting a player to the clan. OnShow reads the
 * target id and name from its params and preselects relationship 1. The drop list offers each
 * ConfigFamilyTitle line plus a custom entry with id 999, and ChangeRelativeByOption switches
 * between fixed title labels and free-text inputs. Confirm sends tos_family_add_family at once
 * when item 5038 is in the depot, otherwise after a price confirmation. Custom titles are sent
 * only if the word filter leaves them unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelFamilyAdd : BasePanel
{
    /// <summary>
    /// Mirrors the literals 1 and 999 used below for the default option and the custom option.
    /// </summary>
    private enum Relationship
    {
        START = 1,
        DIY = 999
    }

    private GameObject _btnSwap;

    /// <summary>
    /// Either a ConfigFamilyTitle ID or 999 for custom titles. SendReq branches on it.
    /// </summary>
    private int _currentRelationship;

    private InputField _myRelativeInput;

    private Text _myRelativeName;

    private long _playerId;

    private string _playerName;

    private ItemDropInfo[] _relationDropOption;

    private Text _relativeNameTxt;

    private Text _targetNameTxt;

    private InputField _targetRelativeInput;

    private Text _targetRelativeName;

    public GameObject dropTarget;

    public PanelFamilyAdd()
    {
        SetPanelPrefabPath("UI/Family/PanelFamilyAdd");
        AddPreLoadRes("UI/Family/PanelFamilyAdd", EResType.UI);
        AddPreLoadRes("Atlas/Family", EResType.Atlas);
    }

    public override void Init()
    {
        _targetNameTxt = m_tran.Find("target/name").GetComponent<Text>();
        _relativeNameTxt = m_tran.Find("option/btnOption/relative").GetComponent<Text>();
        _myRelativeName = m_tran.Find("myrelative/Text").GetComponent<Text>();
        _targetRelativeName = m_tran.Find("target_relative/Text").GetComponent<Text>();
        _btnSwap = m_tran.Find("BtnSwap").gameObject;
        _myRelativeInput = m_tran.Find("myrelative/InputField").GetComponent<InputField>();
        ExtendFuncHelper.AddMissingComponent<InputFieldFix>(m_tran.Find("myrelative/InputField").gameObject);
        _targetRelativeInput = m_tran.Find("target_relative/InputField").GetComponent<InputField>();
        ExtendFuncHelper.AddMissingComponent<InputFieldFix>(m_tran.Find("target_relative/InputField").gameObject);
        dropTarget = m_tran.Find("dropTarget").gameObject;
        var titleConfig = ConfigManager.GetConfig<ConfigFamilyTitle>();
        // One extra element at the end holds the custom entry.
        _relationDropOption = new ItemDropInfo[titleConfig.m_dataArr.Length + 1];
        for (int i = 0; i < titleConfig.m_dataArr.Length; ++i)
        {
            ItemDropInfo option = new ItemDropInfo();
            // The ID is stored as text and parsed back by ChangeRelativeByOption.
            option.subtype = titleConfig.m_dataArr[i].ID.ToString();
            option.type = "Relationship";
            option.label = titleConfig.m_dataArr[i].Name;
            _relationDropOption[i] = option;
        }
        _relationDropOption[_relationDropOption.Length - 1] = new ItemDropInfo
        {
            type = "Relationship",
            subtype = 999.ToString(),
            label = "Настроить"
        };
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("close").gameObject).onPointerClick += OnClkClose;
        UGUIClickHandler.Get(_btnSwap).onPointerClick += SwapRelative;
        UGUIClickHandler.Get(m_tran.Find("BtnConfirm")).onPointerClick += OnClickConfirm;
        UGUIClickHandler.Get(m_tran.Find("option/btnOption")).onPointerClick += ShowDropList;
        UGUIClickHandler.Get(dropTarget).onPointerClick += OnDropClick;
    }

    public override void OnShow()
    {
        // With any other param count, the id and name from the previous showing are kept.
        if (m_params.Length == 2)
        {
            _playerId = (long)m_params[0];
            _playerName = (string)m_params[1];
        }
        ExtendFuncHelper.TrySetActive(dropTarget, false);
        _targetNameTxt.text = _playerName;
        // Each showing resets to relationship 1, so config must contain a line with ID 1.
        _currentRelationship = 1;
        ChangeRelativeByOption(1.ToString());
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
    }

    protected void OnClkClose(GameObject target, PointerEventData eventData)
    {
        HidePanel();
    }

    /// <summary>
    /// Only the displayed labels are exchanged. SendReq reads these labels for fixed titles, so the
    /// swapped order is what gets sent.
    /// </summary>
    private void SwapRelative(GameObject target, PointerEventData eventData)
    {
        string myName = _myRelativeName.text;
        _myRelativeName.text = _targetRelativeName.text;
        _targetRelativeName.text = myName;
    }

    private void OnDropClick(GameObject target, PointerEventData eventData)
    {
        UIManager.HideDropList();
        ExtendFuncHelper.TrySetActive(dropTarget, false);
    }

    private void ShowDropList(GameObject target, PointerEventData eventData)
    {
        ExtendFuncHelper.TrySetActive(dropTarget, true);
        UIManager.ShowDropList(_relationDropOption, ItemClickHandler, m_tran, target.transform, new Vector2(0f, -15f), UIManager.Direction.Down, 116f, 30f, UIManager.DropListPattern.Normal);
    }

    private void ItemClickHandler(ItemDropInfo info)
    {
        ExtendFuncHelper.TrySetActive(dropTarget, false);
        ChangeRelativeByOption(info.subtype);
    }

    private void ChangeRelativeByOption(string subType)
    {
        // Resets to the fixed-title layout; the custom branch below flips it.
        ExtendFuncHelper.TrySetActive(_myRelativeName.gameObject, true);
        ExtendFuncHelper.TrySetActive(_targetRelativeName.gameObject, true);
        ExtendFuncHelper.TrySetActive(_myRelativeInput.gameObject, false);
        ExtendFuncHelper.TrySetActive(_targetRelativeInput.gameObject, false);
        ExtendFuncHelper.TrySetActive(_btnSwap, true);
        // Every subtype comes from an ID or 999 converted to text, so it parses.
        int relationId = int.Parse(subType);
        if (relationId != 999)
        {
            ConfigFamilyTitle titleConfig = ConfigManager.GetConfig<ConfigFamilyTitle>();
            ConfigFamilyTitleLine titleLine = titleConfig.GetLine(relationId);
            // Only the first entry of each title array is used.
            _myRelativeName.text = titleLine.FromTitle[0];
            _targetRelativeName.text = titleLine.ToTitle[0];
            _relativeNameTxt.text = titleLine.Name;
            _currentRelationship = titleLine.ID;
        }
        else
        {
            ExtendFuncHelper.TrySetActive(_myRelativeName.gameObject, false);
            ExtendFuncHelper.TrySetActive(_targetRelativeName.gameObject, false);
            _relativeNameTxt.text = "Настроить";
            ExtendFuncHelper.TrySetActive(_myRelativeInput.gameObject, true);
            ExtendFuncHelper.TrySetActive(_targetRelativeInput.gameObject, true);
            ExtendFuncHelper.TrySetActive(_btnSwap, false);
            _currentRelationship = 999;
        }
    }

    private void SendReq()
    {
        if (_currentRelationship != 999)
        {
            // Fixed titles are sent as the labels currently shown, including any swap.
            NetLayer.Send(new tos_family_add_family
            {
                id = _playerId,
                from_relative = _myRelativeName.text,
                to_relative = _targetRelativeName.text
            });
        }
        else
        {
            string fromRelative = WordFiterManager.Fiter(_myRelativeInput.text);
            string toRelative = WordFiterManager.Fiter(_targetRelativeInput.text);
            // Any change made by the filter counts as a blocked word. The panel stays open so the
            // player can retype.
            if (fromRelative != _myRelativeInput.text || toRelative != _targetRelativeInput.text)
            {
                TipsManager.Instance.showTips("В названии есть блокированные слова, введи снова", default(Vector4), default(Vector2), 3);
                return;
            }
            NetLayer.Send(new tos_family_add_family
            {
                id = _playerId,
                from_relative = fromRelative,
                to_relative = toRelative
            });
        }
        // Reached only after a request has been sent.
        HidePanel();
    }

    private void OnClickConfirm(GameObject target, PointerEventData eventData)
    {
        // If the depot has item 5038, the request is sent with no prompt.
        if (ItemDataManager.IsDepotHas(5038))
        {
            SendReq();
            return;
        }
        ConfigMallLine mallLine = ConfigManager.GetConfig<ConfigMall>().GetMallLine(5038, 0);
        ItemMallPrice[] prices = mallLine.Price;
        int price = 0;
        string moneyName = string.Empty;
        // Takes the price of the entry whose time is 1. If several match the last wins, and if
        // none match the price stays 0.
        for (int i = 0; i < prices.Length; ++i)
        {
            if (prices[i].time == 1f)
            {
                price = prices[i].price;
            }
        }
        // Money types not listed here leave the currency name empty.
        if (mallLine.MoneyType == EnumMoneyType.ALL)
        {
            moneyName = "Деньги";
        }
        else if (mallLine.MoneyType == EnumMoneyType.DIAMOND)
        {
            moneyName = "Алмазы";
        }
        else if (mallLine.MoneyType == EnumMoneyType.COIN)
        {
            moneyName = "Монет";
        }
        else if (mallLine.MoneyType == EnumMoneyType.MEDAL)
        {
            moneyName = "Ордена";
        }
        else if (mallLine.MoneyType == EnumMoneyType.EVENTCOIN_002)
        {
            moneyName = "гиацинт";
        }
        // Confirming calls the same SendReq used when the item is already owned.
        UIManager.ShowTipPanel("Мало карт Клана, потратить напрямую" + moneyName + price + "Отправить приглашение?", SendReq);
    }
}
