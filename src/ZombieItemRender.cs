/*
 * Fills one list cell with a zombie role's image, name and lock state, plus a buy button with
 * price and currency icon when the role has a mall entry. Awake caches the child widgets by path
 * and wires the button, whose click opens the purchase panel for the mall row found by the last
 * OnSetData call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class ZombieItemRender : ItemRender
{
    ConfigItemRoleLine _data;
    ConfigMallLine _mallLine;
    Image _item_img;
    Text _name_txt;
    Image _status_ico;

    GameObject _btnBuy;
    Text _buyInfoTxt;
    Image _coin;

    public override void Awake()
    {
        _item_img = transform.Find("item_img").GetComponent<Image>();
        _name_txt = transform.Find("name_txt").GetComponent<Text>();
        _status_ico = transform.Find("status_ico").GetComponent<Image>();

        _btnBuy = transform.Find("btnBuy").gameObject;
        _coin = transform.Find("btnBuy/Icon").GetComponent<Image>();
        _buyInfoTxt = _btnBuy.transform.Find("Text").GetComponent<Text>();
        UGUIClickHandler.Get(_btnBuy).onPointerClick += onClickBtnBuyHandler;
    }

    void onClickBtnBuyHandler(GameObject target, PointerEventData eventData)
    {
        UIManager.PopPanel<PanelBuy>(new object[] { _mallLine, "", false }, true);
    }


    protected override void OnSetData(object data)
    {
        // Data that is not a ConfigItemRoleLine hides the whole cell and stops.
        _data = data as ConfigItemRoleLine;
        if (_data == null)
        {
            ExtendFuncHelper.TrySetActive(this.gameObject,false);
            return;
        }
        else {
            ExtendFuncHelper.TrySetActive(this.gameObject,true);
        }
        ExtendFuncHelper.SetSprite(_item_img, ResourceManager.LoadSprite("Role", _data.ID.ToString()));
        _item_img.SetNativeSize();
        _name_txt.text = _data.DispName;
        // Mall row looked up by the role ID; with no row the buy button is hidden.
        _mallLine = ConfigManager.GetConfig<ConfigMall>().GetMallLine(_data.ID);
        if (_mallLine == null)
        {
            ExtendFuncHelper.TrySetActive(_btnBuy, false);
        }
        else {
            ExtendFuncHelper.TrySetActive(_btnBuy, true);
            int priceNum = 0;
            // Uses the first price entry whose time is 1 and sets the currency icon from the row's
            // money type; if no entry has time 1, priceNum stays 0 and the icon keeps its previous
            // sprite.
            for (int i = 0, iMax = _mallLine.Price.Length; i < iMax; i++)
            {
                if (_mallLine.Price[i].time == 1)
                {
                    priceNum = _mallLine.Price[i].price;

                    if (_mallLine.MoneyType == EnumMoneyType.DIAMOND)
                    {
                        ExtendFuncHelper.SetSprite(_coin, ResourceManager.LoadSprite("Common", "diamond"));
                    }
                    if (_mallLine.MoneyType == EnumMoneyType.COIN)
                    {
                        ExtendFuncHelper.SetSprite(_coin, ResourceManager.LoadSprite("Common", "gold"));
                    }
                    if (_mallLine.MoneyType == EnumMoneyType.CASH)
                    {
                        ExtendFuncHelper.SetSprite(_coin, ResourceManager.LoadSprite("Common", "cash"));
                    }
                    if (_mallLine.MoneyType == EnumMoneyType.MEDAL)
                    {
                        ExtendFuncHelper.SetSprite(_coin, ResourceManager.LoadSprite("Common", "medal"));
                    }
                    if (_mallLine.MoneyType == EnumMoneyType.EVENTCOIN_002)
                    {
                        ExtendFuncHelper.SetSprite(_coin, ResourceManager.LoadSprite("Common", "voucher"));
                    }

                    break;
                }

            }

            // The shown text is ItemDataManager.GetPrice for that entry's price followed by a
            // fixed suffix.
            _buyInfoTxt.text = (ItemDataManager.GetPrice(_mallLine, priceNum)).ToString() + "(на 1 д.)";

        }

        // A positive zombie-data value for the role counts as unlocked, which hides both the lock
        // icon and the buy button, overriding the mall check above.
        var isUnlocked = Singleton<PlayerBattleModel>.Instance.getPlayerZombieData(_data.ID) > 0;
        _status_ico.enabled = !isUnlocked;
        ExtendFuncHelper.TrySetActive(_btnBuy, !isUnlocked);
    }
} 
