/*
 * Drives a battle overlay for a morphing mechanic: a cooldown button that asks the server to use
 * skill 629999, a timed transformation screen, and the weapon and info widgets shown after it.
 * InitEvent wires clicks and game events. Toc_fight_skill_cd stores the cooldown end time, which
 * Update counts down every frame. Toc_fight_select_role starts the sequence, and Update moves it
 * through change_state 1, 2 and 3 by elapsed time. Death of the local player sets change_state
 * back to 0 and hides the widgets; revival reloads the weapon sprites and may show the button
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pairs a Toggle with an optional "bubble_tip" child that shows a count.
/// </summary>
internal class ButtonToggle
{
	private int _notice_num;
	private Transform _bubble_tip;
	private bool m_isChosen;
	private Toggle m_tog;
	private string m_name;
	public ButtonToggle(Transform tranBtn, string name)
	{
		// Find returns null when the child is absent, so the notice_num setter checks for null
		// before using it.
		this._bubble_tip = tranBtn.Find("bubble_tip");
		this.m_isChosen = false;
		this.m_tog = tranBtn.GetComponent<Toggle>();
		this.m_name = name;
		// Only clears the flag; the Toggle's own isOn is left as it is.
		this.SetUnChosen();
	}
	public int notice_num
	{
		get
		{
			return this._notice_num;
		}
		set
		{
			// The bubble is active only for counts above zero, and its "Text" child is rewritten
			// only while active. For example, setting 3 shows "3", and setting 0 hides the bubble
			// without touching its text.
			this._notice_num = value;
			if (this._bubble_tip != null)
			{
				this._bubble_tip.gameObject.TrySetActive(this._notice_num > 0);
				if (this._bubble_tip.gameObject.activeSelf)
				{
					this._bubble_tip.Find("Text").GetComponent<Text>().text = this._notice_num.ToString();
				}
			}
		}
	}
	public Toggle Toggle
	{
		get
		{
			return this.m_tog;
		}
	}
	public void SetChosen()
	{
		this.m_isChosen = true;
		this.m_tog.isOn = true;
	}
	public void SetUnChosen()
	{
		this.m_isChosen = false;
	}
}
public class PanelBattleGundam : BasePanel
{
	private GameObject m_morphingBtn;
	private GameObject m_morphingTips;
	private GameObject m_morphingGO;
	private GameObject m_morphedGO;
	private GameObject m_weaponGO;
	private GameObject m_showGO;
	private Text m_morphCD;
	private Image m_morphMask;
	/// <summary>
	/// Cooldown end time from the server, in the same units as TimeUtil.GetNowTimeStamp. Zero means
	/// no value has arrived since the last morph, and both skill-request handlers then refuse to
	/// send.
	/// </summary>
	private int timestamp;
	/// <summary>
	/// Remaining cooldown as computed by the latest Update; only zero or below lets a skill request
	/// go out.
	/// </summary>
	private int m_timecd;
	/// <summary>
	/// Morph phase: 0 is idle, 1 is the transformation screen, 2 is morphed, and 3 is morphed with
	/// the weapon and info widgets visible.
	/// </summary>
	private int change_state;
	private GundamBattleSubInfo battlesubinfo;
	/// <summary>
	/// Time the current morph began; phases 2 and 3 are measured from it.
	/// </summary>
	private int m_timeChangingStart;
	private Text m_percent;
	private int percent_num;
	private Image line1;
	private Image line2;
	private Image weapon1;
	private Image weapon2;
	private Image barItem1;
	private Image barItem2;
	private Image barItem3;
	private Image barItem4;
	private Image barItem5;
	private Image barItem6;
	private global::System.Random rm;
	private Text[] textList;
	/// <summary>
	/// Authored text of the eight ChangeGo lines, captured in Init so the typewriter effect can
	/// replay it.
	/// </summary>
	private string[] strList = new string[8];
	/// <summary>
	/// Typewriter cursor: the line being printed, the next character within it, and that line's
	/// characters.
	/// </summary>
	private int printIndex;
	private int printCharIndex;
	private char[] printList;
	private UIEffect bianshenEffect;
	private UIEffect jiuxuEffect;
	private UIEffect sunhuiEffect;
	private Text textLeft;
	/// <summary>
	/// Authored text of the side label, revealed one character per frame during the morph.
	/// </summary>
	private char[] textLeftStr;
	private int leftIndex;
	private GameObject PCKey;
	public PanelBattleGundam()
	{
		// The constructor only registers the prefab and the resources to preload; child lookups
		// wait for Init.
		this.m_pixelPrefect = false;
		this.SetPanelPrefabPath("UI/Battle/PanelBattleGundam");
		this.AddPreLoadRes("UI/Battle/PanelBattleGundam", EResType.UI, 0);
		this.AddPreLoadRes("Atlas/Gundam", EResType.Atlas, 0);
	}
	public override void Init()
	{
		this.m_morphCD = this.m_tran.Find("Morphing/Text").GetComponent<Text>();
		this.m_morphMask = this.m_tran.Find("Morphing/mask").GetComponent<Image>();
		this.m_morphingBtn = this.m_tran.Find("Morphing").gameObject;
		this.m_morphingGO = this.m_tran.Find("ChangeGo").gameObject;
		this.m_morphedGO = this.m_tran.Find("GunDamGO").gameObject;
		this.battlesubinfo = this.m_tran.Find("GunDamGO/InfoGo").gameObject.AddMissingComponent<GundamBattleSubInfo>();
		this.m_tran.Find("ChangeGo/smallcircle/circle2").gameObject.AddMissingComponent<CircleRotator>();
		this.m_tran.Find("ChangeGo/smallcircle/circle1").gameObject.AddMissingComponent<CircleRotator>();
		this.m_tran.Find("ChangeGo/bigcirle/circle1").gameObject.AddMissingComponent<CircleRotator>();
		this.m_tran.Find("ChangeGo/bigcirle/circle2").gameObject.AddMissingComponent<CircleRotator>();
		this.m_tran.Find("ChangeGo/bigcirle/circle3").gameObject.AddMissingComponent<CircleRotator>();
		this.m_weaponGO = this.m_tran.Find("GunDamGO/WeaponGO").gameObject;
		this.m_showGO = this.m_tran.Find("GunDamGO/showGo").gameObject;
		this.m_percent = this.m_tran.Find("ChangeGo/percent").GetComponent<Text>();
		this.line1 = this.m_tran.Find("ChangeGo/line/line1").GetComponent<Image>();
		this.line2 = this.m_tran.Find("ChangeGo/line/line2").GetComponent<Image>();
		this.line1.fillAmount = 0f;
		this.line2.fillAmount = 0f;
		this.weapon1 = this.m_tran.Find("GunDamGO/WeaponGO/weapon1").GetComponent<Image>();
		this.weapon2 = this.m_tran.Find("GunDamGO/WeaponGO/weapon2").GetComponent<Image>();
		this.barItem1 = this.m_tran.Find("GunDamGO/showGo/left/Image1").GetComponent<Image>();
		this.barItem2 = this.m_tran.Find("GunDamGO/showGo/left/Image2").GetComponent<Image>();
		this.barItem3 = this.m_tran.Find("GunDamGO/showGo/left/Image3").GetComponent<Image>();
		this.barItem4 = this.m_tran.Find("GunDamGO/showGo/left/Image4").GetComponent<Image>();
		this.barItem5 = this.m_tran.Find("GunDamGO/showGo/right/Image1").GetComponent<Image>();
		this.barItem6 = this.m_tran.Find("GunDamGO/showGo/right/Image2").GetComponent<Image>();
		this.rm = new global::System.Random();
		this.textList = new Text[8];
		// Each of Text1..Text8 keeps its authored string in strList and is emptied, so nothing
		// shows until a morph prints it.
		int i = 0;
		while (i < 8)
		{
			this.textList[i] = this.m_tran.Find("ChangeGo/textGroup1/Text" + (i + 1).ToString()).GetComponent<Text>();
			this.strList[i] = this.textList[i].text;
			this.textList[i].text = "";
			i++;
		}
		this.textLeft = this.m_tran.Find("ChangeGo/TextBg/Text").GetComponent<Text>();
		// Unlike the eight lines, textLeft keeps its text here; Toc_fight_select_role is where it
		// is emptied.
		this.textLeftStr = this.textLeft.text.ToCharArray();
		this.leftIndex = 0;
		this.PCKey = this.m_tran.Find("Morphing/PCkey").gameObject;
		// Kept hidden from the start.
		this.PCKey.TrySetActive(false);
	}
	public override void InitEvent()
	{
		// The on-screen button and the keyboard event both end in the same cooldown check and
		// skill request.
		UGUIClickHandler.Get(this.m_tran.Find("Morphing")).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.UseChangeSkill);
		UGUIClickHandler.Get(this.m_weaponGO).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(delegate(GameObject param0, PointerEventData param1)
		{
			// An empty id makes OnPlayerSwitchNextGun ask MainPlayer for the next weapon.
			this.OnPlayerSwitchNextGun(string.Empty);
		});
		this.AddEventListener<string, BasePlayer>("player_revive", new EventCallback<string, BasePlayer>(this.OnPlayerRevive));
		this.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", new EventCallback<BasePlayer, BasePlayer, int, int>(this.onPlayerKilled));
		this.AddEventListener<string>("ui_update_gunlist", new EventCallback<string>(this.OnSwitchGun));
		this.AddEventListener("mainplayer_change_gundam_btn_down", new EventCallback(this.UseChangeSkillPC));
	}
	private void OnPlayerSwitchNextGun(string strWeaponID = "")
	{
		if (string.IsNullOrEmpty(strWeaponID))
		{
			// If MainPlayer also returns an empty id, nothing is dispatched.
			strWeaponID = MainPlayer.singleton.GetNextWeaponID(false, true);
		}
		if (!string.IsNullOrEmpty(strWeaponID))
		{
			GameDispatcher.Dispatch<string>("input_switch_weapon", strWeaponID);
		}
	}
	private void OnPlayerRevive(string name, BasePlayer player)
	{
		// Revive events for other players are ignored.
		if (player.PlayerId != WorldManager.singleton.myid)
		{
			return;
		}
		this.battlesubinfo.initData();
		if (MainPlayer.singleton == null)
		{
			return;
		}
		// The button appears again only when no morph is in progress and isViewBattleModel is
		// false.
		this.m_morphingBtn.TrySetActive(this.change_state == 0 && MainPlayer.singleton != null && !WorldManager.singleton.isViewBattleModel);
		if (MainPlayer.singleton.configData.WeaponIcon1 != "")
		{
			// Uses the same sprite suffixes as the "WEAPON1" layout in OnSwitchGun, but does not
			// move or scale the icons.
			ExtendFuncHelper.SetSprite(this.weapon1, ResourceManager.LoadSprite("Gundam", MainPlayer.singleton.configData.WeaponIcon1 + "1"), "");
			this.weapon1.SetNativeSize();
		}
		if (MainPlayer.singleton.configData.WeaponIcon2 != "")
		{
			ExtendFuncHelper.SetSprite(this.weapon2, ResourceManager.LoadSprite("Gundam", MainPlayer.singleton.configData.WeaponIcon2 + "2"), "");
			this.weapon2.SetNativeSize();
		}
	}
	private void onPlayerKilled(BasePlayer killer, BasePlayer dier, int hitPart, int weapon)
	{
		if (dier.PlayerId != WorldManager.singleton.myid)
		{
			return;
		}
		this.m_morphingBtn.TrySetActive(false);
		this.m_weaponGO.TrySetActive(false);
		this.m_showGO.TrySetActive(false);
		this.change_state = 0;
	}
	private void UseChangeSkillPC()
	{
		// A request needs both a received timestamp and an expired cooldown. For example, with
		// timestamp 0 the tip is shown even though m_timecd is negative.
		if (this.m_timecd <= 0 && this.timestamp != 0)
		{
			NetLayer.Send(new tos_fight_use_skill
			{
				skill_id = 629999,
				tauntedPlayerId = WorldManager.singleton.myid,
				skill_param = "",
				pos = new float[0],
				target_ids = new int[0],
				floor_pos = new float[0]
			});
			return;
		}
		TipsManager.Instance.showTips("cd навыка", default(Vector4), default(Vector2), 3);
	}
	private void UseChangeSkill(GameObject target, PointerEventData eventData)
	{
		if (this.m_timecd <= 0 && this.timestamp != 0)
		{
			NetLayer.Send(new tos_fight_use_skill
			{
				skill_id = 629999,
				tauntedPlayerId = WorldManager.singleton.myid,
				skill_param = "",
				pos = new float[0],
				target_ids = new int[0],
				floor_pos = new float[0]
			});
			return;
		}
		TipsManager.Instance.showTips("cd навыка", default(Vector4), default(Vector2), 3);
	}
	/// <summary>
	/// The PanelGundamSelect popup opens only when the reply names the local player.
	/// </summary>
	private void Toc_fight_use_skill(toc_fight_use_skill data)
	{
		if (data.tauntedPlayerId == WorldManager.singleton.myid)
		{
			UIManager.PopPanel<PanelGundamSelect>(null, false, null, LayerType.POP, 0.75f);
		}
	}
	private void Toc_fight_select_role(toc_fight_select_role data)
	{
		this.m_timeChangingStart = TimeUtil.GetNowTimeStamp();
		// Setting change_state to 1 makes Update run the transformation screen from the next
		// frame.
		this.change_state = 1;
		AudioManager.PlayFightUISound("gundam_morphing", false, 1f, "");
		// The second sound is timed to match the 3-unit point at which Update switches to the
		// morphed view.
		TimerManager.SetTimeOut(3f, delegate
		{
			AudioManager.PlayFightUISound("gundam_showing", false, 1f, "");
		}, false);
		this.m_morphingGO.TrySetActive(true);
		this.m_morphedGO.TrySetActive(false);
		this.m_morphingBtn.TrySetActive(false);
		this.battlesubinfo.SetUIshow(false);
		this.m_weaponGO.TrySetActive(false);
		this.m_showGO.TrySetActive(false);
		GundamBehavior.is_morph = true;
		this.m_percent.text = "0%";
		this.percent_num = 0;
		this.line1.fillAmount = 0f;
		this.line2.fillAmount = 0f;
		for (int i = 0; i < 8; i++)
		{
			this.textList[i].text = "";
		}
		this.textLeft.text = "";
		this.leftIndex = 0;
		this.printCharIndex = 0;
		this.printIndex = 0;
		this.printList = this.strList[0].ToCharArray();
		if (MainPlayer.singleton != null)
		{
			MainPlayer.singleton.isGunDam = true;
		}
		if (this.bianshenEffect != null)
		{
			this.bianshenEffect.Destroy();
			this.bianshenEffect = null;
		}
		// Zeroing the timestamp blocks further skill requests and the ready effect until a new
		// cooldown value arrives.
		this.timestamp = 0;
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
		if (!WorldManager.singleton.isViewBattleModel)
		{
			// Requests the current cooldown, whose reply is handled by Toc_fight_skill_cd; nothing
			// is requested while isViewBattleModel is set.
			NetLayer.Send(new tos_fight_skill_cd
			{
				skill_id = 629999
			});
		}
		this.m_morphingBtn.TrySetActive(MainPlayer.singleton != null && !WorldManager.singleton.isViewBattleModel);
	}
	public override void Update()
	{
		this.UpdateImages();
		// With timestamp 0, num is not clamped and stays negative. With timestamp equal to now
		// plus 10, num is 10, the label reads "11" and the mask fills to 10/60, about 0.17.
		int num = this.timestamp - TimeUtil.GetNowTimeStamp();
		if (num < 0 && this.timestamp != 0)
		{
			num = 0;
			this.m_morphCD.gameObject.TrySetActive(false);
			// Once the cooldown is over and no morph is running, the button gets its ready effect.
			if (this.bianshenEffect == null && this.change_state == 0)
			{
				this.bianshenEffect = UIEffect.ShowEffectBefore(this.m_morphingBtn.transform, "UI_jijiamoshi_bianshenanniu", new Vector3(-247f, 0f, 0f));
			}
		}
		// The ready effect is removed while the cooldown is still running or the button is hidden.
		if (num > 0 || !this.m_morphingBtn.activeSelf)
		{
			if (this.bianshenEffect != null)
			{
				this.bianshenEffect.Destroy();
				this.bianshenEffect = null;
			}
		}
		this.m_morphCD.text = (num + 1).ToString();
		this.m_morphMask.fillAmount = (float)num / 60f;
		this.m_timecd = num;
		// Advances by frames, not by time: the percentage stops at 99, and each line image gains
		// 0.05 per frame.
		if (this.change_state == 1)
		{
			if (this.percent_num < 99)
			{
				this.percent_num++;
				this.m_percent.text = this.percent_num.ToString() + "%";
			}
			if (this.line1.fillAmount > 1f)
			{
				this.line1.fillAmount = 1f;
			}
			else
			{
				this.line1.fillAmount += 0.05f;
			}
			if (this.line2.fillAmount > 1f)
			{
				this.line2.fillAmount = 1f;
			}
			else
			{
				this.line2.fillAmount += 0.05f;
			}
			if (this.printIndex < 8)
			{
				if (this.textList[this.printIndex].text == this.strList[this.printIndex])
				{
					if (this.printIndex != 7)
					{
						this.printIndex++;
						this.printCharIndex = 0;
						this.printList = this.strList[this.printIndex].ToCharArray();
					}
					else
					{
						this.printIndex++;
					}
				}
				if (this.printIndex <= 7 && this.printCharIndex < this.printList.Length)
				{
					Text printText = this.textList[this.printIndex];
					printText.text += this.printList[this.printCharIndex];
					this.printCharIndex++;
				}
				if (this.leftIndex < this.textLeftStr.Length)
				{
					Text leftText = this.textLeft;
					leftText.text += this.textLeftStr[this.leftIndex];
					this.leftIndex++;
				}
			}
			// After 3 units from the start, the view switches to morphed whatever the text
			// progress is, and "mainplayer_change_gundam" is announced once as the state leaves 1.
			if (TimeUtil.GetNowTimeStamp() - this.m_timeChangingStart >= 3)
			{
				this.m_morphingGO.TrySetActive(false);
				this.m_morphedGO.TrySetActive(true);
				this.change_state = 2;
				GameDispatcher.Dispatch("mainplayer_change_gundam");
				if (this.jiuxuEffect == null)
				{
					this.jiuxuEffect = UIEffect.ShowEffectBefore(this.m_morphingBtn.transform, "UI_jijiazhunbeijiuxu", new Vector3(0f, 0f, 0f));
				}
			}
		}
		if (this.change_state == 2)
		{
			this.percent_num = 0;
			// At 4 units the weapon and info widgets appear and the temporary effect is destroyed.
			if (TimeUtil.GetNowTimeStamp() - this.m_timeChangingStart >= 4)
			{
				this.change_state = 3;
				this.battlesubinfo.SetUIshow(true);
				this.m_weaponGO.TrySetActive(true);
				this.m_showGO.TrySetActive(true);
				if (this.jiuxuEffect != null)
				{
					this.jiuxuEffect.Destroy();
					this.jiuxuEffect = null;
				}
			}
		}
	}
	private void Toc_fight_skill_cd(toc_fight_skill_cd data)
	{
		// The subtraction is done in long so it cannot overflow int. The label shows only when the
		// end time is still ahead.
		this.m_morphCD.gameObject.TrySetActive((long)data.timestamp - (long)TimeUtil.GetNowTimeStamp() > 0L);
		this.m_morphCD.text = ((long)data.timestamp - (long)TimeUtil.GetNowTimeStamp()).ToString();
		// Store the end time for Update to count down.
		this.timestamp = (int)data.timestamp;
	}
	public void SetInfoUIshow(bool show)
	{
		this.battlesubinfo.SetUIshow(show);
	}
	public void OnSwitchGun(string weapon_id)
	{
		if (MainPlayer.singleton != null && MainPlayer.singleton.curWeapon != null)
		{
			// The active weapon's icon moves to (-31, -5) and loads the sprite with suffix "1";
			// the other goes to (48, 32) with suffix "2". In the "WEAPON1" case both icons are
			// scaled to 1, otherwise weapon1 shrinks to 0.6 and weapon2 grows to 1.6.
			if (MainPlayer.singleton.curWeapon.weaponConfigLine.SubType == "WEAPON1")
			{
				TweenPosition.Begin(this.weapon1.gameObject, 0.2f, new Vector3(-31f, -5f, 0f));
				TweenPosition.Begin(this.weapon2.gameObject, 0.2f, new Vector3(48f, 32f, 0f));
				TweenScale.Begin(this.weapon2.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
				TweenScale.Begin(this.weapon1.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
				if (MainPlayer.singleton.configData.WeaponIcon1 != "")
				{
					ExtendFuncHelper.SetSprite(this.weapon1, ResourceManager.LoadSprite("Gundam", MainPlayer.singleton.configData.WeaponIcon1 + "1"), "");
				}
				if (MainPlayer.singleton.configData.WeaponIcon2 != "")
				{
					ExtendFuncHelper.SetSprite(this.weapon2, ResourceManager.LoadSprite("Gundam", MainPlayer.singleton.configData.WeaponIcon2 + "2"), "");
					return;
				}
			}
			else
			{
				TweenPosition.Begin(this.weapon2.gameObject, 0.2f, new Vector3(-31f, -5f, 0f));
				TweenPosition.Begin(this.weapon1.gameObject, 0.2f, new Vector3(48f, 32f, 0f));
				TweenScale.Begin(this.weapon1.gameObject, 0.2f, new Vector3(0.6f, 0.6f, 1f));
				TweenScale.Begin(this.weapon2.gameObject, 0.2f, new Vector3(1.6f, 1.6f, 1f));
				if (MainPlayer.singleton.configData.WeaponIcon1 != "")
				{
					ExtendFuncHelper.SetSprite(this.weapon1, ResourceManager.LoadSprite("Gundam", MainPlayer.singleton.configData.WeaponIcon1 + "2"), "");
				}
				if (MainPlayer.singleton.configData.WeaponIcon2 != "")
				{
					ExtendFuncHelper.SetSprite(this.weapon2, ResourceManager.LoadSprite("Gundam", MainPlayer.singleton.configData.WeaponIcon2 + "1"), "");
				}
			}
		}
	}
	private void UpdateImages()
	{
		// Next(0, 100) returns 0 to 99, so each bar gets a fresh random fill from 0.00 to 0.99 on
		// every frame.
		this.barItem1.fillAmount = (float)this.rm.Next(0, 100) / 100f;
		this.barItem2.fillAmount = (float)this.rm.Next(0, 100) / 100f;
		this.barItem3.fillAmount = (float)this.rm.Next(0, 100) / 100f;
		this.barItem4.fillAmount = (float)this.rm.Next(0, 100) / 100f;
		this.barItem5.fillAmount = (float)this.rm.Next(0, 100) / 100f;
		this.barItem6.fillAmount = (float)this.rm.Next(0, 100) / 100f;
	}
	public void ShowSunHui()
	{
		// Creates the effect once; later calls do nothing while it exists.
		if (this.sunhuiEffect == null)
		{
			this.sunhuiEffect = UIEffect.ShowEffectBefore(this.m_morphingBtn.transform, "UI_jijiajijiangsuihui", new Vector3(0f, 0f, 0f));
		}
	}
	public void DestorySunHui()
	{
		if (this.sunhuiEffect != null)
		{
			this.sunhuiEffect.Destroy();
			// Clearing the reference lets ShowSunHui create the effect again.
			this.sunhuiEffect = null;
		}
	}
}
