/*
 * Shows a themed activity list. OnShow reads the theme config row picked by the first panel
 * parameter, sets a countdown label and an advert image, and gives the theme's event rows that
 * have player event data to a DataGrid. The DataGrid draws each row through the nested
 * ActivityFrameItem. Update then lowers the countdown once per accumulated second. Each row shows
 * its condition, its progress text and one of three buttons chosen by event status, plus either a
 * reward icon or up to two reward items with tooltips. Every row redraws itself when
 * "ACTIVITYFRAME_UPDATE_EVENT" is dispatched. Init must run before OnShow, since Init creates the
 * grid that OnShow fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelActivityFrameList : BasePanel
{
    private Text m_txtTime;
    private Image m_advertPic;
    private GameObject m_gridContent;
    private GameObject m_gridItem;
    private DataGrid m_dataGrid;
    /// <summary>
    /// Countdown in whole seconds. OnShow sets it to -1 before choosing a mode, and any value of
    /// zero or below stops Update from ticking.
    /// </summary>
    private int m_restTime;
    /// <summary>
    /// Frame time gathered between one-second countdown ticks.
    /// </summary>
    private float m_timeClick;
    /// <summary>
    /// Row pitch, the grid cell height plus the vertical spacing. For example, a cell 120 high with
    /// spacing 10 gives 130.
    /// </summary>
    private int m_itemHeight;
    private Scrollbar m_sBar;
    public PanelActivityFrameList()
    {
        // Registers the prefab and preloads it together with the Icon and ActivityFrame atlases,
        // which the advert and row sprites are drawn from.
        this.SetPanelPrefabPath("UI/ActivityFrame/PanelActivityFrameList");
        this.AddPreLoadRes("UI/ActivityFrame/PanelActivityFrameList", EResType.UI, 0);
        this.AddPreLoadRes("Atlas/Icon", EResType.Atlas, 0);
        this.AddPreLoadRes("Atlas/ActivityFrame", EResType.Atlas, 0);
    }

    public override void Init()
    {
        this.m_txtTime = this.m_tran.Find("time_txt").GetComponent<Text>();
        this.m_advertPic = this.m_tran.Find("TopAdvert/AdvertPic").GetComponent<Image>();
        this.m_gridContent = this.m_tran.Find("ScrollDataGrid/content").gameObject;
        this.m_sBar = this.m_tran.Find("VBScrollBar").GetComponent<Scrollbar>();
        // The existing row under content becomes the grid's render template, with
        // ActivityFrameItem as the script type for every row.
        this.m_gridItem = this.m_gridContent.transform.FindChild("ActivityFrameItem").gameObject;
        this.m_dataGrid = this.m_gridContent.AddComponent<DataGrid>();
        this.m_dataGrid.SetItemRender(this.m_gridItem, typeof(ActivityFrameItem));
        GridLayoutGroup component = this.m_gridContent.GetComponent<GridLayoutGroup>();
        this.m_itemHeight = (int) (component.cellSize.y + component.spacing.y);
    }

    public override void InitEvent()
    {
    }

    public override void OnBack()
    {
    }

    public override void OnDestroy()
    {
    }

    public override void OnHide()
    {
    }

    public override void OnShow()
    {
        // Reset first, so a theme whose end text is shown verbatim leaves Update idle.
        this.m_restTime = -1;
        if ((this.m_params != null) && (this.m_params.Length >= 1))
        {
            int num;
            // The first parameter is unboxed with an int cast, so the caller must pass a boxed int
            // theme id.
            ConfigEventThemeLine line = ConfigManager.GetConfig<ConfigEventTheme>().GetLine((int) this.m_params[0]);
            // An empty or null EndTimeDec means EndTime is an unsigned timestamp string, and the
            // countdown runs from now until that moment.
            if ((line.EndTimeDec == "") || (line.EndTimeDec == null))
            {
                this.m_restTime = (int) TimeUtil.GetRemainTime(uint.Parse(line.EndTime)).TotalSeconds;
                this.m_txtTime.text = "Отсчёт:" + TimeUtil.FormatTime(this.m_restTime, 4, true) + "Завершает";
            }
            else if (line.EndTimeDec == "use_serverTime")
            {
                // The "use_serverTime" mode ends the countdown relative to the player's
                // create_time. The first ';' field of the first listed event's TargetParam is
                // multiplied by 0x15180 (86400) and added to it. For example, TargetParam "7;3"
                // adds 604800.
                ConfigEventListLine line2 = ConfigManager.GetConfig<ConfigEventList>().GetLine(line.EventList[0]);
                string[] strArray = line2.TargetParam.Split(new char[] { ';' });
                int num2 = PlayerSystem.roleData.create_time + (int.Parse(strArray[0]) * 0x15180);
                this.m_restTime = (int) TimeUtil.GetRemainTime((uint) num2).TotalSeconds;
                this.m_txtTime.text = "Отсчёт:" + TimeUtil.FormatTime(this.m_restTime, 4, true) + "Завершает";
            }
            else
            {
                // Any other EndTimeDec is shown as plain text, and m_restTime stays -1, so no
                // countdown runs.
                this.m_txtTime.text = line.EndTimeDec;
            }
            ExtendFuncHelper.SetSprite(this.m_advertPic, (UnityEngine.Object) ResourceManager.LoadSprite("ActivityFrame", line.AdvertPic), "");
            List<ConfigEventListLine> list = new List<ConfigEventListLine>();
            // Position in EventList of the first event whose status check returns 1. It stays -1
            // until one is found.
            int num3 = -1;
            if (line.EventList != null)
            {
                num = 0;
                int length = line.EventList.Length;
                while (num < length)
                {
                    ConfigEventListLine line3 = ConfigManager.GetConfig<ConfigEventList>().GetLine(line.EventList[num]);
                    // Event ids with no config row are skipped entirely.
                    if (line3 != null)
                    {
                        // Only events the player has server data for are listed.
                        if (ActivityFrameDataManager.getEventData(line3.Id) != null)
                        {
                            list.Add(line3);
                        }
                        // The status check runs even for events left out of list, and num counts
                        // positions in EventList, including the skipped ones.
                        if ((num3 == -1) && (ActivityFrameDataManager.checkEventSatus(line3.Id) == 1))
                        {
                            num3 = num;
                        }
                    }
                    num++;
                }
                this.m_dataGrid.Data = list.ToArray();
                // When no event has status 1, the grid scrolls to its first row.
                if (num3 == -1)
                {
                    num3 = 0;
                }
                this.m_dataGrid.ShowItemOnTop(num3);
            }
        }
    }

    public override void Update()
    {
        // Ticks only while time remains. When the summed deltaTime reaches 1, it is reset to 0, so
        // any overshoot is dropped. One second is then subtracted and the label redrawn. The label
        // therefore stops changing once it reaches 0.
        if (this.m_restTime > 0)
        {
            this.m_timeClick += Time.deltaTime;
            if (this.m_timeClick >= 1f)
            {
                this.m_timeClick = 0f;
                this.m_restTime--;
                this.m_txtTime.text = "Отсчёт:" + TimeUtil.FormatTime(this.m_restTime, 4, true) + "Завершает";
            }
        }
    }

    /// <summary>
    /// One row of the activity grid. OnSetData fills it from a ConfigEventListLine and the player's
    /// event data looked up by the row's id.
    /// </summary>
    public class ActivityFrameItem : ItemRender
    {
        private Text m_txtCondition;
        private Text m_txtProcess;
        private GameObject m_goItem;
        private GameObject m_goEquip;
        private GameObject m_rewardIcon;
        private GameObject m_btnGet;
        private GameObject m_btnGo;
        private GameObject m_btnGetted;
        /// <summary>
        /// Config row of the event this row shows. The button handlers and UpdateEvent all read it.
        /// </summary>
        private ConfigEventListLine m_dataCfg;
        private p_player_event m_serverData;
        /// <summary>
        /// Reward item configs read by the tooltip delegates when a tooltip is shown. item1 and the
        /// equip slot both use m_itemCfg1.
        /// </summary>
        private ConfigItemLine m_itemCfg1;
        private ConfigItemLine m_itemCfg2;
        /// <summary>
        /// Local positions for item1: twoPos when a second reward item is shown beside it, onePos
        /// when it stands alone.
        /// </summary>
        private Vector3 twoPos = new Vector3(-75f, 0f, 0f);
        private Vector3 onePos = new Vector3(-18f, 0f, 0f);

        public override void Awake()
        {
            this.m_txtCondition = base.transform.Find("condition").GetComponent<Text>();
            this.m_txtProcess = base.transform.Find("process").GetComponent<Text>();
            this.m_goItem = base.transform.Find("item_list").gameObject;
            this.m_goEquip = base.transform.Find("equip_list").gameObject;
            this.m_btnGet = base.transform.Find("btn_get").gameObject;
            this.m_btnGo = base.transform.Find("btn_go").gameObject;
            this.m_btnGetted = base.transform.Find("btn_getted").gameObject;
            this.m_rewardIcon = base.transform.Find("RewardIcon").gameObject;
            UGUIClickHandler.Get(this.m_btnGet).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.onClickBtnGetHandler);
            UGUIClickHandler.Get(this.m_btnGo).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.onClickBtnGoHandler);
            // Every row subscribes to the same global event, so one dispatch makes all rows redraw
            // through UpdateEvent.
            GameDispatcher.AddEventListener("ACTIVITYFRAME_UPDATE_EVENT", new EventCallback(this.UpdateEvent));
            // The tooltip delegates read the item fields at the moment a tooltip is requested, so
            // they show whatever OnSetData stored last. A null field gives a null tooltip.
            MiniTipsManager.get(this.m_goEquip.gameObject).miniTipsDataFunc = delegate (GameObject go) {
                if (this.m_itemCfg1 == null)
                {
                    return null;
                }
                return new MiniTipsData { name = this.m_itemCfg1.DispName, dec = this.m_itemCfg1.Desc };
            };
            MiniTipsManager.get(this.m_goItem.transform.FindChild("item1").gameObject).miniTipsDataFunc = delegate (GameObject go) {
                if (this.m_itemCfg1 == null)
                {
                    return null;
                }
                return new MiniTipsData { name = this.m_itemCfg1.DispName, dec = this.m_itemCfg1.Desc };
            };
            MiniTipsManager.get(this.m_goItem.transform.FindChild("item2").gameObject).miniTipsDataFunc = delegate (GameObject go) {
                if (this.m_itemCfg2 == null)
                {
                    return null;
                }
                return new MiniTipsData { name = this.m_itemCfg2.DispName, dec = this.m_itemCfg2.Desc };
            };
        }

        private void OnDestroy()
        {
            // A new delegate over the same method and instance compares equal, so this removes the
            // listener that Awake added.
            GameDispatcher.RemoveEventListener("ACTIVITYFRAME_UPDATE_EVENT", new EventCallback(this.UpdateEvent));
        }

        private void onClickBtnGetHandler(GameObject target, PointerEventData eventData)
        {
            // Only sends the claim request for this row's event id. Button states change when the
            // update event later triggers a redraw.
            NetLayer.Send(new tos_player_take_event_reward { event_id = this.m_dataCfg.Id });
        }

        private void onClickBtnGoHandler(GameObject target, PointerEventData eventData)
        {
            // Does nothing unless GoPage names a panel. After switching to that panel, PanelEvent
            // is hidden if it is open.
            if (((this.m_dataCfg != null) && (this.m_dataCfg.GoPage != null)) && (this.m_dataCfg.GoPage != ""))
            {
                UIManager.GotoPanel(this.m_dataCfg.GoPage, null);
                PanelEvent panel = UIManager.GetPanel<PanelEvent>();
                if (panel != null)
                {
                    panel.HidePanel();
                }
            }
        }

        protected override void OnSetData(object data)
        {
            if (data != null)
            {
                this.m_dataCfg = data as ConfigEventListLine;
                this.m_txtCondition.text = this.m_dataCfg.ConditionDec;
                int nowTimeStamp = TimeUtil.GetNowTimeStamp();
                p_player_event eventData = ActivityFrameDataManager.getEventData(this.m_dataCfg.Id);
                if (eventData != null)
                {
                    int eventSatus = ActivityFrameDataManager.getEventSatus((p_player_event) eventData);
                    // All three buttons are hidden first, so a reused row never keeps a previous
                    // event's button.
                    ExtendFuncHelper.TrySetActive(this.m_btnGet, false);
                    ExtendFuncHelper.TrySetActive(this.m_btnGo, false);
                    ExtendFuncHelper.TrySetActive(this.m_btnGetted, false);
                    // TimeStart is parsed as uint. Comparing it with the int timestamp widens both
                    // sides to long. Before the start time, the progress text says the event has
                    // not begun.
                    if (nowTimeStamp < uint.Parse(this.m_dataCfg.TimeStart))
                    {
                        this.m_txtProcess.text = "Событие еще не началось";
                    }
                    else if (this.m_dataCfg.ProcessDec.IndexOf('%') != -1)
                    {
                        // A ProcessDec containing '%' is a template whose two markers are replaced
                        // by progress and total. For example, "Done %/%" splits into "Done ", "/"
                        // and "", which gives "Done 3/10" for progress 3 and total 10. Any other
                        // piece count leaves the label text unchanged.
                        string[] strArray = this.m_dataCfg.ProcessDec.Split(new char[] { '%' });
                        if (strArray.Length == 3)
                        {
                            object[] objArray2 = new object[] { strArray[0], eventData.progress, strArray[1], eventData.total, strArray[2] };
                            this.m_txtProcess.text = string.Concat(objArray2);
                        }
                    }
                    else
                    {
                        this.m_txtProcess.text = this.m_dataCfg.ProcessDec;
                    }
                    // Status -1 shows the claimed marker and replaces the progress text. Status 0
                    // shows Go only when GoPage is set. Status 1 shows Get. Any other value leaves
                    // all three buttons hidden.
                    switch (eventSatus)
                    {
                        case -1:
                            ExtendFuncHelper.TrySetActive(this.m_btnGetted, true);
                            this.m_txtProcess.text = "Завершено";
                            break;

                        case 0:
                            if ((this.m_dataCfg.GoPage != null) && (this.m_dataCfg.GoPage != ""))
                            {
                                ExtendFuncHelper.TrySetActive(this.m_btnGo, true);
                            }
                            break;

                        case 1:
                            ExtendFuncHelper.TrySetActive(this.m_btnGet, true);
                            break;
                    }
                }
                // The reward icon is hidden first and shown again only when RewardIcon is
                // non-empty. In that case the single Activity-atlas sprite replaces both item
                // slots.
                ExtendFuncHelper.TrySetActive(this.m_rewardIcon, false);
                if ((this.m_dataCfg.RewardIcon != null) && (this.m_dataCfg.RewardIcon != ""))
                {
                    ExtendFuncHelper.TrySetActive(this.m_rewardIcon, true);
                    this.m_rewardIcon.transform.Find("name").GetComponent<Text>().text = this.m_dataCfg.RewardName;
                    ExtendFuncHelper.SetSprite(this.m_rewardIcon.GetComponent<Image>(), (UnityEngine.Object) ResourceManager.LoadSprite("Activity", this.m_dataCfg.RewardIcon), "");
                    this.m_rewardIcon.GetComponent<Image>().SetNativeSize();
                    ExtendFuncHelper.TrySetActive(this.m_goEquip, false);
                    ExtendFuncHelper.TrySetActive(this.m_goItem, false);
                }
                else
                {
                    // Without a reward icon, the reward config decides the display. If its first
                    // item is equipment, only that item is shown, in the equip slot, with its
                    // SubType passed to SetSprite. Otherwise up to two items are shown in the item
                    // slots. A missing or empty item list leaves the slots as they were.
                    ConfigRewardLine line = ConfigManager.GetConfig<ConfigReward>().GetLine(this.m_dataCfg.Reward);
                    if (((line != null) && (line.ItemList != null)) && (line.ItemList.Length != 0))
                    {
                        ConfigItemLine item = ItemDataManager.GetItem(line.ItemList[0].ID);
                        this.m_itemCfg1 = item;
                        if (item.Type == GameConst.ITEM_TYPE_EQUIP)
                        {
                            ExtendFuncHelper.TrySetActive(this.m_goEquip, true);
                            ExtendFuncHelper.TrySetActive(this.m_goItem, false);
                            ExtendFuncHelper.SetSprite(this.m_goEquip.transform.FindChild("img_equip").GetComponent<Image>(), (UnityEngine.Object) ResourceManager.LoadIcon(line.ItemList[0].ID), item.SubType);
                            this.m_goEquip.transform.FindChild("img_equip").GetComponent<Image>().SetNativeSize();
                            this.m_goEquip.transform.FindChild("name").GetComponent<Text>().text = this.m_dataCfg.RewardName;
                        }
                        else
                        {
                            ExtendFuncHelper.TrySetActive(this.m_goEquip, false);
                            ExtendFuncHelper.TrySetActive(this.m_goItem, true);
                            this.m_goItem.transform.FindChild("name").GetComponent<Text>().text = this.m_dataCfg.RewardName;
                            int length = line.ItemList.Length;
                            // Only two item slots exist, so any further reward items are not
                            // shown.
                            if (length > 2)
                            {
                                length = 2;
                            }
                            for (int i = 0; i < length; i++)
                            {
                                // Child paths under item_list are numbered from 1: index 0 fills
                                // item1 and index 1 fills item2.
                                string path = string.Format("item{0}/icon", (i + 1).ToString());
                                string str3 = string.Format("item{0}/num", (i + 1).ToString());
                                string str4 = string.Format("item{0}/name", (i + 1).ToString());
                                string str5 = string.Format("item{0}/discription", (i + 1).ToString());
                                ConfigItemLine line3 = ItemDataManager.GetItem(line.ItemList[i].ID);
                                if (i == 0)
                                {
                                    this.m_itemCfg1 = line3;
                                }
                                else
                                {
                                    this.m_itemCfg2 = line3;
                                }
                                ExtendFuncHelper.SetSprite(this.m_goItem.transform.FindChild(path).GetComponent<Image>(), (UnityEngine.Object) ResourceManager.LoadIcon(line.ItemList[i].ID), (line3 != null) ? line3.SubType : "");
                                // "ROLE" items keep their aspect ratio inside a fixed 151 by 87
                                // box. All other items show at the sprite's native size.
                                if (line3.SubType != "ROLE")
                                {
                                    this.m_goItem.transform.FindChild(path).GetComponent<Image>().preserveAspect = false;
                                    this.m_goItem.transform.FindChild(path).GetComponent<Image>().SetNativeSize();
                                }
                                else
                                {
                                    this.m_goItem.transform.FindChild(path).GetComponent<Image>().preserveAspect = true;
                                    this.m_goItem.transform.FindChild(path).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(151f, 87f);
                                }
                                this.m_goItem.transform.FindChild(str3).GetComponent<Text>().text = "X" + line.ItemList[i].cnt;
                                this.m_goItem.transform.FindChild(str4).GetComponent<Text>().text = line3.DispName;
                                this.m_goItem.transform.FindChild(str5).GetComponent<Text>().text = line3.Desc;
                            }
                            // Two items show the "add" marker and item2, and item1 moves to
                            // twoPos. One item hides both, and item1 moves to onePos.
                            if (length >= 2)
                            {
                                ExtendFuncHelper.TrySetActive(this.m_goItem.transform.FindChild("add").gameObject, true);
                                ExtendFuncHelper.TrySetActive(this.m_goItem.transform.FindChild("item2").gameObject, true);
                                this.m_goItem.transform.FindChild("item1").gameObject.GetComponent<RectTransform>().localPosition = this.twoPos;
                            }
                            else
                            {
                                ExtendFuncHelper.TrySetActive(this.m_goItem.transform.FindChild("add").gameObject, false);
                                ExtendFuncHelper.TrySetActive(this.m_goItem.transform.FindChild("item2").gameObject, false);
                                this.m_goItem.transform.FindChild("item1").gameObject.GetComponent<RectTransform>().localPosition = this.onePos;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateEvent()
        {
            // Redraws from the same config row. OnSetData looks up the player's event data again,
            // so status and progress come out current.
            this.OnSetData(this.m_dataCfg);
        }
    }
}
