/*
 * Renders one weapon-training slot card, identified by _data.index 1 to 4, which is either empty
 * or training a weapon. OnSetData switches between two layers. The empty layer shows locked,
 * buyable or selectable states for the slot. The training layer shows the weapon, the mode and the
 * stop and speed-up buttons. Update refreshes the countdown and earned-experience text once per
 * second and re-renders the card when time runs out. Clicks open the training setup panel or a
 * purchase panel for expansion cards, or send stop and speed-up requests through StrengthenModel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class TrainingItemRender : ItemRender
{
    /// <summary>
    /// Depot item ids of the expansion cards: 5047 opens slot 2 and 5048 opens slot 4 without the
    /// matching VIP level.
    /// </summary>
    public const int ExpandCard0 = 5047;

    public const int ExpandCard1 = 5048;

    private toc_player_weapon_train_info.train_info _data;

    /// <summary>
    /// Real time of the last Update refresh. A value of 0 forces an immediate refresh; -1 stops
    /// refreshing after training ends, until OnSetData resets it.
    /// </summary>
    private float _last_time;

    private Vector3 _orgin_worldPos;

    /// <summary>
    /// Prefab local position of the speed-up button, restored while training runs after the button
    /// was centred in the finished state.
    /// </summary>
    private Vector3 _orgin_localPos;

    private Transform _train_layer;

    private Transform _none_layer;

    private Image _desc_txt;

    private Image _item_img;

    private Text _name_txt;

    private Text _mode_txt;

    private Text _cd_txt;

    private Text _info_txt;

    private Button _action_btn;

    private Button _speedup_btn;

    private GameObject m_haveItem;

    private GameObject m_noItem;

    private Text m_leftTimeTxt;

    private GameObject m_text;

    private GameObject m_txtgo;

    /// <summary>
    /// The player's depot entry for the card, or null when it is not owned; every access queries
    /// ItemDataManager again.
    /// </summary>
    public static p_item ExpandItem0
    {
        get
        {
            return ItemDataManager.GetDepotItem(5047);
        }
    }

    public static p_item ExpandItem1
    {
        get
        {
            return ItemDataManager.GetDepotItem(5048);
        }
    }

    public override void Awake()
    {
        _train_layer = ((Component)this).transform.Find("train_layer");
        _none_layer = ((Component)this).transform.Find("none_layer");
        _desc_txt = ((Component)((Component)this).transform.Find("none_layer/haveItem/desc_txt")).GetComponent<Image>();
        m_txtgo = ((Component)((Component)_desc_txt).transform.Find("Text")).gameObject;
        _item_img = ((Component)((Component)this).transform.Find("item_img")).GetComponent<Image>();
        _name_txt = ((Component)((Component)this).transform.Find("name_txt")).GetComponent<Text>();
        _mode_txt = ((Component)((Component)this).transform.Find("train_layer/mode_txt")).GetComponent<Text>();
        _cd_txt = ((Component)((Component)this).transform.Find("train_layer/cd_txt")).GetComponent<Text>();
        _info_txt = ((Component)((Component)this).transform.Find("train_layer/info_txt")).GetComponent<Text>();
        _action_btn = ((Component)((Component)this).transform.Find("train_layer/action_btn")).GetComponent<Button>();
        _speedup_btn = ((Component)((Component)this).transform.Find("train_layer/speedup_btn")).GetComponent<Button>();
        // Captured here, before OnSetData moves the button.
        _orgin_localPos = ((Component)_speedup_btn).transform.localPosition;
        _orgin_worldPos = ((Component)_speedup_btn).transform.position;
        m_haveItem = ((Component)((Component)this).transform.Find("none_layer/haveItem")).gameObject;
        m_noItem = ((Component)((Component)this).transform.Find("none_layer/noItem")).gameObject;
        m_leftTimeTxt = ((Component)((Component)this).transform.Find("none_layer/haveItem/leftTimeTxt")).GetComponent<Text>();
        m_text = ((Component)((Component)this).transform.Find("none_layer/haveItem/Text")).gameObject;
        // The desc_txt image acts as the select button on empty slots. Both training buttons share
        // one handler, which tells them apart by GameObject name.
        UGUIClickHandler.Get(((Component)_desc_txt).gameObject).onPointerClick += onItemClickHandler;
        UGUIClickHandler.Get(((Component)_action_btn).gameObject).onPointerClick += onEndTrainHandler;
        UGUIClickHandler.Get(((Component)_speedup_btn).gameObject).onPointerClick += onEndTrainHandler;
        UGUIClickHandler.Get(((Component)((Component)this).transform.Find("none_layer/noItem/Button")).gameObject).onPointerClick += OnBuyClick;
    }

    private void OnBuyClick(GameObject target, PointerEventData eventData)
    {
        // Only slots 2 and 4 have a card to buy; other indices ignore the click.
        if (_data.index == 2)
        {
            int mallID = GetMallID(5047);
            if (mallID != -1)
            {
                UIManager.PopPanel<PanelBuy>(new object[1]
                {
                    ConfigManager.GetConfig<ConfigMall>().GetLine(mallID)
                }, false, null, LayerType.POP, 0.75f);
            }
        }
        else if (_data.index == 4)
        {
            int mallID2 = GetMallID(5048);
            if (mallID2 != -1)
            {
                UIManager.PopPanel<PanelBuy>(new object[1]
                {
                    ConfigManager.GetConfig<ConfigMall>().GetLine(mallID2)
                }, false, null, LayerType.POP, 0.75f);
            }
        }
    }

    /// <summary>
    /// Returns the ID of the first mall line for the current language that sells the item, or -1
    /// when there is none, in which case no buy panel opens.
    /// </summary>
    private int GetMallID(int itemID)
    {
        int result = -1;
        ConfigMallLine[] mallLineByLang = ConfigManager.GetConfig<ConfigMall>().GetMallLineByLang();
        for (int i = 0; i < mallLineByLang.Length; i++)
        {
            if (mallLineByLang[i].ItemId == itemID)
            {
                result = mallLineByLang[i].ID;
                break;
            }
        }
        return result;
    }

    private void onEndTrainHandler(GameObject target, PointerEventData eventData)
    {
        // An empty slot has nothing to stop or speed up.
        if (_data == null || _data.weapon == 0)
        {
            return;
        }
        // Once time is up, either button finishes training with mode 0 and no prompt.
        if (TimeUtil.GetRemainTime((uint)(_data.start_time + _data.need_time)).TotalSeconds <= 0.0)
        {
            Singleton<StrengthenModel>.Instance.Tos_player_stop_weapon_train(_data.index, 0);
            return;
        }
        // The stop button asks for confirmation, then sends mode 0; the prompt says this ends
        // experience gain and returns spent resources.
        if (target.name == "action_btn")
        {
            UIManager.ShowTipPanel("Прекратить получение опыта и вернуть потраченные ресурсы?", (Action)delegate
            {
                Singleton<StrengthenModel>.Instance.Tos_player_stop_weapon_train(_data.index, 0);
            }, null, true, false, null, null, 0f, 0);
            return;
        }
        ConfigWeaponTrainQuicken config = ConfigManager.GetConfig<ConfigWeaponTrainQuicken>();
        // The speed-up allowance is the VIP tier's Times plus one per unexpired card. For example,
        // Times 2 with card 5047 active gives 3.
        TDStrengthenTrainQuicken quickenUpper = config.GetQuickenUpper(PlayerSystem.roleData.vip_level);
        int num = (quickenUpper != null) ? quickenUpper.Times : 0;
        num += ((ExpandItem0 != null && (long)ExpandItem0.time_limit > TimeUtil.GetNowTimeStamp()) ? 1 : 0);
        num += ((ExpandItem1 != null && (long)ExpandItem1.time_limit > TimeUtil.GetNowTimeStamp()) ? 1 : 0);
        // Reads the cost row for the next attempt, quicken_times + 1; after 2 speed-ups that is
        // row 3. This path needs a VIP row to exist.
        if (quickenUpper != null && Singleton<StrengthenModel>.Instance.training_data.quicken_times < num)
        {
            TDStrengthenTrainQuicken line = config.GetLine(Singleton<StrengthenModel>.Instance.training_data.quicken_times + 1);
            if (line != null)
            {
                string text;
                // A nonzero Diamond cost prompts with the price; otherwise the prompt offers a
                // free speed-up. Both send mode 1.
                if (line.Diamond != 0)
                {
                    text = $"Стоимость ускорения: {line.Diamond} алм., применить?";
                    UIManager.ShowTipPanel(text, (Action)delegate
                    {
                        Singleton<StrengthenModel>.Instance.Tos_player_stop_weapon_train(_data.index, 1);
                    }, null, true, true, null, null, 0f, 0);
                }
                else
                {
                    text = $"Сегодня осталось 1 б/п ускорение. Применить?";
                    UIManager.ShowTipPanel(text, (Action)delegate
                    {
                        Singleton<StrengthenModel>.Instance.Tos_player_stop_weapon_train(_data.index, 1);
                    }, null, true, true, null, null, 0f, 0);
                }
            }
            else
            {
                // No cost row is configured for this attempt number.
                UIManager.ShowTipPanel("Попыток ускорения не осталось.", (string)null);
            }
        }
        else
        {
            // No VIP row, or the allowance is used up. The tip reports the daily limit when the
            // VIP maximum is reached; otherwise it says a training card is needed.
            int maxQuickenTimes = config.GetMaxQuickenTimes(PlayerSystem.roleData.vip_level);
            if (Singleton<StrengthenModel>.Instance.training_data.quicken_times >= maxQuickenTimes)
            {
                TipsManager.Instance.showTips("Достигнут дневной лимит ускорений", default(Vector4), default(Vector2), 3);
            }
            else
            {
                TipsManager.Instance.showTips("Исчерпан дневной лимит ускорений, нужна карта тренировки", default(Vector4), default(Vector2), 3);
            }
        }
    }

    private void onItemClickHandler(GameObject target, PointerEventData eventData)
    {
        // Opens setup only for an empty, unlocked slot: slot 1 always; slot 2 with VIP 1+ or an
        // unexpired card 5047; slot 3 at level 30+; slot 4 with VIP 2+ or an unexpired card 5048.
        if (_data != null && _data.weapon == 0 && (_data.index == 1 || (_data.index == 2 && (PlayerSystem.roleData.vip_level >= 1 || (ExpandItem0 != null && (long)ExpandItem0.time_limit > TimeUtil.GetNowTimeStamp()))) || (_data.index == 3 && PlayerSystem.roleData.level >= 30) || (_data.index == 4 && (PlayerSystem.roleData.vip_level >= 2 || (ExpandItem1 != null && (long)ExpandItem1.time_limit > TimeUtil.GetNowTimeStamp())))))
        {
            UIManager.ShowPanel<PanelStrengthenTrainSet>(new object[1]
            {
                _data.index
            }, (PanelCallback)null, (UIMsgCmdData)null);
        }
    }

    protected override void OnSetData(object data)
    {
        // The render is reused across slots, so the desc button's sprite, size and label are reset
        // first; the locked slot-3 branch below replaces them.
        ExtendFuncHelper.TrySetActive(m_txtgo, true);
        ExtendFuncHelper.SetSprite(_desc_txt, ResourceManager.LoadSprite("Common", "YellowBtn_upSkin"), "");
        ((Graphic)_desc_txt).rectTransform.sizeDelta = new Vector2(162.2f, 49f);
        _data = (data as toc_player_weapon_train_info.train_info);
        p_item expandItem = ExpandItem0;
        p_item expandItem2 = ExpandItem1;
        if (_data == null || _data.weapon == 0)
        {
            ExtendFuncHelper.TrySetActive(((Component)_none_layer).gameObject, true);
            ExtendFuncHelper.TrySetActive(((Component)_train_layer).gameObject, false);
            string spr = "train_item_none";
            string subspr = "select_item_txt";
            // Slot 1, slot 3 at level 30+ and null data keep the default empty-slot sprite.
            if (_data != null)
            {
                if (_data.index == 2)
                {
                    // Slot 2 counts as open with a card whose time_limit is 0 or still in the
                    // future, or at VIP 1+. The card's remaining time is shown only when a card is
                    // owned.
                    if ((expandItem != null && (expandItem.time_limit == 0 || (long)expandItem.time_limit > TimeUtil.GetNowTimeStamp())) || PlayerSystem.roleData.vip_level >= 1)
                    {
                        ExtendFuncHelper.TrySetActive(m_haveItem, true);
                        ExtendFuncHelper.TrySetActive(m_noItem, false);
                        if (expandItem != null)
                        {
                            m_leftTimeTxt.text = TimeUtil.GetRemainTimeString(expandItem.time_limit);
                            ExtendFuncHelper.TrySetActive(((Component)m_leftTimeTxt).gameObject, true);
                            ExtendFuncHelper.TrySetActive(m_text, true);
                        }
                        else
                        {
                            ExtendFuncHelper.TrySetActive(((Component)m_leftTimeTxt).gameObject, false);
                            ExtendFuncHelper.TrySetActive(m_text, false);
                        }
                    }
                    else
                    {
                        ExtendFuncHelper.TrySetActive(m_haveItem, false);
                        ExtendFuncHelper.TrySetActive(m_noItem, true);
                        spr = "train_item_locked";
                        subspr = "open_tips_0";
                    }
                }
                else if (_data.index == 3 && PlayerSystem.roleData.level < 30)
                {
                    // Slot 3 below level 30 shows the unlock hint as a native-size image in place
                    // of the button label.
                    spr = "train_item_locked";
                    subspr = "open_tips_1";
                    ExtendFuncHelper.SetSprite(_desc_txt, ResourceManager.LoadSprite("Strengthen", subspr), "");
                    ((Graphic)_desc_txt).SetNativeSize();
                    ExtendFuncHelper.TrySetActive(m_txtgo, false);
                }
                else if (_data.index == 4)
                {
                    // Same rule as slot 2, using card 5048 and VIP 2.
                    if ((expandItem2 != null && (expandItem2.time_limit == 0 || (long)expandItem2.time_limit > TimeUtil.GetNowTimeStamp())) || PlayerSystem.roleData.vip_level >= 2)
                    {
                        ExtendFuncHelper.TrySetActive(m_haveItem, true);
                        ExtendFuncHelper.TrySetActive(m_noItem, false);
                        if (expandItem2 != null)
                        {
                            m_leftTimeTxt.text = TimeUtil.GetRemainTimeString(expandItem2.time_limit);
                            ExtendFuncHelper.TrySetActive(((Component)m_leftTimeTxt).gameObject, true);
                            ExtendFuncHelper.TrySetActive(m_text, true);
                        }
                        else
                        {
                            ExtendFuncHelper.TrySetActive(((Component)m_leftTimeTxt).gameObject, false);
                            ExtendFuncHelper.TrySetActive(m_text, false);
                        }
                    }
                    else
                    {
                        ExtendFuncHelper.TrySetActive(m_haveItem, false);
                        ExtendFuncHelper.TrySetActive(m_noItem, true);
                        spr = "train_item_locked";
                        subspr = "open_tips_2";
                    }
                }
            }
            // Empty-slot art is drawn upright at full scale, 10 units higher than a weapon icon.
            ExtendFuncHelper.SetSprite(_item_img, ResourceManager.LoadSprite("Strengthen", spr), "");
            ((Graphic)_item_img).SetNativeSize();
            ((Component)_item_img).transform.localScale = new Vector3(1f, 1f, 1f);
            ((Component)_item_img).transform.localPosition = new Vector3(0f, 75f, 0f);
            ((Component)_item_img).transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            _name_txt.text = "";
        }
        else
        {
            ExtendFuncHelper.TrySetActive(((Component)_none_layer).gameObject, false);
            ExtendFuncHelper.TrySetActive(((Component)_train_layer).gameObject, true);
            // Occupied slot: shows the weapon name and icon, shrunk to 0.8 and tilted 10 degrees.
            ConfigItemLine item = ItemDataManager.GetItem(_data.weapon);
            _name_txt.text = item.DispName;
            ExtendFuncHelper.SetSprite(_item_img, ResourceManager.LoadIcon(item.Icon), item.SubType);
            ((Graphic)_item_img).SetNativeSize();
            ((Component)_item_img).transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            ((Component)_item_img).transform.localPosition = new Vector3(0f, 65f, 0f);
            ((Component)_item_img).transform.localEulerAngles = new Vector3(0f, 0f, -10f);
            // A ratio of 0.5 displays as "Режим: +50%".
            _mode_txt.text = "Режим: +" + _data.ratio * 100f + "%";
            // Remaining seconds of training, clamped at zero.
            int num = (int)TimeUtil.GetRemainTime((uint)(_data.start_time + _data.need_time)).TotalSeconds;
            num = ((num > 0) ? num : 0);
            // While training runs, speed-up sits at its prefab position beside the stop button.
            // Once finished, stop is hidden and speed-up is relabelled as finish and centred at x
            // 0.
            if (num > 0)
            {
                ((Component)((Component)_speedup_btn).transform.Find("Text")).GetComponent<Text>().text = "Ускор.";
                ((Component)_speedup_btn).transform.localPosition = _orgin_localPos;
                ExtendFuncHelper.TrySetActive(((Component)_action_btn).gameObject, true);
            }
            else
            {
                ((Component)((Component)_speedup_btn).transform.Find("Text")).GetComponent<Text>().text = "Завершить";
                ((Component)_speedup_btn).transform.localPosition = new Vector3(0f, _orgin_localPos.y, _orgin_localPos.z);
                ExtendFuncHelper.TrySetActive(((Component)_action_btn).gameObject, false);
            }
            // Zero makes the next Update refresh straight away.
            _last_time = 0f;
        }
    }

    private void Update()
    {
        // Refreshes at most once per second of real time, only for an occupied slot, and not after
        // -1 is set.
        if (!(_last_time == -1f) && _data != null && _data.weapon != 0 && !(Time.realtimeSinceStartup - _last_time < 1f))
        {
            _last_time = Time.realtimeSinceStartup;
            double totalSeconds = TimeUtil.GetRemainTime((uint)(_data.start_time + _data.need_time)).TotalSeconds;
            totalSeconds = ((totalSeconds > 0.0) ? totalSeconds : 0.0);
            // Experience accrues per whole minute: total_exp / floor(need_time / 60) per minute,
            // times the full minutes elapsed. For example, need 3600 and total 600 give 10 per
            // minute; with 1830 seconds remaining, 1770 have elapsed, which is 29 minutes and 290
            // experience.
            double num = Math.Floor(_data.need_time / 60f);
            double num2 = (double)_data.total_exp / num;
            double d = Math.Floor(((double)_data.need_time - totalSeconds) / 60.0);
            _info_txt.text = "Рост мастерства:" + Mathf.Max((int)(num2 * d), 0);
            _cd_txt.text = "Время:" + TimeUtil.FormatTime((int)totalSeconds, 3u, false);
            // When finished, SetData re-renders the card into the finish-button state, and -1
            // stops further ticks.
            if (totalSeconds <= 0.0)
            {
                SetData(_data);
                _last_time = -1f;
            }
        }
    }
}
