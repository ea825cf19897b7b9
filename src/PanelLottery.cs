/*
 * Lottery panel with a 3x4 board of cards and two draw buttons, single and ten. A button click
 * pays or uses a free draw, and a card pick sends the request; the reply reveals the first reward
 * on that card, then a results panel opens. _lottery_step drives this: 0 idle, 1 waiting for a
 * pick, 2 request sent, 3 reveal animating, then back to 0. The Toc_* methods take server data and
 * refresh the info text, board and two message lists, while Update shows the free-draw countdown
 * and re-queries state when it expires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

internal class PanelLottery : BasePanel
{
  /// <summary>
  /// Last lottery state received; null until the first Toc_player_lottery, and the info and board
  /// updates return early while it is null.
  /// </summary>
  private toc_player_lottery _data;
  /// <summary>
  /// Rank lines, rebuilt in full on each rank reply and cleared on hide; listed on tab 0.
  /// </summary>
  private Queue<string> _rank_data = new Queue<string>();
  /// <summary>
  /// Broadcast draw lines, kept across hide and show and capped at 50 with the oldest dropped;
  /// listed on tab 1.
  /// </summary>
  private Queue<string> _message_data = new Queue<string>();
  private int _exchange_points;
  /// <summary>
  /// Handle of the one pending TimerManager timeout, 0 for none; each new timeout overwrites it, so
  /// only the latest can be removed.
  /// </summary>
  private int _timer;
  private int _lottery_step;
  /// <summary>
  /// 1 for the single draw, 2 for the ten draw, 0 before any button press; type minus 1 indexes
  /// _lottery_cost.
  /// </summary>
  private int _lottery_type;
  private int _tab_type;
  private int[] _lottery_cost;
  private LotteryItemRender _selected_item;
  public Text top_info_txt;
  public ToggleGroup tab_bar;
  public DataGrid message_list;
  public Text point_txt;
  public LotteryItemRender[] item_list;
  public Transform item_img;
  public UIEffect[] effect_list;
  public Text tips_txt;
  public Button lottery_btn;
  public Button cont_lottery_btn;
  private UIEffect _award_effect;
  private UIEffect _lb_effect;
  private UIEffect _clb_effect;
  public Text award_txt;
  private int _next_free_timestamp;

  public PanelLottery()
  {
    this.SetPanelPrefabPath("UI/Event/PanelLottery");
    this.AddPreLoadRes("UI/Event/PanelLottery", EResType.UI);
    this.AddPreLoadRes("UI/Common/PanelGetItem", EResType.UI);
    this.AddPreLoadRes("Effect/UI_choujiang_kapai", EResType.UIEffect);
    this.AddPreLoadRes("Effect/UI_shouchong_gongxinihuodekuxuanwuqi(nowuqi)", EResType.UIEffect);
    this.AddPreLoadRes("Effect/UI_choujiang_shilianchou", EResType.UIEffect);
  }

  public override void Init()
  {
    this.item_img = this.m_tran.Find("item_img");
    this.item_img.gameObject.AddComponent<SortingOrderRenderer>();
    // Index 0 is the single-draw price, index 1 the ten-draw price, both read from ConfigMisc.
    this._lottery_cost = new int[2]
    {ConfigMisc.GetInt("lottery_one_diamond"), ConfigMisc.GetInt("lottery_ten_diamond")};
    this.award_txt = this.m_tran.Find("info_frame/award_txt").GetComponent<Text>();
    this.top_info_txt = this.m_tran.Find("info_frame/info_txt").GetComponent<Text>();
    this.tab_bar = this.m_tran.Find("info_frame/tab_bar").GetComponent<ToggleGroup>();
    this.message_list = this.m_tran.Find("info_frame/message_txt/content").gameObject.AddComponent<DataGrid>();
    this.message_list.autoSelectFirst = false;
    var renderObj = message_list.transform.parent.Find("Render").gameObject;
    this.message_list.SetItemRender(renderObj, typeof(LotteryMessageRender));
    this.point_txt = this.m_tran.Find("info_frame/point_txt/Text").GetComponent<Text>();
    var go1 = this.m_tran.Find("lottery_frame/item_list/lottery_item_0").gameObject;
    var localpos = go1.transform.localPosition;
    // The prefab holds one card, and eleven clones are placed in rows of four, 150 apart across
    // and 125 down per row from the first card; index 6 lands at column 2, row 1, that is x+300,
    // y-125.
    this.item_list = new LotteryItemRender[12];
    this.item_list[0] = go1.AddComponent<LotteryItemRender>();
    for (int index = 1; index < this.item_list.Length; ++index)
    {
      this.item_list[index] = UIHelper.Instantiate(go1).GetComponent<LotteryItemRender>();
      this.item_list[index].name = "lottery_item_" + index.ToString();
      this.item_list[index].transform.SetLocation(go1.transform.parent, localpos.x + (float) (index % 4 * 150), localpos.y + (float) (index / 4 * -125));
      this.item_list[index].transform.localScale = Vector3.one;
    }
    this.effect_list = new UIEffect[this.item_list.Length];
    this.lottery_btn = this.m_tran.Find("lottery_frame/lottery_btn").GetComponent<Button>();
    this.lottery_btn.transform.Find("cost_txt").GetComponent<Text>().text = this._lottery_cost[0].ToString();
    this.cont_lottery_btn = this.m_tran.Find("lottery_frame/cont_lottery_btn").GetComponent<Button>();
    this.cont_lottery_btn.transform.Find("cost_txt").GetComponent<Text>().text = this._lottery_cost[1].ToString();
    this.tips_txt = this.m_tran.Find("lottery_frame/tips_txt").GetComponent<Text>();
  }

  public override void InitEvent()
  {
    // The close button is optional in the prefab; when present, it hides this panel and returns to
    // PanelHallBattle, like OnBack.
    var transform = this.m_tran.Find("close_btn");
    if (transform != null)
      UGUIClickHandler.Get(transform).onPointerClick += delegate
      {
        this.HidePanel();
        UIManager.ShowPanel<PanelHallBattle>();
      };
    UGUIClickHandler.Get(this.tab_bar.transform.Find("btn_0")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnTabBtnClick);
    UGUIClickHandler.Get(this.tab_bar.transform.Find("btn_1")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnTabBtnClick);
    // Passes the currently cached exchange point count as the exchange panel's only parameter.
    UGUIClickHandler.Get(this.m_tran.Find("info_frame/exchange_btn")).onPointerClick += (target, evt) => UIManager.PopPanel<PanelExchangePoints>(new object[1]
    {
      this._exchange_points
    }, true, this, LayerType.POP);
    UGUIClickHandler.Get(this.lottery_btn.gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnLotteryBtnClick);
    UGUIClickHandler.Get(this.cont_lottery_btn.gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnLotteryBtnClick);
    foreach (LotteryItemRender lotteryItemRender in this.item_list)
      UGUIClickHandler.Get(lotteryItemRender.gameObject).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnLotteryItemClick);
  }

  /// <summary>
  /// Second stage of a draw, accepted only at step 1 with a known type. Stores the clicked card so
  /// the result is shown on it, and moves to step 2 so that further clicks are ignored. It then
  /// sends the draw request with that type.
  /// </summary>
  private void OnLotteryItemClick(GameObject target, PointerEventData eventData)
  {
    if (this._lottery_step != 1 || this._lottery_type == 0)
      return;
    this._lottery_step = 2;
    this._selected_item = target.GetComponent<LotteryItemRender>();
    Singleton<EventModel>.Instance.TosLottery(this._lottery_type);
  }

  /// <summary>
  /// First stage of a draw, shared by both buttons and replayed by the result panel's repeat
  /// action; ignored unless the panel is idle and the button is interactable. It cancels the
  /// pending rank timer and picks the type from the button name. On success it disables and grays
  /// both buttons and turns every card face down to await a pick.
  /// </summary>
  private void OnLotteryBtnClick(GameObject target, PointerEventData eventData)
  {
    if (this._lottery_step != 0 || !target.GetComponent<Button>().interactable)
      return;
    if (this._timer > 0)
    {
      TimerManager.RemoveTimeOut(this._timer);
      this._timer = 0;
    }
    this._lottery_type = target != null && target.name == "cont_lottery_btn" ? 2 : 1;
    // Money is checked only when no free single draw exists: free_times 1 with the single button
    // skips CheckMoney, while the ten draw always goes through CheckMoney against
    // _lottery_cost[1].
    if (!(this._lottery_type == 1 && this._data != null && this._data.free_times > 0) &&
        !PlayerSystem.CheckMoney(this._lottery_cost[this._lottery_type - 1], EnumMoneyType.DIAMOND, null, null, null, true, false, null, null))
      return;
    this._lottery_step = 1;
    this.lottery_btn.interactable = false;
    this.cont_lottery_btn.interactable = false;
    Util.SetGrayShader(this.lottery_btn);
    Util.SetGrayShader(this.cont_lottery_btn);
    if (this._lb_effect != null)
    {
      this._lb_effect.Destroy();
      this._lb_effect = null;
    }
    if (this._clb_effect != null)
    {
      this._clb_effect.Destroy();
      this._clb_effect = null;
    }
    foreach (LotteryItemRender lotteryItemRender in this.item_list)
      lotteryItemRender.TurnItem(false, true, false);
  }

  /// <summary>
  /// Only btn_1 selects tab 1; any other or null target selects tab 0, and the list is redrawn only
  /// when the tab actually changes.
  /// </summary>
  private void OnTabBtnClick(GameObject target = null, PointerEventData eventData = null)
  {
    int tabType = this._tab_type;
    this._tab_type = target != null && target.name == "btn_1" ? 1 : 0;
    if (tabType == this._tab_type)
      return;
    this.OnUpdateMessageView();
  }

  /// <summary>
  /// Resets the flow, selects tab 0, requests state with TosLottery(0) plus the rank list, and
  /// schedules another rank request after 60 s. The award and card effects are created only when
  /// absent, so repeated shows do not stack them.
  /// </summary>
  public override void OnShow()
  {
    this._lottery_step = 0;
    this._tab_type = 0;
    this._next_free_timestamp = 0;
    this.tab_bar.SetAllTogglesOff();
    this.tab_bar.transform.Find("btn_0").GetComponent<Toggle>().isOn = true;
    Singleton<EventModel>.Instance.TosLottery(0);
    Singleton<EventModel>.Instance.TosGetLotteryRank();
    this._timer = TimerManager.SetTimeOut(60f, new Action(Singleton<EventModel>.Instance.TosGetLotteryRank));
    if (this._award_effect == null)
      this._award_effect = UIEffect.ShowEffect(this.award_txt.transform, "UI_choujiang_1", new Vector2(-5f, 5f));
    if (this._lb_effect != null)
    {
      this._lb_effect.Destroy();
      this._lb_effect = null;
    }
    if (this._clb_effect != null)
    {
      this._clb_effect.Destroy();
      this._clb_effect = null;
    }
    for (int index = 0; index < this.item_list.Length; ++index)
    {
      // Only cards 0, 2, 5, 7, 8 and 10 get the decorative effect.
      switch (index)
      {
        case 0:
        case 2:
        case 5:
        case 7:
        case 8:
        case 10:
          if (this.effect_list[index] == null)
          {
            this.effect_list[index] = UIEffect.ShowEffectBefore(this.item_list[index].transform, "UI_choujiang_6", this.item_list[index].transform.localPosition);
            continue;
          }
          continue;
        default:
          continue;
      }
    }
  }

  public override void OnHide()
  {
    // The message queue is left intact, so broadcast lines from before the hide are still listed
    // next time; rank data is cleared and refetched in OnShow.
    this._lottery_step = 0;
    this._tab_type = 0;
    this._rank_data.Clear();
    if (this._timer > 0)
    {
      TimerManager.RemoveTimeOut(this._timer);
      this._timer = 0;
    }
    foreach (LotteryItemRender lotteryItemRender in this.item_list)
      lotteryItemRender.TurnItem(false, false, false);
    if (this._award_effect != null)
    {
      this._award_effect.Destroy();
      this._award_effect = null;
    }
    // Every slot is nulled so that the next OnShow recreates the card effects.
    for (int index = 0; index < this.effect_list.Length; ++index)
    {
      if (this.effect_list[index] != null)
        this.effect_list[index].Destroy();
      this.effect_list[index] = null;
    }
  }

  /// <summary>
  /// Reveal sequence for a non-empty reward list. The first reward id is what the picked card and
  /// the large image show. The main item of every reward, plus an optional gun soul item from
  /// ConfigMisc, goes into the list passed to PanelGetItem.
  /// </summary>
  private void OnUpdateLotteryResult()
  {
    this._lottery_step = 3;
    ConfigLottery config = ConfigManager.GetConfig<ConfigLottery>();
    TDLottery tdLottery = config.GetLine(this._data.reward_id_list[0]);
    List<CDItemData> temp = new List<CDItemData>();
    foreach (int id in this._data.reward_id_list)
      temp.Add(config.GetLine(id).GetMainItem());
    ConfigMiscLine line = ConfigManager.GetConfig<ConfigMisc>().GetLine("lottery_gun_soul");
    if (line != null && line.ValueInt > 0)
    {
      CDItemData cdItemData = new CDItemData(line.ValueInt);
      // The gun soul count follows the draw type: 10 for the ten draw, 1 otherwise.
      cdItemData.sdata.item_cnt = this._lottery_type == 2 ? 10 : 1;
      temp.Add(cdItemData);
    }
    if (this._selected_item != null)
    {
      this._selected_item.SetData(tdLottery);
      this._selected_item.gameObject.TrySetActive(false);
      UIEffect.ShowEffect(this.m_tran, tdLottery.IsRarity == 1 ? "UI_choujiang_4_01_da" : "UI_choujiang_4_02_da", 1.5f, false, true);
      AudioManager.PlayUISound("lotteryTurnCard", true);
    }
    this.item_img.gameObject.TrySetActive(true);
    Image avatar = this.item_img.Find("Image").GetComponent<Image>();
    avatar.SetSprite(ResourceManager.LoadIcon(tdLottery.GetMainItem().info.Icon), tdLottery.GetMainItem().info.SubType);
    avatar.SetNativeSize();
    avatar.transform.localScale = Vector3.one * 1.5f;
    avatar.gameObject.TrySetActive(false);
    // After 1 s the image appears at scale 3 and bounces down to 1.5 over 0.25 s; 0.5 s later the
    // step returns to 0 and the result panel opens. Both delays are stored in _timer, so OnHide
    // can cancel whichever is pending.
    this._timer = TimerManager.SetTimeOut(1f, () =>
    {
      avatar.gameObject.TrySetActive(true);
      avatar.transform.localScale = Vector3.one * 3f;
      TweenScale.Begin(avatar.gameObject, 0.25f, Vector3.one * 1.5f).method = UITweener.Method.BounceIn;
      this._timer = TimerManager.SetTimeOut(0.5f, () =>
      {
        this._lottery_step = 0;
        this.item_img.gameObject.TrySetActive(false);
        this.OnUpdateInfoView();
        // action1 redraws the board with the picked card kept revealed; action2 repeats the same
        // draw type through OnLotteryBtnClick, which it accepts because the step is already 0.
        Action action1 = () => this.OnUpdateLotteryView(this._selected_item);
        Action action2 = () => this.OnLotteryBtnClick(this._lottery_type == 2 ? this.cont_lottery_btn.gameObject : this.lottery_btn.gameObject, null);
        // PanelGetItem parameters in order: items, redraw action, repeat action, draw type,
        // temporary added-item record, remaining free draws.
        UIManager.PopPanel<PanelGetItem>(new object[6]
        {
          temp.ToArray(),
          action1,
          action2,
          this._lottery_type,
          ItemDataManager.item_added_temp_record.value.ToArray(),
          this._data.free_times
        }, true, this, LayerType.POP);
        // The rank poll restarts here because OnLotteryBtnClick cancelled the earlier one.
        Singleton<EventModel>.Instance.TosGetLotteryRank();
        this._timer = TimerManager.SetTimeOut(60f, new Action(Singleton<EventModel>.Instance.TosGetLotteryRank));
      });
    });
  }

  /// <summary>
  /// Fills the board and is skipped while a draw is in progress (step 1 or 2). With no target, only
  /// in-time lines whose IsRarity is not 0 are used; with a target, every in-time line except the
  /// ones just rewarded is used. Cards beyond the end of the list get null data.
  /// </summary>
  private void OnUpdateLotteryView(LotteryItemRender target = null)
  {
    if (this._data == null || this._lottery_step == 1 || this._lottery_step == 2)
      return;
    this.item_img.gameObject.TrySetActive(false);
    Dictionary<int, bool> dictionary = new Dictionary<int, bool>();
    if (target != null && this._data.reward_id_list != null && this._data.reward_id_list.Length > 0)
    {
      foreach (int key in this._data.reward_id_list)
        dictionary[key] = true;
    }
    List<TDLottery> tdLotteryList = new List<TDLottery>();
    ConfigLottery config = ConfigManager.GetConfig<ConfigLottery>();
    if (config.m_dataArr != null)
    {
      int timeStamp = TimeUtil.GetNowTimeStamp();
      for (int index = 0; index < config.m_dataArr.Length; ++index)
      {
        bool appeared = false;
        TDLottery tdLottery = config.m_dataArr[index];
        dictionary.TryGetValue(tdLottery.ID, out appeared);
        appeared = appeared || target == null && tdLottery.IsRarity == 0;
        if (!appeared && tdLottery.InTime(timeStamp))
          tdLotteryList.Insert(UnityEngine.Random.Range(0, tdLotteryList.Count + 1), tdLottery);
      }
    }
    for (int index = 0; index < this.item_list.Length; ++index)
    {
      LotteryItemRender lotteryItemRender = this.item_list[index];
      if (!lotteryItemRender.gameObject.activeSelf)
        lotteryItemRender.gameObject.TrySetActive(true);
      // Every card other than the picked one gets fresh data; the picked card keeps its revealed
      // face through TurnItem's third argument being true.
      if (target == null || lotteryItemRender != target)
      {
        lotteryItemRender.SetData(tdLotteryList.Count > 0 && index < tdLotteryList.Count ? tdLotteryList[index] : null);
        lotteryItemRender.TurnItem(true, false, false);
      }
      else if (target == lotteryItemRender)
        lotteryItemRender.TurnItem(true, false, true);
    }
    // Buttons are re-enabled only at step 0, and only when they are currently disabled.
    if (this._lottery_step != 0 || this.lottery_btn.interactable)
      return;
    this.lottery_btn.interactable = true;
    this.cont_lottery_btn.interactable = true;
    Util.SetNormalShader(this.lottery_btn);
    Util.SetNormalShader(this.cont_lottery_btn);
  }

  private void OnUpdateInfoView()
  {
    if (this._data == null)
      return;
    // The top player line is shown only for a non-zero uid; otherwise the text is cleared.
    if (this._data.top_player != null && this._data.top_player.uid != 0L)
      this.top_info_txt.text = string.Format("{0}\nВсего {1} алмазов", this._data.top_player.name, this._data.top_player.award_amount);
    else
      this.top_info_txt.text = "";
    this.award_txt.text = this._data.award_amount.ToString();
    // With free_times above 0 the single button shows its free label and cost text; at 0 or below
    // it shows the diamond price from _lottery_cost[0].
    this.lottery_btn.transform.Find("Text").GetComponent<Text>().text = this._data.free_times <= 0 ? "Купить 1 шт." : "Бесплатно 1 раз";
    this.lottery_btn.transform.Find("cost_txt").GetComponent<Text>().text = this._data.free_times <= 0 ? this._lottery_cost[0].ToString() : "Беспл.";
  }

  /// <summary>
  /// type -1 forces a redraw, while 0 or 1 redraws only if that tab is selected, so a rank reply
  /// does not replace the visible message tab. Queues hold the oldest entry first, so the array is
  /// reversed to put the newest on top.
  /// </summary>
  private void OnUpdateMessageView(int type = -1)
  {
    if (type != -1 && type != this._tab_type)
      return;
    Queue<string> stringQueue = this._tab_type != 1 ? this._rank_data : this._message_data;
    string[] array = stringQueue.ToArray();
    Array.Reverse(array);
    this.message_list.Data = stringQueue.Count <= 0 ? new object[0] : (object[]) array;
  }

  public override void OnBack()
  {
    UIManager.ShowPanel<PanelHallBattle>();
  }

  public override void OnDestroy()
  {
  }

  /// <summary>
  /// Free-draw countdown. While now is at most 3 past _next_free_timestamp, the remaining time is
  /// shown, clamped at 0 in that grace; once past it, the timestamp is cleared and state is
  /// re-requested. Example: timestamp 1000 shows 10 at now 990, 0 at 1003, and re-requests at 1004.
  /// </summary>
  public override void Update()
  {
    if (this._next_free_timestamp <= 0 || TimeUtil.GetNowTimeStamp() > this._next_free_timestamp + 3)
    {
      if (this._next_free_timestamp > 0)
      {
        this._next_free_timestamp = 0;
        Logger.Log("===================next_free_timestamp timeout：EventModel.Instance.TosLottery()");
        Singleton<EventModel>.Instance.TosLottery(0);
      }
      this.tips_txt.text = "Душа оружия за каждую покупку";
    }
    else
    {
      int num = this._next_free_timestamp - TimeUtil.GetNowTimeStamp();
      this.tips_txt.text = string.Format("{0} бесплатно 1 раз, душа оружия за каждую покупку", TimeUtil.FormatTime(Math.Max(num, 0), 2U));
    }
  }

  /// <summary>
  /// Caches the points so the exchange button can pass them on.
  /// </summary>
  private void Toc_player_exchange_points(toc_player_exchange_points data)
  {
    this._exchange_points = data.points;
    this.point_txt.text = "Билеты обмена:" + this._exchange_points;
  }

  /// <summary>
  /// Stores the new state and derives the next free time from free_cd, where 0 or below means no
  /// countdown. A non-empty reward list starts the reveal; otherwise the info text and board are
  /// refreshed.
  /// </summary>
  private void Toc_player_lottery(toc_player_lottery data)
  {
    this._data = data;
    Logger.Log("===================free times：" + this._data.free_times + " free cd：" + this._data.free_cd);
    this._next_free_timestamp = 0;
    if (this._data.free_cd > 0)
      this._next_free_timestamp = TimeUtil.GetNowTimeStamp() + this._data.free_cd;
    if (data.reward_id_list != null && data.reward_id_list.Length > 0)
      this.OnUpdateLotteryResult();
    else
    {
      this.OnUpdateInfoView();
      this.OnUpdateLotteryView();
    }
  }

  /// <summary>
  /// Rebuilds the rank queue from player_list; an unknown reward id is shown as its number instead
  /// of an item name.
  /// </summary>
  private void Toc_player_get_lottery_rank(toc_player_get_lottery_rank data)
  {
    this._rank_data.Clear();
    for (int index = 0; index < data.player_list.Length; ++index)
    {
      TDLottery tdLottery = ConfigManager.GetConfig<ConfigLottery>().GetLine(data.player_list[index].reward_id);
      this._rank_data.Enqueue(string.Format("<size='19'><color='#ffc970'>{0}</color></size>\n{1}", data.player_list[index].name, tdLottery != null ? tdLottery.ItemName : data.player_list[index].reward_id.ToString()));
    }
    this.OnUpdateMessageView(0);
  }

  /// <summary>
  /// Accepts only messages starting with "type". The text is split on commas, and fields 1 and 2
  /// are split on ':' to take the name and the lottery id; "type:a,name:b,id:5" gives name b and id
  /// 5.
  /// </summary>
  private void Toc_player_notice(toc_player_notice data)
  {
    if (data.msg.IndexOf("type") != 0)
      return;
    string[] strArray = data.msg.Split(',');
    int id = int.Parse(strArray[2].Split(':')[1]);
    string str = strArray[1].Split(':')[1];
    TDLottery tdLottery = ConfigManager.GetConfig<ConfigLottery>().GetLine(id);
    this._message_data.Enqueue(string.Format("<size='19'><color='#ffc970'>{0}</color></size>\n{1}", str, tdLottery != null ? tdLottery.ItemName : id.ToString()));
    if (this._message_data.Count > 50)
      this._message_data.Dequeue();
    this.OnUpdateMessageView(1);
  }
}
