/*
 * Renders one accessory item card: its icon and name, its rolled stat values, and its suit bonus
 * tiers, highlighting the tiers reached by the accessories on the same weapon. Awake caches the
 * widgets and wires the optional close button, which reports this render through OnCloseCallBack.
 * OnSetData takes a CDItemData; when that data or its info is missing, the card shows a
 * placeholder icon and empty texts. The weapon whose accessories are counted comes from the key of
 * a KeyValue<int,int> in the data's extend field.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;

class PartItemInfoRender : ItemRender
{
    private CDItemData _data;
    private Image _none_img;
    private Image _item_img;
    private Text _name_txt;
    private Text _prop_txt;
    private Text _suit_txt;

    /// <summary>
    /// Invoked with this render when the close button is clicked; the button may be absent from the
    /// prefab, in which case nothing is wired.
    /// </summary>
    public Action<PartItemInfoRender> OnCloseCallBack;
    public Action<CDItemData> OnFunCallBack;

    public override void Awake()
    {
        // none_img is optional; when present, it is shown only for missing data or info.
        if (transform.Find("none_img") != null)
        {
            _none_img = transform.Find("none_img").GetComponent<Image>();
        }
        _item_img = transform.Find("item_img").GetComponent<Image>();
        _name_txt = transform.Find("name_txt").GetComponent<Text>();
        _prop_txt = transform.Find("prop_txt").GetComponent<Text>();
        _suit_txt = transform.Find("suit_txt").GetComponent<Text>();
        var btn = transform.Find("close_btn");
        if (btn != null)
        {
            UGUIClickHandler.Get(btn).onPointerClick += OnCloseBtnClick;
        }
    }


    private void OnCloseBtnClick(GameObject target, PointerEventData eventData)
    {
        if (OnCloseCallBack!=null)
        {
            OnCloseCallBack(this);
        }
    }
    private void OnFunBtnClick(GameObject target, PointerEventData eventData)
    {

        if (OnFunCallBack!=null)
        {
            OnFunCallBack(_data);
        }
    }
    protected override void OnSetData(object data)
    {
        _data = data as CDItemData;
        
        if (_none_img != null)
        {
            _none_img.enabled = _data == null || _data.info == null;
        }
        if (_data!=null && _data.info!=null)
        {
            // The accessory line supplies the stat definitions, display prop names and suit ID
            // used below.
            var mdata = _data.info as ConfigItemAccessoriesLine;
            _data.GetQuality();
            
            _item_img.enabled = true;
            ExtendFuncHelper.SetSprite(_item_img,ResourceManager.LoadIcon(_data.info.Icon),_data.info.SubType);
            _item_img.SetNativeSize();
            _name_txt.text = _data.info.DispName;
            string stxt = "";
            ConfigPropDef propConfig = ConfigManager.GetConfig<ConfigPropDef>();

            stxt = "";
            var aqdatas = mdata.GetAddProp();
            for (int i = 0; aqdatas!=null && i<aqdatas.Length;++i)
            {//计算属性
                if (_data.sdata.accessory_values!=null && i<_data.sdata.accessory_values.Length)
                {
                    if (aqdatas[i] != null)
                    {
                        // Values are shown as absolute values. AddType 1 divides by 10 and adds a
                        // percent sign, so 125 shows 12.5%; any other type shows the plain
                        // integer.
                        int addBaseValue = Mathf.Abs(_data.sdata.accessory_values[i]);
                        stxt += string.Format("{0}: +{1}", propConfig.GetDispPropName(mdata.DispProps[i]), aqdatas[i].AddType == 1 ? (addBaseValue/10f) + "%" : addBaseValue.ToString());
                    }
                    else
                    {
                        stxt += mdata.AddProps[i] + ": unknow";
                    }
                }
                else
                {
                    // A stat slot with no rolled value writes a fixed progress text in its place.
                    stxt += "Общий прогресс: 0/0";
                }
                // The separator alternates between a space and a line break, so the stats pair up
                // two per line.
                stxt += (i % 2 == 1 ? "\n" : " "); ;
            }
            _prop_txt.text = stxt;

            stxt = "";
            ConfigAccessorySuit asconfig = ConfigManager.GetConfig<ConfigAccessorySuit>();
            int valid_parts = 0;
            // The weapon ID is taken from extend when it is a KeyValue<int,int>, and is 0
            // otherwise.
            int cur_weapon_item = _data.extend is KeyValue<int,int> ? ((KeyValue<int,int>)_data.extend).key : 0;
            var equipWeaponList = Singleton<StrengthenModel>.Instance.GetAccessoryListByWeaponId(cur_weapon_item);
            if (equipWeaponList != null && equipWeaponList.Length > 0)
            {//计算相同套装ID
                foreach (var itemAccessory in equipWeaponList)
                {
                    var item = ItemDataManager.GetItem(itemAccessory.item_id);
                    if (item is ConfigItemAccessoriesLine)
                    {
                        // Counts the accessories on that weapon that share this accessory's suit
                        // ID.
                        valid_parts += (item as ConfigItemAccessoriesLine).Suit == mdata.Suit ? 1 : 0;
                    }
                }
            }
            var swgs = mdata.Suit>0 ? asconfig.GetSuitGroupAddPropData(mdata.Suit) : null;
            if (swgs!=null && swgs.Length>0)
            {
                stxt += (!string.IsNullOrEmpty(swgs[0].Desc) ? swgs[0].Desc : "Безымянный комплект")+"\n";
                List<string> proptxt = new List<string>();
                Dictionary<string,int> curGroup = new Dictionary<string, int>();
                foreach (var swg in swgs)
                {
                    proptxt.Clear();
                    for (int i = 0;swg.AddProps!=null && i<swg.AddProps.Length;++i)
                    {
                        // Each entry splits on #: field 1 is the value type (1 means tenths of a
                        // percent), field 2 the cumulative value, and field 3 the prop name.
                        string[] dprops = swg.AddProps[i].Split('#');
                        int diffValue = 0;
                        // Each tier shows only the gain over the previous tier for the same prop;
                        // values of 50 and then 80 show +50 and then +30.
                        if (curGroup.TryGetValue(dprops[3],out diffValue))
                        {
                            diffValue = int.Parse(dprops[2]) - diffValue;
                        }
                        else
                        {
                            diffValue = int.Parse(dprops[2]);
                        }
                        proptxt.Add(string.Format("{0}+{1}",propConfig.GetDispPropName(dprops[3]),dprops[1]=="1" ? (diffValue/10f)+"%" : diffValue.ToString()));
                        curGroup[dprops[3]] = int.Parse(dprops[2]);
                    }
                    // A tier is highlighted once the counted parts reach its part count, and is
                    // greyed out otherwise.
                    stxt += string.Format("<color='{2}'>{0} шт.: {1}</color>\n",swg.Parts,ExtendFuncHelper.ToStr(proptxt," "),valid_parts>=swg.Parts ? "#FDD79B" : "#999999");
                }
            }
            
            _suit_txt.text = stxt;
        }
        else
        {
            _item_img.enabled = true;
            ExtendFuncHelper.SetSprite(_item_img,ResourceManager.LoadSprite("Common","unknow"),"");
            _item_img.SetNativeSize();
            _name_txt.text = "";
            _prop_txt.text = "";
            _suit_txt.text = "";
        }

    }
}
