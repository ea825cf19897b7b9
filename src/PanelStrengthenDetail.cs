/*
 * Shows one weapon in detail and lets the player act on it: a rotating model drawn into a render
 * texture, its strengthen level and experience bar, star or awaken icons, four equipped accessory
 * slots, an accessory inventory grid with sell and appraise selection modes, and buy, train,
 * upgrade and awaken buttons. Init finds every child by a fixed hierarchy path and InitEvent wires
 * handlers to those same objects, so Init has to run first. OnShow unpacks m_params into _data,
 * _sdata and _strengthen_data, picks a shop type, then calls SwitchToView, UpdateItemDetailView
 * and OnUpdatePartListData in that order. Update auto-rotates the model and plays queued
 * experience-bar segments that UpdateItemDetailView builds from a training result. The Toc_
 * handlers react to server replies by reloading model data and redrawing through the same two
 * methods, and _op_mode, shared by the part handlers, decides what a click in the grid means.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Norvivan.Vt_;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Linq;

/// <summary>
/// Panel whose state lives entirely in the fields below; most fields are found once in Init and
/// kept for the panel's lifetime, while the data fields are reset by OnShow and OnHide.
/// </summary>
public class PanelStrengthenDetail : BasePanel
{
    /// <summary>
    /// Weapon config taken from m_params[0]; null after OnHide, and most click handlers return
    /// early when it is null.
    /// </summary>
    private ConfigItemWeaponLine _data = null;
    /// <summary>
    /// The player's depot copy of this weapon; null when the player does not own it, which the
    /// buttons report as not having the weapon.
    /// </summary>
    private p_item _sdata = null;
    /// <summary>
    /// Strengthen state (state, level, cur_exp, awaken data) for this weapon; either passed in
    /// m_params[2] or fetched from StrengthenModel by weapon ID.
    /// </summary>
    private p_weapon_strength_info_toc _strengthen_data = null;
    /// <summary>
    /// Training result from m_params[1]; UpdateItemDetailView reads it once and sets it back to
    /// null so its experience gain animates only one time.
    /// </summary>
    private toc_player_stop_weapon_train _gain_data = null;
    private RawImage m_weaponModel;

    /// <summary>
    /// Part-grid mode: 0 is normal, 1 selects accessories to sell, 2 selects materials to appraise;
    /// OnPartFunBtnClick switches it and OnPartListItemClick reads it.
    /// </summary>
    private int _op_mode = 0;
    /// <summary>
    /// Set to 1 by OnShow when a slot position arrives in m_params[3], otherwise 0; SwitchToView
    /// uses it to choose which of the info and part frames to show or hide.
    /// </summary>
    private int _view_type = 0;
    /// <summary>
    /// One-based accessory slot, at least 1 when set from m_params[3]; used as the slot index when
    /// equipping a part.
    /// </summary>
    private int _selected_pos = 0;
    /// <summary>
    /// Filter choices for the part drop list; each type is compared with the accessory config's
    /// Part converted to a string, and the empty type matches every part.
    /// </summary>
    private ItemDropInfo[] _part_type_data = null;
    /// <summary>
    /// Current experience-bar animation segment: x is the exp shown now, y is the exp where this
    /// segment stops, z is the level's NeedExp used as the bar's denominator; Vector3.zero means no
    /// animation is running.
    /// </summary>
    private Vector3 _tween_data = Vector3.zero;
    /// <summary>
    /// Animation speed in exp per second, set to the total gain divided by 1.5 so the whole gain
    /// plays in roughly one and a half seconds across all segments.
    /// </summary>
    private float _tween_v;
    /// <summary>
    /// Segments still waiting to play after _tween_data; null when no training gain has been
    /// animated since the last show.
    /// </summary>
    private Queue<Vector3> _tween_list = null;

    private Image _upgrade_tip = null;
    private GameObject _awake_tip = null;

    private GameObject _pop_frame = null;
    private Mask _mask_frame = null;
    private GameObject _info_frame = null;
    private GameObject _part_frame = null;
    private RectTransform _awaken_prop_txt = null;
    private Text _name_txt = null;
    private Text _info_txt = null;
    private Text m_buyBtnTxt = null;
    private Image _item_img = null;
    private Transform _exp_pb = null;
    private Text _desc_txt = null;
    /// <summary>
    /// The four equipped-slot renderers, found as part_item_0 to part_item_3;
    /// OnSetPartListItemClick parses the slot index back out of these object names.
    /// </summary>
    private PartSetItemRender[] _set_part_list = null;
    private DataGrid _part_dg = null;
    private Button _extend_btn = null;
    private Button _cancel_btn = null;
    private Button _sell_btn = null;
    private Button _appraise_btn = null;
    private Button _action_btn = null;
    private UIEffect _item_effect = null;
    private UIEffect _item_effect_cold = null;
    private GameObject m_goRenderTexture;
    private Transform m_tranStarParent;
    private Transform _awakenGroup;
    private bool    m_userDraging;
    private Text    m_specialAttrText;
    private GameObject  m_textNoAttr;
    private DataGrid    m_starList;
    private GameObject  m_starItem0;
    private GameObject  m_train_btn;
    private GameObject  m_upgrade_btn;
    private GameObject  m_active_btn;
    private GameObject  m_superAttr;
    private GameObject  m_awaken_prop_txt;
    private GameObject  m_bottomLine;
    private GameObject  m_nowTxt;
    private GameObject  m_nextTxt;
    private Image       m_levelTag;
    private GameObject  m_levelTagObj;
    private GameObject  m_starGroup;
    private ConfigMallLine  m_weaponLine;
    private GameObject  m_tequanBtn;
    private List<GameObject>    m_arrowList = new List<GameObject>();
    private List<GameObject>    m_leftTextList = new List<GameObject>();
    private List<GameObject>    m_rightTextList = new List<GameObject>();
    /// <summary>
    /// Positions for the now/next text columns, used by HideNextLvInfo: columns sit left when a
    /// next level exists and move to the middle at max level.
    /// </summary>
    private float       m_rotationCenter = 2000.12f;
    private Vector3     m_leftPos = new Vector3(95f, 0f, 0f);
    private Vector3     m_middlePos = new Vector3(159f, 0f, 0f);
    private Vector3     m_leftTextPos = new Vector3(-192f, 110f, 0f);
    private Vector3     m_middleTextPos = new Vector3(-123f, 110f, 0f);
    private ConfigItemWeaponLine    m_itemline;
    private DataGrid    m_propGrid;
    private GameObject  m_tabAwaken;
    private GameObject  m_tabProp;
    private Text        m_Txtawaken;
    private Text        m_Txtprop;

    private Text        m_Typetxt ;

    private GameObject m_weaponDrag;
    /// <summary>
    /// Shop the weapon can be obtained from, chosen on every show by GetShopType and read by
    /// buyBtnClick and the buy button label.
    /// </summary>
    private shopType m_shoptype = shopType.NOSHOP;

    // 商店类型
    private enum shopType
    {
        /// <summary>
        /// The numeric value of each entry is cast to int and passed to ConfigMall.GetMallLine as
        /// the shop key, so the entry order must match the mall config.
        /// </summary>
        MALLSHOP = 0,  // 商城
        SHARESHOP,     // 友情点商店
        CORPSSHOP,     // 军团商店
        SECRETSHOP,    // 神秘商店
        HEROSHOP,      // 勇士宝库
        STORYSHOP,    // 关卡商店
        NOSHOP         // 不可购买
    };

    /// <summary>
    /// Sets the prefab path and queues the UI prefab, icon atlas and two weapon materials for
    /// preloading before the panel is built.
    /// </summary>
    public PanelStrengthenDetail()
    {
        SetPanelPrefabPath("UI/Strengthen/PanelStrengthenDetail");

        AddPreLoadRes("UI/Strengthen/PanelStrengthenDetail", EResType.UI);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        AddPreLoadRes("Materials/mat_tujian_weapon", EResType.Material);
        AddPreLoadRes("Materials/mat_tujian_weapon_crystal", EResType.Material);
    }

    /// <summary>
    /// Looks up every widget by a fixed path under m_tran; a path missing from the prefab makes
    /// Find return null and the following member access throw, so prefab and paths must change
    /// together.
    /// </summary>
    public override void Init()
    {
        // Index 0 with the empty type is the unfiltered choice; the other types are compared with
        // ConfigItemAccessoriesLine.Part as text.
        this._part_type_data = new ItemDropInfo[]
        {
            new ItemDropInfo() { type = "", label = "Полн." },
            new ItemDropInfo() { type = "1", label = "Ствол" },
            new ItemDropInfo() { type = "2", label = "Рукоятка1" },
            new ItemDropInfo() { type = "3", label = "Обойма" },
            new ItemDropInfo() { type = "4", label = "Прицел" },
        };

        m_buyBtnTxt     = (Text)m_tran.Find("MainFrame/grid/buy_btn/Text").GetComponent<Text>();

        this._pop_frame = this.m_tran.Find("PopFrame").gameObject;
        this._pop_frame.AddComponent<SortingOrderRenderer>();

        this._mask_frame = (Mask)this.m_tran.Find("LFrame").GetComponent<Mask>();
        this._info_frame = this.m_tran.Find("LFrame/InfoFrame").gameObject;
        this._part_frame = this.m_tran.Find("LFrame/PartFrame").gameObject;

        this._awaken_prop_txt = this.m_tran.Find("LFrame/InfoFrame/awaken/awaken_prop_txt") as RectTransform;
        this._desc_txt = (Text)this.m_tran.Find("LFrame/InfoFrame/content/desc_txt").GetComponent<Text>();
        this._name_txt = (Text)this.m_tran.Find("MainFrame/name_txt").GetComponent<Text>();
        this._info_txt = (Text)this.m_tran.Find("MainFrame/info_txt").GetComponent<Text>();
        this._item_img = (Image)this.m_tran.Find("MainFrame/item_img").GetComponent<Image>();
        this._exp_pb = this.m_tran.Find("MainFrame/exp_pb");
        m_goRenderTexture = this.m_tran.Find("MainFrame/weaponImage").gameObject;
        m_tranStarParent = this.m_tran.Find("MainFrame/starGroup/star");
        _awakenGroup = this.m_tran.Find("MainFrame/awakenGroup/avatar");
        this._upgrade_tip = (Image)this.m_tran.Find("MainFrame/grid/upgrade_btn/bubble_tip").GetComponent<Image>();
        this._awake_tip = this.m_tran.Find("MainFrame/grid/active_btn/bubble_tip").gameObject;

        // Exactly four slot renderers are created; UpdateItemDetailView fills them by index from
        // the equipped-part array and leaves extra slots with null data.
        this._set_part_list = new PartSetItemRender[4];
        this.m_tran.Find("MainFrame/part_group").gameObject.AddComponent<SortingOrderRenderer>();
        for (int i = 0; i < this._set_part_list.Length; i++)
        {
            this._set_part_list[i] = this.m_tran.Find("MainFrame/part_group/part_item_" + i).gameObject.AddComponent<PartSetItemRender>();
        }

        Transform tran = this.m_tran.Find("LFrame/PartFrame/part_canvas/part_list");
        this._part_dg = tran.Find("content").gameObject.AddComponent<DataGrid>();
        this._part_dg.autoSelectFirst = false;
        this._part_dg.SetItemRender(tran.Find("Render").gameObject, typeof(UIItemRender));

        this._extend_btn = this.m_tran.Find("LFrame/PartFrame/part_canvas/extend_btn").gameObject.GetComponent<Button>();
        this._cancel_btn = this.m_tran.Find("LFrame/PartFrame/part_canvas/cancel_btn").gameObject.GetComponent<Button>();
        this._sell_btn = this.m_tran.Find("LFrame/PartFrame/part_canvas/sell_btn").gameObject.GetComponent<Button>();
        this._appraise_btn = this.m_tran.Find("LFrame/PartFrame/part_canvas/appraise_btn").gameObject.GetComponent<Button>();
        this._action_btn = this.m_tran.Find("LFrame/PartFrame/part_canvas/action_btn").gameObject.GetComponent<Button>();
        // The action button is shown only while a sell or appraise mode is active.
        ExtendFuncHelper.TrySetActive(this._action_btn.gameObject, false);

        m_train_btn     = m_tran.Find("MainFrame/grid/train_btn").gameObject;
        m_upgrade_btn   = m_tran.Find("MainFrame/grid/upgrade_btn").gameObject;
        m_active_btn    = m_tran.Find("MainFrame/grid/active_btn").gameObject;
        m_superAttr     = m_tran.Find("LFrame/InfoFrame/content/Static/SuperAttr").gameObject;
        m_awaken_prop_txt = m_tran.Find("LFrame/InfoFrame/awaken/awaken_prop_txt").gameObject;
        m_bottomLine    = m_tran.Find("LFrame/InfoFrame/content/Static/bottomLine").gameObject;
        m_specialAttrText = m_tran.Find("LFrame/InfoFrame/content/Static/specialAttrText").GetComponent<Text>();
        m_textNoAttr    = m_tran.Find("LFrame/InfoFrame/awaken/textNoAttr").gameObject;
        m_starList      = m_tran.Find("LFrame/InfoFrame/awaken/starList").gameObject.AddComponent<DataGrid>();
        // starItem0 is a hidden template; the DataGrid clones it for each entry of the
        // special-attribute star list.
        m_starItem0     = m_starList.transform.Find("starItem0").gameObject;
        ExtendFuncHelper.TrySetActive(m_starItem0, false);
        m_starList.SetItemRender(m_starItem0, typeof(ItemStarRender));

        m_levelTagObj = m_tran.Find("MainFrame/levelTag").gameObject;
        m_levelTag = m_levelTagObj.GetComponent<Image>();
        m_nowTxt        = m_tran.Find("LFrame/InfoFrame/content/Static/nowTxt").gameObject;
        m_nextTxt       = m_tran.Find("LFrame/InfoFrame/content/Static/nextTxt").gameObject;
        m_starGroup     = m_tran.Find("MainFrame/starGroup").gameObject;

        m_tequanBtn     = m_tran.Find("MainFrame/TequanBtn").gameObject;
        m_tequanBtn.AddComponent<SortingOrderRenderer>();

        // Eight arrow objects named arrow0 to arrow7 are collected for HideNextLvInfo to show or
        // hide by index.
        for(int i=0;i<8;i++)
        {
            m_arrowList.Add(m_tran.Find(string.Format("LFrame/InfoFrame/content/Static/arrow{0}",i)).gameObject);
        }
        m_propGrid      = m_tran.Find("LFrame/InfoFrame/propgrid/content").gameObject.AddComponent<DataGrid>();
        m_propGrid.SetItemRender(m_tran.Find("LFrame/InfoFrame/propgrid/content/ItemPropRender").gameObject, typeof(ItemPropRender));
        m_tabAwaken = m_tran.Find("LFrame/InfoFrame/statGroup/awaken").gameObject;
        m_tabProp   = m_tran.Find("LFrame/InfoFrame/statGroup/Stat").gameObject;
        m_Txtawaken = m_tran.Find("LFrame/InfoFrame/statGroup/awaken/Label").gameObject.GetComponent<Text>();
        m_Txtprop   = m_tran.Find("LFrame/InfoFrame/statGroup/Stat/Label").gameObject.GetComponent<Text>();
        // The awaken text starts hidden; OnPropTabClick switches between it and the property grid.
        ExtendFuncHelper.TrySetActive(m_awaken_prop_txt, false);

        m_Typetxt = m_tran.Find("MainFrame/Type").gameObject.GetComponent<Text>();
        m_weaponDrag = m_tran.Find("MainFrame/weaponDrag").gameObject;
        m_weaponDrag.AddComponent<SortingOrderRenderer>();
        m_weaponModel = m_goRenderTexture.GetComponent<RawImage>();
        // A CanvasGroup with blocksRaycasts off on the render texture stops it from taking pointer
        // events; rotation by drag is handled by m_weaponDrag.
        CanvasGroup comp = m_goRenderTexture.AddComponent<CanvasGroup>();
        comp.blocksRaycasts = false;
        m_weaponModel.enabled = true;
    }

    /// <summary>
    /// Hooks every widget found in Init, so it depends on Init having run; all five part buttons
    /// share OnPartFunBtnClick, which tells them apart by the clicked object.
    /// </summary>
    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("MainFrame/grid/buy_btn")).onPointerClick += buyBtnClick;
        UGUIClickHandler.Get(m_tran.Find("MainFrame/grid/train_btn")).onPointerClick += this.trainBtnClick;
        UGUIClickHandler.Get(m_tran.Find("MainFrame/grid/upgrade_btn")).onPointerClick += this.upgradeBtnClick;
        UGUIClickHandler.Get(m_tran.Find("MainFrame/grid/active_btn")).onPointerClick += this.activeBtnClick;
        
        for (int i = 0; i < _set_part_list.Length; i++)
        {
            UGUIClickHandler.Get(_set_part_list[i].gameObject).onPointerClick += this.OnSetPartListItemClick;
        }

        UGUIClickHandler.Get(this.m_tran.Find("LFrame/PartFrame/tab")).onPointerClick += this.OnPartTabClick;

        UGUIClickHandler.Get(this._extend_btn.gameObject).onPointerClick += this.OnPartFunBtnClick;
        UGUIClickHandler.Get(this._cancel_btn.gameObject).onPointerClick += this.OnPartFunBtnClick;
        UGUIClickHandler.Get(this._sell_btn.gameObject).onPointerClick += this.OnPartFunBtnClick;
        UGUIClickHandler.Get(this._appraise_btn.gameObject).onPointerClick += this.OnPartFunBtnClick;
        UGUIClickHandler.Get(this._action_btn.gameObject).onPointerClick += this.OnPartFunBtnClick;

        this._part_dg.onItemSelected = this.OnPartListItemClick;
        // While m_userDraging is true, Update skips its automatic rotation.
        UGUIUpDownHandler.Get(m_goRenderTexture).onPointerDown += (param0, param1) => { m_userDraging = true; };
        UGUIUpDownHandler.Get(m_goRenderTexture).onPointerUp += (param0, param1) => { m_userDraging = false; };
        // Dragging rotates the displayed weapon by the pointer's horizontal movement in that
        // frame.
        UGUIDragHandler.Get(m_weaponDrag).onDrag += this.OnDrag;
        UGUIClickHandler.Get(m_tran.Find("MainFrame/TequanBtn")).onPointerClick += this.OnTequanBtnClick;

        UGUIClickHandler.Get(m_tabAwaken).onPointerClick += this.OnPropTabClick;
        UGUIClickHandler.Get(m_tabProp).onPointerClick += this.OnPropTabClick;
    }

    /// <summary>
    /// The tab is identified by its GameObject name: "Stat" shows the property grid, and any other
    /// name (the awaken tab) shows the awaken text instead.
    /// </summary>
    private void OnPropTabClick(GameObject target, PointerEventData eventData)
    {
        if(target.name == "Stat")
        {
            ExtendFuncHelper.TrySetActive(m_awaken_prop_txt, false);
            ExtendFuncHelper.TrySetActive(m_propGrid.gameObject, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_awaken_prop_txt, true);
            ExtendFuncHelper.TrySetActive(m_propGrid.gameObject, false);
        }
    }

    /// <summary>
    /// Opens the special-privilege panel with this weapon's sacred-prop config line and display
    /// name; OnShow only shows this button for RareType 5.
    /// </summary>
    private void OnTequanBtnClick(GameObject target, PointerEventData eventData)
    {
        UIManager.PopPanel<PanelTequan>(new object[] { ConfigManager.GetConfig<ConfigWeaponSacredProp>().GetLine(m_itemline.ID), m_itemline.DispName }, true);
    }

    /// <summary>
    /// Opens the part-type drop list anchored to the tab; picking an entry calls the
    /// single-argument OnUpdatePartListData with that entry.
    /// </summary>
    private void OnPartTabClick(GameObject target, PointerEventData eventData)
    {
        UIManager.ShowDropList(this._part_type_data, this.OnUpdatePartListData, this.m_tran, target, 120f, 35f);
    }

    /// <summary>
    /// Drop-list callback and general refresh; a null entry means all part types, and 0 means no
    /// item is scrolled into view.
    /// </summary>
    private void OnUpdatePartListData(ItemDropInfo data = null)
    {
        this.OnUpdatePartListData(data, 0);
    }

    /// <summary>
    /// Rebuilds the accessory grid: unappraised materials come first, then equipped-type
    /// accessories, both filtered by the chosen part type, and the grid is padded to a fixed size.
    /// </summary>
    private void OnUpdatePartListData(ItemDropInfo data, int selected_uid)
    {
        // Does nothing while the part frame is inactive, so the call OnShow makes after
        // SwitchToView fills the grid only when that frame was left visible.
        if (!this._part_frame.activeSelf)
        {
            return;
        }

        string part = data != null ? data.type : "";
        // Only items whose config is a ConfigItemAccessoriesLine are kept; other configs under
        // this type are skipped.
        p_item[] items = ItemDataManager.GetDepotItemsByType(GameConst.ITEM_TYPE_MATERIAL, GameConst.WEAPON_SUBTYPE_ACCESSORY);
        List<CDItemData> list = new List<CDItemData>();
                
        for (int i = 0; i < items.Length; i++)
        {
            ConfigItemAccessoriesLine info = ItemDataManager.GetItem(items[i].item_id) as ConfigItemAccessoriesLine;
            if (info != null)
            {
                if (string.IsNullOrEmpty(part) || part == info.Part.ToString())
                {
                    list.Add(new CDItemData(items[i]));
                }
            }
        }

        items = ItemDataManager.GetDepotItemsByType(GameConst.ITEM_TYPE_EQUIP, GameConst.WEAPON_SUBTYPE_ACCESSORY);
        CDItemData sData = null;
        for (int i = 0; i < items.Length; i++)
        {
            ConfigItemAccessoriesLine info = ItemDataManager.GetItem(items[i].item_id) as ConfigItemAccessoriesLine;
            if (info != null)
            {
                if (string.IsNullOrEmpty(part) || part == info.Part.ToString())
                {
                    CDItemData cdData = new CDItemData(items[i]);
                    list.Add(cdData);

                    // Only the equipped-type pass is searched for selected_uid, so only an
                    // identified accessory can be scrolled to the top.
                    if (selected_uid > 0 && items[i].uid == selected_uid)
                    {
                        sData = cdData;
                    }
                }
            }
        }

        // With nothing to show, only the extend button is offered, which points the player to the
        // mode where parts drop.
        if (list.Count == 0)
        {
            ExtendFuncHelper.TrySetActive(this._sell_btn.gameObject, false);
            ExtendFuncHelper.TrySetActive(this._appraise_btn.gameObject, false);
            ExtendFuncHelper.TrySetActive(this._extend_btn.gameObject, true);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(this._sell_btn.gameObject, true);
            ExtendFuncHelper.TrySetActive(this._appraise_btn.gameObject, true);
            ExtendFuncHelper.TrySetActive(this._extend_btn.gameObject, false);
        }

        // Pads with null cells to at least 15 entries; for example, 4 accessories get 11 empty
        // cells appended so the grid keeps its full layout.
        while (list.Count < 15)
        {
            list.Add(null);
        }

        this._part_dg.Data = list.ToArray();

        if (sData != null)
        {
            this._part_dg.ShowItemOnTop(sData);
        }
    }

    /// <summary>
    /// Acts on one accessory: a material asks to pay the configured cost to appraise it, an owned
    /// accessory (uid above 0) is equipped into _selected_pos, and an entry carrying a KeyValue
    /// extend is treated as equipped and offered for removal.
    /// </summary>
    private void OnPartItemFunHandler(CDItemData data)
    {
        ConfigItemAccessoriesLine info = (data != null && data.info != null) ? data.info as ConfigItemAccessoriesLine : null;
        if(info == null)
        {
            return;
        }

        if(info.Type == GameConst.ITEM_TYPE_MATERIAL)
        {
            string str = string.Format("Потратить {0} монет на распознание?", ConfigMisc.GetInt("accessory_meterial_test_cost"));
            System.Action onYes = () => { Singleton<StrengthenModel>.Instance.TosTestPartMeterial(new int[] { data.sdata.uid }); };
            UIManager.ShowTipPanel(str, onYes, null);
            return;
        }

        if (this._sdata != null)
        {
            if (data.sdata.uid > 0)
            {
                bool eqiped = false;
                accessory[] acc = Singleton<StrengthenModel>.Instance.GetAccessoryListByWeaponId(this._sdata.item_id);
                // Checks whether any accessory on this weapon already sits at _selected_pos; if
                // one does, the player must confirm before it is replaced.
                if(acc != null && acc.Length > 0)
                {
                    foreach(accessory a in acc)
                    {
                        if(a.pos == this._selected_pos)
                        {
                            eqiped = true;
                            break;
                        }
                    }
                }

                if(!eqiped)
                {
                    Singleton<StrengthenModel>.Instance.TosEquipWeaponPart(this._sdata.item_id, data.sdata.uid, this._selected_pos);
                }
                else
                {
                    string str = "Креплённые детали пропадут, продолжить?";
                    System.Action onYes = () => { Singleton<StrengthenModel>.Instance.TosEquipWeaponPart(this._sdata.item_id, data.sdata.uid, this._selected_pos); };
                    UIManager.ShowTipPanel(str, onYes, null);
                }
            }
            else if (data.extend is KeyValue<int, int>)
            {
                // The removal cost comes from the cost line for the part's quality; if there is no
                // line, "???" is shown in place of the amount.
                ConfigAccessoryCostLine ac = ConfigManager.GetConfig<ConfigAccessoryCost>().GetLine(data.GetQuality());
                string str = string.Format("Потратить {0} монет на демонтаж?", ac != null ? ac.UnequipCoin.ToString() : "???");
                System.Action onYes = () => { Singleton<StrengthenModel>.Instance.TosUnEquipWeaponPart(this._sdata.item_id, (data.extend as KeyValue<int, int>).value); };
                UIManager.ShowTipPanel(str, onYes, null);
            }
        }
        else
        {
            TipsManager.Instance.showTips("У вас нет этого оружия");
        }
    }

    /// <summary>
    /// Opens the parts panel for a clicked slot; the slot index is parsed from the object name, so
    /// part_item_2 gives 2 and is sent on as position 3.
    /// </summary>
    private void OnSetPartListItemClick(GameObject target, PointerEventData eventData)
    {
        PartSetItemRender render = target.GetComponent<PartSetItemRender>();
        CDItemData data = render != null ? render.m_renderData as CDItemData : null;

        int pos = int.Parse(target.name.Replace("part_item_", ""));
        // Only the first slot works before strengthening opens; the others do nothing until
        // PanelStrengthenMain.IsStrengthenOpen is true.
        if(pos > 0 && !PanelStrengthenMain.IsStrengthenOpen)
        {
            return;
        }
        // A slot without data, or with item_id -1, is locked, and a hint is shown in place of the
        // parts panel.
        if(data == null || data.sdata.item_id == -1)
        {
            TipsManager.Instance.showTips("Модернизация открывает ячейки деталей");
            return;
        }

        // The parts panel takes a one-based position as its fifth parameter, after the weapon
        // config, depot item, strengthen info and training result.
        pos += 1;
        UIManager.PopPanel<PanelStrengthenParts>(new object[] { this._data, this._sdata, this._strengthen_data, this._gain_data, pos });
    }

    /// <summary>
    /// Toggles a grid item's selection; in mode 1 any accessory can be toggled, in mode 2 only
    /// materials, and in mode 0 clicks are ignored.
    /// </summary>
    private void OnPartListItemClick(object renderData)
    {
        CDItemData data = renderData as CDItemData;
        if (data == null)
        {
            return;
        }
        if(this._op_mode == 1)
        {
            foreach(UIItemRender render in this._part_dg.ItemRenders)
            {
                if(render != null && render.m_renderData == data)
                {
                    // The render's selected flag is set to the opposite of the data's flag; the
                    // action branch of OnPartFunBtnClick later collects items by data.selected.
                    render.selected = !data.selected;
                }
            }
        }
        else if(this._op_mode == 2 && data.info != null && data.info.Type == GameConst.ITEM_TYPE_MATERIAL)
        {
            foreach (UIItemRender render in this._part_dg.ItemRenders)
            {
                if (render != null && render.m_renderData == data)
                {
                    render.selected = !data.selected;
                }
            }
        }
    }

    /// <summary>
    /// Dispatches on the clicked button and _op_mode; the server handlers also call it with a null
    /// target to leave any selection mode.
    /// </summary>
    private void OnPartFunBtnClick(GameObject target, PointerEventData eventData)
    {
        if(target == this._extend_btn.gameObject)
        {
            UIManager.ShowTipPanel("Доступна в [Вызов - Выживание]", () => { UIManager.ShowPanel<PanelPVE>(); }, null, true, true, "Иди");
        }
        else if(target == this._sell_btn.gameObject && this._op_mode == 0)
        {
            // A disabled Button component blocks the mode switch even though the object is still
            // active.
            if(!this._sell_btn.enabled)
            {
                return;
            }
            // 分解模式
            this._op_mode = 1;
            ExtendFuncHelper.TrySetActive(this._sell_btn.gameObject, false);
            ExtendFuncHelper.TrySetActive(this._appraise_btn.gameObject, false);
            ExtendFuncHelper.TrySetActive(this._action_btn.gameObject, true);
            this._action_btn.transform.Find("Text").GetComponent<Text>().text = "Продать выбранное";
            ExtendFuncHelper.SetSprite(this._action_btn.transform.Find("Image").GetComponent<Image>(), ResourceManager.LoadSprite("Strengthen", "sell_ico"));
            this.SetupPopFrame(true);
            this.ClearPartList();
        }
        else if(target == this._appraise_btn.gameObject && this._op_mode == 0)
        {
            if (!this._appraise_btn.enabled)
            {
                return;
            }
            // 鉴定模式
            this._op_mode = 2;
            ExtendFuncHelper.TrySetActive(this._sell_btn.gameObject, false);
            ExtendFuncHelper.TrySetActive(this._appraise_btn.gameObject, false);
            ExtendFuncHelper.TrySetActive(this._action_btn.gameObject, true);
            this._action_btn.transform.Find("Text").GetComponent<Text>().text = "Распознать выбранные";
            ExtendFuncHelper.SetSprite(this._action_btn.transform.Find("Image").GetComponent<Image>(), ResourceManager.LoadSprite("Strengthen", "test_ico"));
            this.SetupPopFrame(true);
            this.ClearPartList();
        }
        else if(target == this._action_btn.gameObject && this._op_mode > 0)
        {
            // Sums the price of every selected item: in sell mode each accessory adds its
            // quality's BuybackCoin, in appraise mode each adds the flat test cost; three selected
            // materials at a cost of 100 give 300.
            List<int> sdata_uid = new List<int>();
            int cost_coin = 0;
            if (this._part_dg.Data != null)
            {
                int cost = ConfigMisc.GetInt("accessory_meterial_test_cost");
                for (int i = 0; i < this._part_dg.Data.Length; i++)
                {
                    CDItemData data = this._part_dg.Data[i] as CDItemData;
                    if (data != null && data.selected)
                    {
                        sdata_uid.Add(data.sdata.uid);
                        // An item whose config is not an accessory line still has its uid sent,
                        // but adds no coins to the total shown.
                        ConfigItemAccessoriesLine info = ItemDataManager.GetItem(data.sdata.item_id) as ConfigItemAccessoriesLine;
                        if (info != null)
                        {
                            if (this._op_mode == 1)
                            {
                                // Quality is raised to at least 1 before the lookup, so a
                                // quality-0 item is priced as quality 1.
                                ConfigAccessoryCostLine ac = ConfigManager.GetConfig<ConfigAccessoryCost>().GetLine(Mathf.Max(data.GetQuality(), 1));
                                cost_coin += ac != null ? ac.BuybackCoin : 0;
                            }
                            else
                            {
                                cost_coin += cost;
                            }
                        }
                    }
                }
            }

            // The request is sent only after the player confirms the total; the uid list is
            // captured by the closure and turned into an array when confirmed.
            if (sdata_uid.Count > 0)
            {
                if (this._op_mode == 1)
                {
                    string str = string.Format("Продать все за {0} монет?", cost_coin);
                    System.Action onYes = () => { Singleton<StrengthenModel>.Instance.TosSellWeaponPart(sdata_uid.ToArray()); };
                    UIManager.ShowTipPanel(str, onYes, null);
                }
                else if (this._op_mode == 2)
                {
                    string str = string.Format("Потратить {0} монет на распознание?", cost_coin);
                    System.Action onYes = () => { Singleton<StrengthenModel>.Instance.TosTestPartMeterial(sdata_uid.ToArray()); };
                    UIManager.ShowTipPanel(str, onYes, null);
                }
            }
            else
            {
                UIManager.ShowTipPanel("Деталь не выбрана");
            }
        }
        else if(target == null || target == this._cancel_btn.gameObject && this._op_mode > 0)
        {
            this._op_mode = 0;
            ExtendFuncHelper.TrySetActive(this._sell_btn.gameObject, true);
            ExtendFuncHelper.TrySetActive(this._appraise_btn.gameObject, true);
            ExtendFuncHelper.TrySetActive(this._action_btn.gameObject, false);
            this.SetupPopFrame(false);
            this.ClearPartList();
        }
        else
        {
            this._op_mode = 0;
            this._view_type = 0;
            this.SwitchToView(true);
        }
    }

    /// <summary>
    /// Moves the part canvas (the grid's grandparent) into the pop frame when it opens and back
    /// into the part frame when it closes, keeping its world position; it acts only when the open
    /// state changes.
    /// </summary>
    private void SetupPopFrame(bool open = false)
    {
        if(this._pop_frame.gameObject.activeSelf != open)
        {
            ExtendFuncHelper.TrySetActive(this._pop_frame.gameObject, open);
            if(this._pop_frame.gameObject.activeSelf)
            {
                this._part_dg.transform.parent.parent.SetParent(this._pop_frame.transform, true);
                // Making the canvas the first sibling places it before its new siblings in the
                // hierarchy order.
                this._part_dg.transform.parent.parent.SetAsFirstSibling();
            }
            else
            {
                this._part_dg.transform.parent.parent.SetParent(this._part_frame.transform, true);
                this._part_dg.transform.parent.parent.SetAsFirstSibling();
            }
            // Sorting orders are rebuilt after the reparent so the moved canvas is ordered under
            // its new parent.
            SortingOrderRenderer.RebuildAll();
            
        }
    }

    /// <summary>
    /// Clears the selection on every rendered cell; entering or leaving a mode calls this so
    /// earlier picks never carry over.
    /// </summary>
    private void ClearPartList()
    {
        if(this._part_dg.ItemRenders != null && this._part_dg.ItemRenders.Count > 0)
        {
            foreach(ItemRender ir in this._part_dg.ItemRenders)
            {
                if(ir is UIItemRender)
                {
                    (ir as UIItemRender).selected = false;
                }
            }
        }
    }

    /// <summary>
    /// Chooses the frames from _view_type: with 0 the part frame is the show target and the info
    /// frame the hide target, with 1 the other way round.
    /// </summary>
    private void SwitchToView(bool tween = false)
    {
        UIManager.HideDropList();
        GameObject show = this._view_type == 1 ? this._info_frame : this._part_frame;
        GameObject hide = this._view_type == 1 ? this._part_frame : this._info_frame;

        // Local x positions used in the tween branch: the show frame is placed at -65 and the hide
        // frame at -395, with both left active and the mask on.
        int show_pos = -65;
        int hide_pos = -395;

        if (tween)
        {
            this._mask_frame.enabled = true;
            ExtendFuncHelper.TrySetActive(show.gameObject, true);
            ExtendFuncHelper.TrySetActive(hide.gameObject, true);
            show.transform.localPosition = new Vector3(show_pos, 0f, 0f);
            hide.transform.localPosition = new Vector3(hide_pos, 0f, 0f);
        }
        else
        {
            this.SetupPopFrame();
            this._mask_frame.enabled = false;
            ExtendFuncHelper.TrySetActive(show.gameObject, false);
            ExtendFuncHelper.TrySetActive(hide.gameObject, true);

            // When the info frame becomes visible, every toggle in the slot group is switched off
            // so no slot stays highlighted.
            if(hide == this._info_frame && this._set_part_list != null && this._set_part_list.Length > 0)
            {
                Toggle tog = this._set_part_list[0].GetComponent<Toggle>();
                if(tog != null && tog.group != null)
                {
                    tog.group.SetAllTogglesOff();
                }
            }
        }
    }

    private void OnDrag(GameObject target, PointerEventData eventData)
    {
        WeaponDisplay.Rotation(eventData.delta.x);
    }

    /// <summary>
    /// Training needs strengthening to be unlocked and the weapon to be owned; the first check
    /// reports the unlock level from PanelStrengthenMain.OpenLv.
    /// </summary>
    private void trainBtnClick(GameObject target, PointerEventData eventData)
    {
        if(!PanelStrengthenMain.IsStrengthenOpen)
        {
            UIManager.ShowTipPanel(string.Format("{0} ур - доступна Тренировка", PanelStrengthenMain.OpenLv));
            return;
        }

        if(this._data == null || this._sdata == null)
        {
            TipsManager.Instance.showTips("У вас нет этого оружия");
            return;
        }

        UIManager.ShowPanel<PanelStrengthenTrain>();
    }

    /// <summary>
    /// Applies fresh strengthen info for this weapon only; it reloads the depot item and strengthen
    /// state and redraws, and UpdateItemDetailView skips the redraw while an exp animation is still
    /// running.
    /// </summary>
    private void updateStrengthenData(p_weapon_strength_info_toc data)
    {
        if (this._data == null || this._data.ID != data.weapon_id)
        {
            return;
        }

        this._sdata = ItemDataManager.GetDepoUnlimitItem(this._data.ID);
        this._strengthen_data = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._data.ID);

        this.UpdateItemDetailView();

        // 升阶成功了
        if (data.level == 1 && data.cur_exp == 0)
        {
            UIEffect.ShowEffect(this._item_img.transform, "UI_qiangxiejinjie", 3f);
            AudioManager.PlayUISound("weaponUpgrade");
            // The star at index state-1 is animated, so state 3 drops child 2; this needs state to
            // be above 0 and below the number of star children.
            if (data.state > 0 && data.state < this.m_tranStarParent.childCount)
            {
                Transform star_obj = this.m_tranStarParent.GetChild(data.state - 1);
                Vector3 final_pos = star_obj.localPosition;
                // The star starts 140 units above its slot and tweens back over 0.25 seconds after
                // a 2 second delay, then plays the inlay effect.
                star_obj.localPosition = new Vector3(0f, 140f, 0f);
                TweenPosition tw = TweenPosition.Begin(star_obj.gameObject, 0.25f, final_pos);
                tw.delay = 2f;
                tw.AddOnFinished(
                    delegate ()
                    {
                        UIEffect.ShowEffect(star_obj.transform, "UI_qiangxiejinjie_xiangqian", 1f);
                    });
            }
        }
    }

    /// <summary>
    /// Opens the upgrade panel when the weapon is owned and the state after the current one (or
    /// state 1 with no strengthen info) exists in config; otherwise it reports max level.
    /// </summary>
    private void upgradeBtnClick(GameObject target, PointerEventData eventData)
    {
        if (this._data == null)
        {
            return;
        }

        // A remain-time type of -1 is handled as not having the weapon; every other value counts
        // as owned here.
        if (this._sdata != null && TimeUtil.GetRemainTimeType(this._sdata.time_limit) != -1)
        {
            p_weapon_strength_info_toc si = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._sdata.item_id);
            ConfigWeaponStrengthenStateLine nextStateLine = ConfigManager.GetConfig<ConfigWeaponStrengthenState>().getUpgradeInfo(this._sdata.item_id, si != null ? si.state + 1 : 1);
            if (nextStateLine != null)
            {
                UIManager.PopPanel<PanelWeaponUpgrade>(new object[]{ this._data }, true, this);
            }
            else
            {
                UIManager.ShowTipPanel("Макс. ур оружия");
                return;
            }
        }
        else
        {
            TipsManager.Instance.showTips("У вас нет этого оружия");
        }
    }

    /// <summary>
    /// Awakening needs a fully strengthened weapon whose remain-time type is 0, and level-1 awaken
    /// data with Open set to 1.
    /// </summary>
    private void activeBtnClick(GameObject target, PointerEventData eventData)
    {
        if (this._data == null)
        {
            return;
        }

        if (this._sdata != null)
        {
            if (Singleton<StrengthenModel>.Instance.IsFullStrengthen(this._sdata.item_id) && TimeUtil.GetRemainTimeType(this._sdata.time_limit) == 0)
            {
                TDWeaponAwaken wLevelData = ConfigManager.GetConfig<ConfigWeaponAwaken>().GetWakeupLevelData(this._sdata.item_id, 1);
                if (wLevelData != null && wLevelData.Open == 1)
                {
                    UIManager.PopPanel<PanelWeaponWakeup>(new object[] { this._data }, true, this);
                }
                else
                {
                    UIManager.ShowTipPanel("Активация оружия недоступна");
                }
            }
            else
            {
                UIManager.ShowTipPanel("Для активации оружие должно быть именным и улучшено до макс. уровня");
            }
        }
        else
        {
            TipsManager.Instance.showTips("У вас нет этого оружия");
        }
    }

    /// <summary>
    /// Routes the buy button: a permanently owned weapon (time_limit 0) is refused unless AddRule
    /// is 4, then the shop type decides between a buy panel and a goto link.
    /// </summary>
    private void buyBtnClick(GameObject target, PointerEventData eventData)
    {
        if (this._data == null)
        {
            return;
        }

        if (this._sdata != null && this._sdata.time_limit == 0 && this._data.AddRule != 4)
        {
            UIManager.ShowTipPanel("У вас уже есть это оружие, покупка не требуется!");
            return;
        }

        // Mall, hero and story shops open PanelBuy with that shop's mall line; the share shop and
        // NOSHOP fall through to the weapon's goto link.
        if (m_shoptype == shopType.MALLSHOP)
        {
            ConfigMallLine busyLine = ConfigManager.GetConfig<ConfigMall>().GetMallLine(this._data.ID, (int)shopType.MALLSHOP);
            UIManager.PopPanel<PanelBuy>(new object[] { busyLine }, false);
        }
        else if (m_shoptype == shopType.HEROSHOP || m_shoptype == shopType.STORYSHOP)
        {
            ConfigMallLine busyLine = ConfigManager.GetConfig<ConfigMall>().GetMallLine(this._data.ID, (int)m_shoptype);
            UIManager.PopPanel<PanelBuy>(new object[] { busyLine }, false);
        }
        else
        {
            string strGoto = Util.GetCfgStrByLang(this._data.GetMethodGoto);
            if (this._data != null && !string.IsNullOrEmpty(strGoto))
            {
                UIManager.GotoPanel(strGoto);
            }
            else
            {
                TipsManager.Instance.showTips("Нельзя получ.");
            }
        }
    }

    /// <summary>
    /// The parameters are read in order: [0] the weapon config, [1] a training result, [2]
    /// strengthen info, [3] a slot position as text; each later entry is optional.
    /// </summary>
    public override void OnShow()
    {
        this.m_weaponModel.texture = WeaponDisplay.RenderTextureBig;
        this.m_weaponModel.SetNativeSize();
        WeaponDisplay.Visible = true;
        // Runs before the data is read because it depends only on the player's level and unlock
        // state, not on this weapon.
        StrengthenFilter();
        this._data = this.m_params != null && this.m_params.Length > 0 ? this.m_params[0] as ConfigItemWeaponLine : null;
        this._sdata = this._data != null && this._data.ID > 0 ? ItemDataManager.GetDepoUnlimitItem(this._data.ID) : null;
        this._gain_data = null;
        this._strengthen_data = null;
        // The buy label reads as take for every shop except the mall, including NOSHOP.
        m_shoptype = GetShopType();
        if(m_shoptype != shopType.MALLSHOP)
        {
            m_buyBtnTxt.text = "Взять";
        }
        else
        {
            m_buyBtnTxt.text = "Купить";
        }
        if (this.HasParams() && this.m_params.Length > 1)
        {
            this._gain_data = this.m_params[1] as toc_player_stop_weapon_train;
        }
        // Passed strengthen info is kept as a snapshot from before training, so the exp animation
        // starts from the old values; without it the current model data is used.
        if (this.HasParams() && this.m_params.Length > 2)
        {
            this._strengthen_data = this.m_params[2] as p_weapon_strength_info_toc;
        }
        else
        {
            this._strengthen_data = this._data != null ? Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._data.ID) : null;
        }

        // m_params[3] is cast to string; an empty string leaves _view_type at 0, and a value of
        // "0" is raised to slot 1 by Math.Max.
        if (this.HasParams() && this.m_params.Length > 3 && !string.IsNullOrEmpty((string)this.m_params[3]))
        {
            this._view_type = 1;
            this._selected_pos = Math.Max(int.Parse(this.m_params[3].ToString()), 1);
        }
        else
        {
            this._view_type = 0;
        }

        ConfigItemLine basic_item_cfg = ItemDataManager.GetItem(_data.ID);
        // The special-privilege button is shown only for items with RareType 5.
        m_tequanBtn.SetActive(basic_item_cfg.RareType == 5);

        m_itemline = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(basic_item_cfg.ID);
        
        // SwitchToView runs before OnUpdatePartListData because the list refresh returns early
        // unless the part frame is active.
        this.SwitchToView();
        this.UpdateItemDetailView();
        this.OnUpdatePartListData();
        WeaponDisplay.UpdateMode(this._data);

        // For a requested slot, say "3", the render at index 2 is checked; if its item_id is
        // negative (locked) slot 0 is used, its toggle is switched on and its parts panel opened.
        if (this._view_type == 1 && this._selected_pos - 1 < this._set_part_list.Length)
        {
            PartSetItemRender render = this._set_part_list[this._selected_pos - 1];
            if(render.data.sdata.item_id < 0)
            {
                render = this._set_part_list[0];
            }
            render.GetComponent<Toggle>().isOn = true;
            this.OnSetPartListItemClick(render.gameObject, null);
        }

        WeaponDisplay.Visible = true;

        // The frame effect is created once per show and destroyed in OnHide, so hiding and showing
        // again creates it anew.
        if (this._item_effect == null)
        {
            this._item_effect = UIEffect.ShowEffectAfter(this.m_goRenderTexture.transform, "UI_qiangxietujian", new Vector2(-218, 4));
        }

        if (this._item_effect_cold == null)
        {
            // SubType "WEAPON1" is labelled as a primary weapon; every other subtype is labelled
            // as secondary.
            if(this._data.SubType=="WEAPON1")
                m_Typetxt.text  ="Осн. оружие";
            else
                 m_Typetxt.text  ="Доп. оружие";
        }
    }

    /// <summary>
    /// Tries the mall, share, hero and story shops in that order and returns the first whose line
    /// exists and is on sale; m_weaponLine keeps the last line looked up, which can be null.
    /// </summary>
    private shopType GetShopType()
    {
        ConfigMall mall = ConfigManager.GetConfig<ConfigMall>();
        m_weaponLine = mall.GetMallLine(this._data.ID, (int)shopType.MALLSHOP);
        if (m_weaponLine != null && ItemDataManager.IsSale(m_weaponLine))
        {
            return shopType.MALLSHOP;
        }
        m_weaponLine = mall.GetMallLine(this._data.ID, (int)shopType.SHARESHOP);
        if (m_weaponLine != null && ItemDataManager.IsSale(m_weaponLine))
        {
            return shopType.SHARESHOP;
        }
        m_weaponLine = mall.GetMallLine(this._data.ID, (int)shopType.HEROSHOP);
        if (m_weaponLine != null && ItemDataManager.IsSale(m_weaponLine))
        {
            return shopType.HEROSHOP;
        }
        m_weaponLine = mall.GetMallLine(this._data.ID, (int)shopType.STORYSHOP);
        if (m_weaponLine != null && ItemDataManager.IsSale(m_weaponLine))
        {
            return shopType.STORYSHOP;
        }
        return shopType.NOSHOP;
    }

    /// <summary>
    /// Hides upgrade, awaken and the super-attribute rows below the unlock level; HideNextLvInfo,
    /// called later from UpdateItemDetailView, sets m_superAttr and m_bottomLine again from the
    /// weapon level, so the later call decides.
    /// </summary>
    private void StrengthenFilter()
    {
        if (PanelStrengthenMain.Lev < PanelStrengthenMain.OpenLv)
        {
            ExtendFuncHelper.TrySetActive(m_upgrade_btn, false);
            ExtendFuncHelper.TrySetActive(m_active_btn, false);
            ExtendFuncHelper.TrySetActive(m_superAttr, false);
            ExtendFuncHelper.TrySetActive(m_bottomLine, false);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_upgrade_btn, true);
            ExtendFuncHelper.TrySetActive(m_active_btn, true);
            ExtendFuncHelper.TrySetActive(m_superAttr, true);
            ExtendFuncHelper.TrySetActive(m_bottomLine, true);
        }
        ExtendFuncHelper.TrySetActive(m_starGroup, PanelStrengthenMain.IsStrengthenOpen);
    }

    /// <summary>
    /// Redraws everything about the weapon; it returns while an exp animation is running, and
    /// Update calls it again once the last segment finishes.
    /// </summary>
    private void UpdateItemDetailView()
    {
        if (this._data == null || this._tween_data != Vector3.zero)
        {
            return;
        }
        if (!string.IsNullOrEmpty(this._data.LevelTag))
        {
            ExtendFuncHelper.TrySetActive(m_levelTagObj, true);
            ExtendFuncHelper.SetSprite(m_levelTag, ResourceManager.LoadSprite("Common", this._data.LevelTag));
            m_levelTag.SetNativeSize();
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_levelTagObj, false);
        }

        toc_player_stop_weapon_train gain_para = this._gain_data;
        this._gain_data = null;
        // The model's strengthen data is reloaded unless both a training result and a snapshot
        // exist; with both, the old snapshot is kept so the animation starts where the bar was.
        if (gain_para == null || this._strengthen_data == null)
        {
            this._strengthen_data = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._data.ID);
        }

        // Splits the gain into one segment per level: from level 2 with 30 exp, NeedExp 100 and
        // 200 for levels 3 and 4, and a gain of 250, the segments are (30,100,100) and
        // (0,180,200).
        if (gain_para != null && gain_para.gain_exp > 0)
        {
            this._tween_v = gain_para.gain_exp / 1.5f;
            this._tween_list = new Queue<Vector3>();
            TDStrengthenLevel[] levelInfos = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStateLevelInfo(this._strengthen_data.state, this._data.StrengthenGroup);
            if (levelInfos != null && levelInfos.Length > 0)
            {
                foreach (TDStrengthenLevel info in levelInfos)
                {
                    if (info.Level > this._strengthen_data.level)
                    {
                        if (gain_para.gain_exp <= 0)
                        {
                            break;
                        }
                        // Only the first level above the current one starts from cur_exp; later
                        // levels start from 0.
                        Vector3 data = new Vector3(info.Level == this._strengthen_data.level + 1 ? this._strengthen_data.cur_exp : 0, 0f, info.NeedExp);
                        data.y = (gain_para.gain_exp > info.NeedExp - data.x) ? info.NeedExp : data.x + gain_para.gain_exp;
                        // The message's own gain_exp is reduced by each segment's length, and the
                        // loop stops once it reaches 0.
                        gain_para.gain_exp -= (int)(data.y - data.x);
                        this._tween_list.Enqueue(data);
                    }
                }
            }
            this._tween_data = this._tween_list.Count > 0 ? this._tween_list.Dequeue() : Vector3.zero;
        }
        // With no queue the animation state is forced to zero, so the early return cannot block
        // later redraws.
        this._tween_data = this._tween_list == null ? Vector3.zero : this._tween_data;

        // Shows awaken attributes up to two levels past the current one; the loop stops at the
        // first entry above that limit, so later entries are never read.
        int awaken_lv = this._strengthen_data.awaken_data != null ? this._strengthen_data.awaken_data.level : 0;
        TDWeaponAwaken[] awakenAttributes = ConfigManager.GetConfig<ConfigWeaponAwaken>().GetWakeupData(this._data.ID);
        int available_idx = 0;
        float wofy = Math.Abs(this._awaken_prop_txt.transform.localPosition.y);
        List<string> txtList = new List<string>();
        for (available_idx = 0; awakenAttributes != null && available_idx < awakenAttributes.Length; available_idx++)
        {
            if(awakenAttributes[available_idx].AwakenLevel > awaken_lv + 2)
            {
                break;
            }
            string tmp = new CDAwakenProp(awakenAttributes[available_idx], this._strengthen_data.awaken_data).GenInfoTxt();
            if (!string.IsNullOrEmpty(tmp))
            {
                txtList.Add(tmp);
            }
        }

        Text txt = this._awaken_prop_txt.Find("Text").GetComponent<Text>();
        // Each attribute text is separated by a blank line; entries whose text comes out empty are
        // left out.
        txt.text = string.Join("\n\n", txtList.ToArray());
        wofy += this._awaken_prop_txt.sizeDelta.y;
        // Each awaken icon stands for two levels: at awaken level 3, ceil(1.5) gives two icons,
        // the first full and the second half-filled.
        if (awaken_lv > 0)
        {
            ExtendFuncHelper.TrySetActive(this._awakenGroup.parent.gameObject, true);
            ExtendFuncHelper.TrySetActive(this.m_tranStarParent.parent.gameObject, false);
            float tmp_fill = Mathf.Ceil(awaken_lv / 2f);
            for (int i = 0; i < _awakenGroup.childCount; i++)
            {
                Image img = this._awakenGroup.GetChild(i).GetComponent<Image>();
                ExtendFuncHelper.TrySetActive(img.gameObject, i < tmp_fill);
                if (img.gameObject.activeSelf)
                {
                    img.fillAmount = awaken_lv < (i + 1) * 2 ? 0.5f : 1f;
                }
            }
        }
        else
        {
            ExtendFuncHelper.TrySetActive(this._awakenGroup.parent.gameObject, false);
            if(PanelStrengthenMain.IsStrengthenOpen)
            {
                ExtendFuncHelper.TrySetActive(this.m_tranStarParent.parent.gameObject, true);
            }
            // Without awakening, the first state stars are shown and the rest hidden, so state 2
            // shows two stars.
            for (int i = 0; i < m_tranStarParent.childCount; i++)
            {
                ExtendFuncHelper.TrySetActive(this.m_tranStarParent.GetChild(i).gameObject, i < this._strengthen_data.state);
            }
        }


        int state = this._strengthen_data != null ? this._strengthen_data.state : 0;
        int cur_lv = this._strengthen_data != null ? this._strengthen_data.level : 1;
        TDStrengthenLevel[] tmp_level = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>().getStateLevelInfo(state, this._data.StrengthenGroup);
        // The max level is the Level of the last entry for this state, or 0 when the state has no
        // entries; the label then reads like 3/10.
        int max_lv = tmp_level.Length > 0 ? tmp_level[tmp_level.Length - 1].Level : 0;
        this._info_txt.text = string.Format("ур {0}", cur_lv + "/" + max_lv);
        HideNextLvInfo(cur_lv, max_lv);
        this._name_txt.text = this._data.DispName;
        ExtendFuncHelper.SetSprite(this._item_img, ResourceManager.LoadIcon(this._data.Icon), this._data.SubType);

        this._item_img.SetNativeSize();
        this._desc_txt.text = this._data.Desc;


        ConfigWeaponStrengthenLevel cfg_lv = ConfigManager.GetConfig<ConfigWeaponStrengthenLevel>();
        TDStrengthenLevel cur_info = cfg_lv.getStrengthenLevelInfo(this._strengthen_data.level, this._strengthen_data.state, this._data.StrengthenGroup);
        // Missing level configs are replaced with empty objects, so the checks below can read
        // NeedExp and State without null checks.
        cur_info = cur_info != null ? cur_info : new TDStrengthenLevel();
        TDStrengthenLevel next_info = cfg_lv.getStrengthenLevelInfo(this._strengthen_data.level + 1, this._strengthen_data.state, this._data.StrengthenGroup);
        next_info = next_info != null ? next_info : new TDStrengthenLevel();
        Singleton<StrengthenModel>.Instance.GenPartPropAddMap(this._sdata);
        Singleton<StrengthenModel>.Instance.GenSuitPropAddMap(this._sdata);
        Func<int, KeyValue<int, int>, float> calc_prop = delegate (int v, KeyValue<int, int> p)
        {
            return p.key == 1 ? ((v * p.value) / 1000f) : p.value;
        };
        this.m_propGrid.Data = ItemDataManager.GetPropRenderInfos(_data, true, false);
        // A next level with NeedExp above 0 fills the bar by ratio, so 40 of 160 gives 0.25; at
        // max level the bar is full and labelled as max.
        if (next_info != null && next_info.NeedExp > 0)
        {
            this._exp_pb.Find("pb_value").GetComponent<Image>().fillAmount = this._strengthen_data.cur_exp * 1f / next_info.NeedExp;
            this._exp_pb.Find("pb_label").GetComponent<Text>().text = string.Format("{0}/{1}", this._strengthen_data.cur_exp, next_info.NeedExp);
        }
        else
        {
            this._exp_pb.Find("pb_value").GetComponent<Image>().fillAmount = 1f;
            this._exp_pb.Find("pb_label").GetComponent<Text>().text = "Макс.";
        }


        // Counts equipped parts per suit ID; two parts from suit 7 give each of them a count of 2
        // for PlaySuitEffect, and parts with suit 0 get 0.
        CDItemData[] equ_parts = Singleton<StrengthenModel>.Instance.GenWeaponPartCDData(this._sdata, this._strengthen_data.state);
        Dictionary<int, int> suits = new Dictionary<int, int>();
        if (equ_parts != null && equ_parts.Length > 0)
        {
            for (int i = 0; i < equ_parts.Length; i++)
            {
                if (equ_parts[i].info is ConfigItemAccessoriesLine && (equ_parts[i].info as ConfigItemAccessoriesLine).Suit > 0)
                {
                    int tmp;
                    suits.TryGetValue((equ_parts[i].info as ConfigItemAccessoriesLine).Suit, out tmp);
                    tmp++;
                    suits[(equ_parts[i].info as ConfigItemAccessoriesLine).Suit] = tmp;
                }
            }
        }

        for (int i = 0; i < this._set_part_list.Length; i++)
        {
            CDItemData tmp_data = equ_parts != null && i < equ_parts.Length ? equ_parts[i] : null;
            this._set_part_list[i].SetData(tmp_data);

            int tmp_suit = 0;
            if (tmp_data != null && tmp_data.info is ConfigItemAccessoriesLine)
            {
                suits.TryGetValue((tmp_data.info as ConfigItemAccessoriesLine).Suit, out tmp_suit);
            }
            this._set_part_list[i].PlaySuitEffect(tmp_suit);
        }

        // The upgrade bubble shows only when the next level belongs to a higher state and every
        // consume item for that state is in the depot in sufficient count.
        bool show_tip = cur_info != null && next_info != null && next_info.State > cur_info.State;
        if (show_tip)
        {
            ConfigWeaponStrengthenStateLine levelInfo = ConfigManager.GetConfig<ConfigWeaponStrengthenState>().getUpgradeInfo(this._strengthen_data.weapon_id, next_info.State);
            show_tip = levelInfo != null;
            if (show_tip)
            {
                foreach (ItemInfo item in levelInfo.Consume)
                {
                    p_item sItem = ItemDataManager.GetDepotItem(item.ID);
                    if (sItem == null || sItem.item_cnt < item.cnt)
                    {
                        show_tip = false;
                        break;
                    }
                }
            }
        }
        this._upgrade_tip.enabled = show_tip;
        ExtendFuncHelper.TrySetActive(this._awake_tip, ItemDataManager.CanWeaponAwaken(this._data.ID));


        // SpecialAtt holds the attribute ID at index 0 and a star count at index 1; [12, 3] fills
        // the star list with three copies of the attribute's icon.
        ConfigWeaponSpecialAttrLine signing1;
        if(_data.SpecialAtt.Length!=0)
        {
            signing1 = ConfigManager.GetConfig<ConfigWeaponSpecialAttr>().GetLine(_data.SpecialAtt[0]);
            ExtendFuncHelper.TrySetActive(m_starList.gameObject, true);
            ExtendFuncHelper.TrySetActive(m_textNoAttr,false);
            m_specialAttrText.text = signing1.Name;
            string[] strarry = new string[_data.SpecialAtt[1]];
            for(int i = 0;i<strarry.Length;i++)
                strarry[i] = signing1.Icon;
            m_starList.Data = strarry;
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_starList.gameObject, false);
            ExtendFuncHelper.TrySetActive(m_textNoAttr, true); 
            m_specialAttrText.text = "Особые х-ки";
        }
    }

    /// <summary>
    /// At max level the current column is centred and the next-level column, arrows and
    /// super-attribute rows are hidden; below max they are restored to the left layout.
    /// </summary>
    private void HideNextLvInfo(int level,int maxLevel)
    {
        if (level >= maxLevel)
        {
            m_nowTxt.transform.localPosition = m_middleTextPos;
            ExtendFuncHelper.TrySetActive(m_nextTxt, false);

            GameObject[] leftTextArray = m_leftTextList.ToArray();
            ExtendFuncHelper.TrySetActive(m_superAttr, false);
            ExtendFuncHelper.TrySetActive(m_bottomLine, false);
            // The loop length comes from m_leftTextList, and the same index is used for
            // m_rightTextList and m_arrowList.
            for (int i=0;i < leftTextArray.Length;i++)
            {
                m_leftTextList[i].transform.localPosition = m_middlePos;
                ExtendFuncHelper.TrySetActive(m_rightTextList[i], false);
                ExtendFuncHelper.TrySetActive(m_arrowList[i], false);
            }
        }
        else
        {
            m_nowTxt.transform.localPosition = m_leftTextPos;
            ExtendFuncHelper.TrySetActive(m_nextTxt, true);
            
            GameObject[] leftTextArray = m_leftTextList.ToArray();
            ExtendFuncHelper.TrySetActive(m_superAttr, true);
            ExtendFuncHelper.TrySetActive(m_bottomLine, true);
            for (int i = 0; i < leftTextArray.Length; i++)
            {
                m_leftTextList[i].transform.localPosition = m_leftPos;
                ExtendFuncHelper.TrySetActive(m_rightTextList[i], true);
                ExtendFuncHelper.TrySetActive(m_arrowList[i], true);
            }
            
        }
    }

    /// <summary>
    /// Clears the parameters, weapon and animation so the next OnShow starts fresh, hides the model
    /// and destroys the effects created in OnShow.
    /// </summary>
    public override void OnHide()
    {
        this.m_params = null;
        this._data = null;
        this._tween_data = Vector3.zero;
        this._tween_list = null;
        WeaponDisplay.Visible = false;
        if (this._item_effect != null)
        {
            this._item_effect.Destroy();
            this._item_effect = null;
        }

        if (this._item_effect_cold != null)
        {
            this._item_effect_cold.Destroy();
            this._item_effect_cold = null;
        }
    }

    public override void OnBack()
    {
        // A parameter array of exactly three entries returns to the training panel; any other
        // count, including a fourth slot entry, returns to PanelStrengthen with an empty
        // three-slot array.
        if (this.m_params != null && this.m_params.Length == 3)
        {
            UIManager.ShowPanel<PanelStrengthenTrain>();
        }
        else
        {
            UIManager.ShowPanel<PanelStrengthen>(new object[3]);
        }
    }

    public override void OnDestroy()
    {

    }

    public override void Update()
    {
        if(!m_userDraging && IsOpen())
        {
            // Auto-rotation turns the model at 25 units per second while the panel is open and the
            // user is not holding the model.
            WeaponDisplay.Rotation(-Time.deltaTime * 25);
        }
        if (this._tween_data == Vector3.zero)
        {
            return;
        }

        // At a gain of 250 the speed is about 166.7 exp per second, so the (30,100,100) segment
        // takes about 0.42 seconds.
        this._tween_data.x += this._tween_v * Time.deltaTime;
        if (this._tween_data.z > 0)
        {
            this._exp_pb.Find("pb_value").GetComponent<Image>().fillAmount = this._tween_data.x * 1f / this._tween_data.z;
            this._exp_pb.Find("pb_label").GetComponent<Text>().text = string.Format("{0}/{1}", (int)this._tween_data.x, this._tween_data.z);
        }
        // Reaching y moves on to the next queued segment; an empty queue sets the state to zero,
        // which ends the animation.
        if (this._tween_data.x >= this._tween_data.y)
        {
            this._tween_data = this._tween_list.Count > 0 ? this._tween_list.Dequeue() : Vector3.zero;
        }

        // When the animation ends, strengthen data is reloaded from the model and the view is
        // redrawn with the final values.
        if (this._tween_data == Vector3.zero)
        {
            this._tween_data = Vector3.zero;
            this._strengthen_data = this._data != null ? Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._data.ID) : null;
            this.UpdateItemDetailView();
        }
    }

    /// <summary>
    /// Handlers named after server messages; these two forward the model's latest strengthen info
    /// for the message's weapon to updateStrengthenData, which ignores other weapons.
    /// </summary>
    private void Toc_player_upgrade_weapon_strengthen_state(toc_player_upgrade_weapon_strengthen_state data)
    {
        this.updateStrengthenData(Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(data.weapon_id));
    }

    private void Toc_player_weapon_strengthen_info(toc_player_weapon_strengthen_info data)
    {
        this.updateStrengthenData(Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(data.info.weapon_id));
    }

    /// <summary>
    /// Awakening changes only the strengthen data, so it is reloaded and the view redrawn without
    /// the upgrade effects.
    /// </summary>
    private void Toc_player_weapon_awaken(toc_player_weapon_awaken data)
    {
        if(this._data == null || this._data.ID != data.weapon_id)
        {
            return;
        }

        this._strengthen_data = Singleton<StrengthenModel>.Instance.getSStrengthenDataByCode(this._data.ID);
        UpdateItemDetailView();
    }

    /// <summary>
    /// After a sale the selection mode is left through the null-target path and the grid is rebuilt
    /// with every part type, which drops any drop-list filter.
    /// </summary>
    private void Toc_player_buyback_weapon_accessory(toc_player_buyback_weapon_accessory data)
    {
        TipsManager.Instance.showTips(string.Format("получ.{0} монет", data.coin));
        OnPartFunBtnClick(null, null);
        OnUpdatePartListData();
    }

    /// <summary>
    /// The depot item is reloaded because its accessory data has changed; the slots and the grid
    /// are then both redrawn.
    /// </summary>
    private void Toc_player_unequip_weapon_accessory(toc_player_unequip_weapon_accessory data)
    {
        TipsManager.Instance.showTips("Деталь снята");
        if(this._data == null || this._data.ID <= 0)
        {
            return;
        }
        this._sdata = ItemDataManager.GetDepoUnlimitItem(this._data.ID);
        this.UpdateItemDetailView();
        this.OnUpdatePartListData();
    }

    private void Toc_player_equip_weapon_accessory(toc_player_equip_weapon_accessory data)
    {
        TipsManager.Instance.showTips("Деталь закреплена");
        if (this._data == null || this._data.ID <= 0)
        {
            return;
        }
        this._sdata = ItemDataManager.GetDepoUnlimitItem(this._data.ID);
        this.UpdateItemDetailView();
        this.OnUpdatePartListData();

        // Plays the inlay effect on the first slot whose KeyValue extend value matches the
        // equipped position.
        if(this._set_part_list != null && this._set_part_list.Length > 0)
        {
            foreach(PartSetItemRender ps in this._set_part_list)
            {
                if(ps.data != null && ps.data.extend is KeyValue<int, int> && (ps.data.extend as KeyValue<int, int>).value == data.pos)
                {
                    UIEffect.ShowEffect(ps.transform, "UI_xiangqiancao", 0.5f);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Leaves appraise mode, then plays effects on the cells still holding the appraised materials,
    /// pairing meterial_list and accessory_list by index.
    /// </summary>
    private void Toc_player_test_accessory_meterial(toc_player_test_accessory_meterial data)
    {
        TipsManager.Instance.showTips("Деталь распознана");
        AudioManager.PlayUISound("strengthenAppraise");
        OnPartFunBtnClick(null, null);

        List<ItemRender> render_list = this._part_dg.ItemRenders;
        for(int i = 0; i < data.meterial_list.Length; i++)
        {
            foreach(ItemRender render in render_list)
            {
                if(render.m_renderData is CDItemData && (render.m_renderData as CDItemData).sdata.uid == data.meterial_list[i])
                {
                    this.PlayTestEffect(render, data.accessory_list[i]);
                    break;
                }
            }
        }

        // One second later the grid is rebuilt and the first new accessory is scrolled into view,
        // so the effects play on the old cells before they are replaced.
        TimerManager.SetTimeOut(1f, () => { this.OnUpdatePartListData(null, data.accessory_list[0].uid); });
    }

    /// <summary>
    /// Only refreshes the depot item when this weapon is granted; the view is not redrawn here.
    /// </summary>
    private void Toc_item_new(toc_item_new data)
    {
        if(this._data != null && this._data.ID == data.item.item_id)
        {
            this._sdata = ItemDataManager.GetDepoUnlimitItem(this._data.ID);
        }
    }

    /// <summary>
    /// Floats one text per added property, using the absolute value: AddType 1 is shown in tenths
    /// of a percent, so 125 becomes 12.5%, and other types as whole numbers.
    /// </summary>
    private void PlayTestEffect(ItemRender render, p_item sdata)
    {
        UIEffect.ShowEffect(render.transform, "UI_peijianku", 0.5f);
        ConfigItemAccessoriesLine info = ItemDataManager.GetItem(sdata.item_id) as ConfigItemAccessoriesLine;
        ConfigAccessoryQualityLine[] acLine = info != null ? info.GetAddProp() : null;
        if(acLine != null && acLine.Length > 0)
        {
            ConfigPropDef propDef = ConfigManager.GetConfig<ConfigPropDef>();
            List<string> txts = new List<string>();
            for(int i = 0; acLine != null && i < acLine.Length; i++)
            {
                if(sdata.accessory_values != null && i < sdata.accessory_values.Length && acLine[i] != null)
                {
                    int v = Mathf.Abs(sdata.accessory_values[i]);
                    txts.Add(string.Format("{0}+{1}", propDef.GetDispPropName(info.DispProps[i]), acLine[i].AddType == 1 ? (v / 10f).ToString("0.##") + "%" : v.ToString()));
                }
            }
            if(txts.Count > 0)
            {
                FloatTextUIEffect.Instance.Play(txts.ToArray(), render.transform, 18f, 0.5f, 0.25f, 16);
            }
        }
    }
}
