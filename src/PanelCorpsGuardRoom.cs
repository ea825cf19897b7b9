/*
 * Runs the room screen for the corps guard mode on top of PanelRoomBase. The constructor lists the
 * room features and the prefab and atlases to preload, and Init caches the widgets those features
 * need. Update refreshes the guard cooldown text every frame and keeps the three map-switch
 * buttons hidden. UpdateView rebuilds the roster from RoomModel.RoomInfo: it destroys the old
 * cards, adds clickable empty seats up to five, and adds one card per player by seat. Both the
 * invite button and the empty seats send the same member invite-list request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


internal class PanelCorpsGuardRoom : PanelRoomBase
{
	/// <summary>
	/// Entry 0 is empty, leaving indices 1 to 5 for the five named levels.
	/// </summary>
	public static string[] m_levelNames = { "", "Легко", "Обычный", "Сложно",
		"Кошмар", "Ад" };
	public Text _cd_txt;
	private GameObject m_goLeftMap;
	private GameObject m_goRightMap;
	private GameObject m_goShowAllMap;

	public PanelCorpsGuardRoom() : base()
	{
		SetRoomFunc(new RoomFunc[] { RoomFunc.FightState, RoomFunc.AutoKick,
                                     RoomFunc.Viewing , RoomFunc.Chat,
                                     RoomFunc.DisableMode , RoomFunc.InviteFriend,
            RoomFunc.SmallMap, RoomFunc.AutoAim});
		SetPanelPrefabPath("UI/Room/PanelCorpsGuardRoom");
		AddPreLoadRes("UI/Room/PanelCorpsGuardRoom", EResType.UI);
		AddPreLoadRes("UI/Room/ItemRoommate", EResType.UI);
		AddPreLoadRes("UI/Room/ItemCommonspeak", EResType.UI);
		AddPreLoadRes("UI/Room/ItemRoomspace", EResType.UI);
		AddPreLoadRes("Atlas/SmallMap", EResType.Atlas);
		AddPreLoadRes("Atlas/Room", EResType.Atlas);
	}

	public override void Init()
	{
		base.Init();
		m_goPopListAnchor = m_tran.Find("poplistanchor").gameObject;
		m_goPopListPanel = m_tran.Find("poplistpanel").gameObject;
		_cd_txt = m_tran.Find("optionframe/InputField/Text").GetComponent<Text>();
		m_goLeftMap = m_tran.Find("optionframe/btnLeftMap").gameObject;
		m_goRightMap = m_tran.Find("optionframe/btnRightMap").gameObject;
		m_goShowAllMap = m_tran.Find("optionframe/btnShowAllMap").gameObject;
	}

	protected override void OnClickInviteFriend(GameObject target, PointerEventData eventdata)
	{
		// Spectators cannot send invites.
		if (IsViewing) {
			return;
		}

		//邀请帮派成员
		tos_player_room_invitelist pak = new tos_player_room_invitelist();
		// The request uses is_friend false, stage 0 and an empty stage_type. UpdateView sends the
		// same packet from the empty-seat cards.
		pak.is_friend = false;
		pak.stage = 0;
		pak.stage_type = "";
		NetLayer.Send(pak);
	}

	public override void InitEvent()
	{
		base.InitEvent();
		UGUIClickHandler.Get(m_tran.Find("optionframe/btnRank"))
			.onPointerClick += (GameObject target, PointerEventData eventData) =>
			{
				// Opens the corps room ranking panel as a pop-up layered over this room.
				UIManager.PopPanel<PanelCorpsRoomRank>(null, true, this , LayerType.POP);
			};
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	public override void OnHide()
	{
		base.OnHide();
	}

	public override void OnBack()
	{
		base.OnBack();
		// Leaving the room returns to the social panel on its "corps" page.
		UIManager.ShowPanel<PanelSocity>("corps");
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	public override void Update()
	{
		base.Update();
		// This runs after base.Update, so the map buttons are hidden at the end of every frame,
		// whatever the base class set.
		int cd = CorpsDataManager.GedtGuardCD();
		_cd_txt.text = TimeUtil.FormatTime(cd, 3, false);
		ExtendFuncHelper.TrySetActive(m_goLeftMap, false);
		ExtendFuncHelper.TrySetActive(m_goRightMap, false);
		ExtendFuncHelper.TrySetActive(m_goShowAllMap, false);
	}

	protected override void UpdateView()
	{
		base.UpdateView();

		if (!RoomModel.IsInRoom) {
			return;
		}
		// Only the host sees the change-mode button.
		ExtendFuncHelper.TrySetActive(this.btnChangeMode.gameObject, this.IsHost);


		long selfid = PlayerSystem.roleId;
		toc_room_info info = RoomModel.RoomInfo;
		ToggleGroup popList = m_goPopListAnchor.GetComponent<ToggleGroup>();

		// Old children are copied into a list and then destroyed. Destroy takes effect later in
		// the frame, so the old and new cards exist side by side until then.
		List<GameObject> objlist = new List<GameObject>();
		foreach (Transform item in m_roomParent) {
			objlist.Add(item.gameObject);
		}

		for (int i = 0; i < objlist.Count; i++) {
			UnityEngine.Object.Destroy(objlist[i]);
		}

		m_mates = new List<ItemRoommate>();
		int index = 0;
		GameObject _spaceItemGo = m_tran.Find("pageframe/itemSpace").gameObject;
		int remainPlayerCnt = info.players.Length;
		// Adds one empty seat for each index from the player count up to 4. With 3 players, seats
		// 3 and 4 go at y -207 and -276, using the same 69-unit rows as the player cards.
		for (int r = remainPlayerCnt; r < 5; r++) {
			ItemRoomspace roomSpace = UIHelper.Instantiate(_spaceItemGo).AddComponent<ItemRoomspace>();
			ExtendFuncHelper.TrySetActive(roomSpace.gameObject, true);
			ExtendFuncHelper.SetUILocation(ExtendFuncHelper.GetRectTransform(roomSpace.gameObject),
					m_roomParent.transform, 0, r * (-69));
			// Clicking an empty seat asks the server for the member invite list, the same as the
			// invite button.
			UGUIClickHandler.Get(roomSpace.gameObject).onPointerClick += (GameObject target, PointerEventData eventData) =>
			{
				tos_player_room_invitelist pak = new tos_player_room_invitelist();
				pak.is_friend = false;
				pak.stage = 0;
				pak.stage_type = "";
				NetLayer.Send(pak);
			};
		}
		GameObject _itemGo = m_tran.Find("pageframe/item").gameObject;
		foreach (p_player_info p_info in info.players) {
			// Camp is fixed at 0, so every card sits in one column at x 0 and loads the camp-0
			// head icon.
			int camp = 0;
			ItemRoommate item = UIHelper.Instantiate(_itemGo).AddComponent<ItemRoommate>();
			ExtendFuncHelper.TrySetActive(item.gameObject, true);
			ExtendFuncHelper.SetUILocation(ExtendFuncHelper.GetRectTransform(item.gameObject),
					m_roomParent.transform, 307 * camp, (p_info.pos - 1) * (-69));
			item.m_camp = camp;
			item.m_txtName.text = PlayerSystem.GetRoleNameFull(p_info.name, p_info.id);
			item.m_iHead = p_info.icon;
			ExtendFuncHelper.SetSprite(item.m_imgHead, ResourceManager.LoadRoleIcon(p_info.icon, camp));
			item.m_imgHead.SetNativeSize();
			item.m_iLvl = p_info.level;
			item.m_txtLv.text = string.Format("{0} ур", p_info.level);
			ExtendFuncHelper.SetSprite(item.m_imgArmy, ResourceManager.LoadArmyIcon(p_info.level));
			if (p_info.id == info.leader) {
				item.IsHost = true;
			}
			if (p_info.id == selfid) {
				m_self = item;
				// The local player's own card has its toggle disabled, so it never joins the
				// pop-up menu group.
				item.gameObject.GetComponent<Toggle>().enabled = false;
			}
			item.SetState(p_info.ready, p_info.fight);

			item.m_iPlayerId = p_info.id;
			// Menus are attached to every other player's card, before or after self, when the local
			// player holds a seat.
			if (IsPlayer && item.m_iPlayerId > 0 && item.m_iPlayerId != selfid) {
				UGUIClickHandler.Get(item.gameObject).onPointerClick += this.OnClickOperation;
				item.gameObject.GetComponent<Toggle>().group = popList;
			}
			if (item.m_iPlayerId == selfid) {
				// The local player's name is drawn in green to stand out in the list.
				item.m_txtName.color = new Color32(134, 253, 131, 255);
			}

			index++;
			m_mates.Add(item);
			item.title_cnt[1].text = (p_info.gold_ace).ToString();
			item.title_cnt[0].text = (p_info.mvp).ToString();
			item.m_silverace.text = (p_info.silver_ace).ToString();
		}
	}
}
