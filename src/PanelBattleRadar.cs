/*
 * Draws a minimap around the player being viewed: the map image is rotated by that player's yaw
 * and pivoted at their position, and icons for other players, bomb sites and a dropped C4 are
 * placed on it. Update refreshes every GameSetting.smallMapUpdateFrameInterval frames and reloads
 * the map's config and sprite when the map id changes. Icons come from a pool indexed by
 * curIconIndex. UpdateOtherPlayers resets that index and UpdateBombPoint continues from it, so
 * they must run in that order before UnShowSomeIcon hides the unused slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PanelBattleRadar : BasePanel
{
	/// <summary>
	/// Values read from config; initSamllMap picks the second for map ids above 5000 and the first
	/// otherwise, and stores the choice in curResolution.
	/// </summary>
	private readonly int PIXEL_PER_METER_1 = ConfigMisc.GetInt("radar_pixel_per_meter_1");
	private readonly int PIXEL_PER_METER_2 = ConfigMisc.GetInt("radar_pixel_per_meter_2");

	/// <summary>
	/// Radius in minimap pixels that distant icons are pulled in to; it is divided by curResolution
	/// as ints to get a world radius.
	/// </summary>
	private readonly int MAX_VIEW_R_PIXEL = 70;

	private int curResolution;          //单位：像素

	private Image showMapBtnImg;
	private GameObject showMapBtnGo;
    //小地图
	private ConfigMapItemLine cmil;
	private GameObject smallMapGo;
	private RectTransform smallMapTrans;		//遮罩
	private RectTransform mainIconTrans;		//右箭头

	private int curMapId;
    
	//Icon
	private List<SmallMapIcon> goIconList; //玩家+炸弹点
	/// <summary>
	/// FlashingSprite per pool slot index, kept so a slot that stops flashing can be stopped on a
	/// later refresh.
	/// </summary>
	private Dictionary<int, FlashingSprite> flashingDic;
	private int curIconIndex;

	/// <summary>
	/// Becomes false when the toggle button hides the map; UpdateRadar then returns early, because
	/// its refresh would otherwise reactivate the map.
	/// </summary>
	private bool canShow = true;

	//帧计数器
	public int frame;

	public PanelBattleRadar() 
	{
		m_pixelPrefect = false;
		SetPanelPrefabPath("UI/Battle/PanelBattleRadar");
		AddPreLoadRes("UI/Battle/PanelBattleRadar", EResType.UI);
		AddPreLoadRes("Atlas/Battle", EResType.Atlas);
	}

	public override void Init()
	{
		Transform mapTrans = m_tran.Find("SmallMap/Map");
		this.smallMapGo = mapTrans.gameObject;
		this.smallMapTrans = mapTrans.Find("maskMap/map") as RectTransform;
		this.mainIconTrans = mapTrans.Find("MainIcon") as RectTransform;

		this.showMapBtnGo = m_tran.Find("SmallMap/ShowSmallMapBtn").gameObject;
		this.showMapBtnImg = showMapBtnGo.GetComponent<Image>();

		ExtendFuncHelper.TrySetActive(smallMapGo, false);
	}

	public override void InitEvent()
	{
		UGUIClickHandler.Get(this.showMapBtnGo).onPointerClick += (GameObject param0, PointerEventData param1) =>
		{
			this.OnShowSmallMap();
		};
	}

	public override void OnShow()
	{
		// Zero keeps the prefab's layout; any other value moves the SmallMap root.
		if (pos != Vector2.zero)
		{
			this.SetMapPosition(pos);
		}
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
		if (WorldManager.singleton.CheckGameTags(new string[] { "guide_level" }))
		{
			return;
		}
		UpdateRadar();
	}

	public void SetMapPosition(Vector2 pos)
	{
		RectTransform main = m_tran.Find("SmallMap").GetComponent<RectTransform>();
		main.anchoredPosition = pos;
	}

	public static Vector2 pos = Vector2.zero;

	private Vector2 centerPos = Vector2.zero;
	private string previousSprite = "white_point";
	private string previousAtlas = "BattleNew";
	private Sprite previousImg;
	private void UpdateRadar()
	{
		if (!canShow)
		{
			return;
		}
		// For example, with an interval of 3, frames 1 and 2 return early, and frame 3 refreshes
		// and resets the counter.
		if ((++frame) < GameSetting.smallMapUpdateFrameInterval)
		{
			return;
		}
		frame = 0;
		if ((smallMapTrans == null))
		{
			return;
		}
		if (!GameSetting.enableSmallMap)
		{
			ExtendFuncHelper.TrySetActive(smallMapGo, false);
			return;
		}
		ExtendFuncHelper.TrySetActive(smallMapGo, true);
		BasePlayer curPlayer = MainPlayer.singleton;
		// Falls back to the watched player when the main player is absent or dead, so a spectator
		// sees that player's view.
		if (curPlayer == null || curPlayer.gameObject == null || curPlayer.isDead)
		{
			curPlayer = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
		}
		if (curPlayer == null || curPlayer.serverData == null || curPlayer.gameObject == null)
		{
			return;
		}

		initSamllMap(SceneManager.singleton.curMapId);

		// cmil is null when the current map has no config line, so the refresh stops here.
		if (curMapId == 0 || cmil == null)
		{
			return;
		}

		UpdateCurPlayer(curPlayer);
		UpdateOtherPlayers(curPlayer);
		UpdateBombPoint(curPlayer);
		UnShowSomeIcon();
	}

	private void initSamllMap(int mapId)
	{
		// Setup runs only when the map id changes. A missing config line leaves curMapId
		// unchanged, so the lookup is repeated on each refresh.
		if (mapId == curMapId)
		{
			return;
		}

		cmil = ConfigManager.GetConfig<ConfigMapItem>().GetLine(mapId);
		if (cmil == null)
		{
			ExtendFuncHelper.TrySetActive(smallMapGo, false);
			return;
		}

		curMapId = mapId;
		// map icon
		Sprite sprite = ResourceManager.LoadSprite("BattleSmallMap", mapId.ToString());
		Vector2 size = cmil.size;
		if (sprite != null)
		{
			Rect rect = sprite.rect;
			float realW = rect.width;
			float realH = sprite.rect.height;
			float realRatio = size.x / size.y;
			float picRatio = realW / realH;
			// Only warns when the config size ratio and the sprite's ratio differ by more than
			// 0.01; the sprite is still used.
			if (Math.Abs(realRatio - picRatio) > 0.01f)
			{
				Logger.Warning("map: " + mapId + ", size: " + size + ", 比例：" + realRatio + ", width: " + realW + ", height: " + realH + ", 比例：" + picRatio);
			}
			smallMapTrans.GetComponent<Image>().enabled = true;
			smallMapTrans.GetComponent<Image>().SetSprite(sprite);
		}
		else
		{
			smallMapTrans.GetComponent<Image>().enabled = false;
		}

		Vector2 vecMin = cmil.posMin;
		Vector2 vecMax = cmil.posMax;
		// Center of the configured world bounds; icon positions are offsets from this point.
		this.centerPos = new Vector2((vecMin.x + vecMax.x) / 2, (vecMin.y + vecMax.y) / 2);

		curResolution = curMapId > 5000 ? PIXEL_PER_METER_2 : PIXEL_PER_METER_1;
		// For example, a size of (1000, 800) at curResolution 2 gives a 200 by 160 map.
		smallMapTrans.sizeDelta = size / 10 * curResolution;
		smallMapTrans.localPosition = Vector3.zero;

		ExtendFuncHelper.TrySetActive(smallMapGo, true);

		previousImg = ResourceManager.LoadSprite(previousAtlas, previousSprite);
	}

	private void UpdateCurPlayer(BasePlayer curPlayer)
	{
		// The map turns with the player's yaw, and its child icons turn with it.
		smallMapTrans.eulerAngles = new Vector3(0f, 0f, curPlayer.transform.eulerAngles.y);

		Vector2 pos = new Vector2(curPlayer.position.x, curPlayer.position.z);
		Vector2 vecMin = cmil.posMin;
		Vector2 vecMax = cmil.posMax;
		// Outside the bounds only the rotation is updated, and the map keeps its last pivot.
		if ((pos.x > vecMax.x) || (pos.x < vecMin.x) || (pos.y > vecMax.y) || (pos.y < vecMin.y))
		{
			return;
		}
		// The pivot is the player's position normalized to the bounds, and a zero anchored
		// position puts that point at the mask center. For example, bounds (0,0)-(100,200) and a
		// player at (25,50) give a pivot of (0.25, 0.25).
		smallMapTrans.pivot = new Vector2((pos.x-vecMin.x)/(vecMax.x-vecMin.x), (pos.y-vecMin.y)/(vecMax.y-vecMin.y));
		smallMapTrans.anchoredPosition = Vector2.zero;
	}

	private void UpdateOtherPlayers(BasePlayer curPlayer)
	{
		Vector2 curPos = new Vector2(curPlayer.position.x, curPlayer.position.z);

		if (goIconList == null)
		{
			goIconList = new List<SmallMapIcon>();
		}
		if (flashingDic == null)
		{
			flashingDic = new Dictionary<int, FlashingSprite>();
		}

		Dictionary<int, BasePlayer> allPlayer = WorldManager.singleton.allPlayer;
		// The pool index restarts here; UpdateBombPoint continues from wherever this loop stops.
		curIconIndex = 0;
		foreach (KeyValuePair<int, BasePlayer> kvp in allPlayer)
		{
			BasePlayer player = kvp.Value;
			if (player == null || player.serverData == null || player.gameObject == null)
			{
				continue;
			}
			if (player == curPlayer)
			{
				continue;
			}
			// Outside survival and fight-in-turn modes, enemies are skipped unless the main
			// player's ScoutSkillState is 1 or the view-battle model is on. A watched player who
			// is not the main player gets no scout check.
			if (!(WorldManager.singleton.isSurvivalTypeModeOpen || WorldManager.singleton.isFightInTurnModeOpen))
			{
				if (curPlayer is MainPlayer)
				{
					if ((curPlayer as MainPlayer).ScoutSkillState != 1 && !WorldManager.singleton.isViewBattleModel && player.Camp != curPlayer.Camp)
					{
						continue;
					}
				}
				else
				{
					if (!WorldManager.singleton.isViewBattleModel && player.Camp != curPlayer.Camp)
					{
						continue;
					}
				}
			}
			if (player.Camp == (int)ECamp.Blank)
			{
				continue;
			}

			if ((player.configData != null) && (player.configData.SubType == "OBJECT"))
			{
				continue;
			}

			if (goIconList.Count <= curIconIndex)
			{
				goIconList.Add(new SmallMapIcon());
			}
		    Vector2 otherPos = new Vector2(player.position.x, player.position.z);
			// For players with a configured SmallIcon, the squared offset is compared with
			// Math.Sqrt of the int radius 70 / curResolution. For example, curResolution 7 gives a
			// radius of 10 and a threshold of about 3.16, and a larger offset is cut to length 10.
			if (player.configData != null && !string.IsNullOrEmpty (player.configData.SmallIcon)
				&& (otherPos - curPos).SqrMagnitude() > Math.Sqrt(MAX_VIEW_R_PIXEL / curResolution))
			{
				otherPos = Vector2.ClampMagnitude(otherPos - curPos, MAX_VIEW_R_PIXEL / curResolution) + curPos;
			}

			Vector2 targetPos = otherPos - centerPos;
			// Pixel offset from the map center; icons are parented to smallMapTrans, so they
			// follow its pivot and rotation.
			Vector2 targetVec2 = targetPos * curResolution;

			SmallMapIcon curIcon = goIconList[curIconIndex++];
			GameObject curIconGo = curIcon.go;
			string img = "red_point";
			string atlas = "BattleNew";

			RectTransformProp rectProp = null;
			FlashingSprite flashSprite = null;
			var otherPlayer = player as OtherPlayer;
			// Flashing players take the FlashingSprite path and skip the normal sprite update.
			// Their slot key is curIconIndex - 1 because the index has already been advanced.
			if (otherPlayer != null && otherPlayer.isShowPosFlashingUI == true)
			{
				flashSprite = FlashingSprite.AddFlashingSpriteBehaviour(ref curIconGo);

				flashSprite.play(ref curIconGo, "player", "Battle", img, targetVec2, 3f,rectProp,smallMapTrans);
				if (flashingDic.ContainsKey(curIconIndex - 1))
				{
					flashingDic[curIconIndex - 1] = flashSprite;
				}
				else
				{
					flashingDic.Add(curIconIndex - 1, flashSprite);
				}
				continue;
			}
			else
			{
				// A slot that flashed before but not now has its FlashingSprite stopped before the
				// slot is reused.
				if (curIconGo != null && flashingDic.ContainsKey(curIconIndex-1))
				{
					flashSprite = flashingDic[curIconIndex-1];
					if (flashSprite != null)
					{
						flashSprite.stop();
					}
				}
			}

			// In fight-in-turn mode the slot is used up, but its image is not touched.
			if (!WorldManager.singleton.isFightInTurnModeOpen)
			{
				//如果是异人死亡,显示小地图显示死亡图标,无论敌我
				if (player.isAlive == false)
				{
					img = "dead_icon";
				}
				else
				{
					img = (player.Camp == curPlayer.Camp) ? "blue_point" : "white_point";
				}
				// 显示配置中设定的小图标
				if (player.configData != null && !string.IsNullOrEmpty(player.configData.SmallIcon))
				{
					img = player.configData.SmallIcon;
					atlas = "Icon";
				}

				// One-entry cache: the sprite is reloaded only when its atlas or name differs from
				// the last one loaded.
				if (img != previousSprite || previousAtlas != atlas)
				{
					previousSprite = img;
					previousAtlas = atlas;
					previousImg = ResourceManager.LoadSprite(previousAtlas, previousSprite);
				}

				// A new slot is built by UIHelper.ShowSprite once. Later refreshes only re-enable
				// it, swap the sprite when its name differs, and move it.
				if (!curIcon.isInit)
				{
					UIHelper.ShowSprite(ref curIconGo, "player", previousImg, targetVec2, true, null, smallMapTrans);
					curIcon.isInit = true;
				}
				else
				{
					curIcon.go.name = "player";
					if (!curIcon.img.enabled)
					{
						curIcon.img.enabled = true;
					}

					if (curIcon.img.sprite == null || curIcon.img.sprite.name != img)
					{
						curIcon.SetSprite(previousImg);
					}
					curIcon.rt.anchoredPosition = targetVec2;
				}
			}
		}
	}


	private void UpdateBombPoint(BasePlayer curPlayer)
	{
		if (BurstBehavior.singleton == null)
		{
			return;
		}
		Vector2 curPos = new Vector2(curPlayer.position.x, curPlayer.position.z);

		List<Vector3> bombPointList = BurstBehavior.singleton.BombPointList;
		for (int i = 0; i < bombPointList.Count; ++i)
		{
			// Map coordinates come from the x and y of each stored point, and z picks the icon: 1
			// shows icon_a, anything else shows icon_b.
			Vector2 objPos = new Vector2(bombPointList[i].x, bombPointList[i].y);
			if ((objPos - curPos).SqrMagnitude() > Math.Sqrt(MAX_VIEW_R_PIXEL / curResolution))
			{
				objPos = Vector2.ClampMagnitude(objPos - curPos, MAX_VIEW_R_PIXEL / curResolution) + curPos;
			}
			Vector2 targetPos = objPos - centerPos;
			Vector2 targetVec2 = targetPos * curResolution;

			if (goIconList.Count <= curIconIndex)
			{
				SmallMapIcon icon2 = new SmallMapIcon();
				goIconList.Add(icon2);
			}
			SmallMapIcon icon = goIconList[curIconIndex++];

			if (!icon.isInit)
			{
				UIHelper.ShowSprite(ref icon.go, "BombPoint" + i, "BattleNew", (int)bombPointList[i].z == 1 ? "icon_a" : "icon_b", targetVec2, true, null, smallMapTrans);
				icon.isInit = true;
			}
			else
			{
				icon.img.enabled = true;
				string bombImg = (int)bombPointList[i].z == 1 ? "icon_a" : "icon_b";
				if (icon.img.sprite == null || icon.img.sprite.name != bombImg)
				{
					icon.SetSprite(ResourceManager.LoadSprite("BattleNew", bombImg));
				}
				icon.rt.anchoredPosition = targetVec2;
			}

		}

		//右下角的C4
		if (MainPlayer.singleton != null && MainPlayer.singleton.Camp == (int)ECamp.Blue && Singleton<PlayerBattleModel>.Instance.bombHolder == 0
			&& BurstBehavior.singleton.bomb_drop_point != null && BurstBehavior.singleton.bomb_drop_point.Length > 2)
		{
			// Only a blue-camp main player sees the dropped C4, and only when no one holds it and
			// the drop point has at least three values; indices 0 and 2 give its map position.
			Vector2 objPos = new Vector2(BurstBehavior.singleton.bomb_drop_point[0], BurstBehavior.singleton.bomb_drop_point[2]);
			if ((objPos - curPos).SqrMagnitude() > Math.Sqrt(MAX_VIEW_R_PIXEL / curResolution))
			{
				objPos = Vector2.ClampMagnitude(objPos - curPos, MAX_VIEW_R_PIXEL / curResolution) + curPos;
			}
			Vector2 targetVec22 = (objPos - centerPos) * curResolution;

			if (goIconList.Count <= curIconIndex)
			{
				SmallMapIcon icon2 = new SmallMapIcon();
				goIconList.Add(icon2);
			}
			SmallMapIcon icon = goIconList[curIconIndex++];

			if (!icon.isInit)
			{
				UIHelper.ShowSprite(ref icon.go, "BombC4", "Battle", "c4bomb", targetVec22, true, new RectTransformProp() { scale = Vector3.one * 0.4f }, smallMapTrans);
				icon.isInit = true;
			}
			else
			{
				icon.img.enabled = true;
				if (icon.img.sprite == null || icon.img.sprite.name != "c4bomb")
				{
					icon.SetSprite(ResourceManager.LoadSprite("Battle", "c4bomb"));
				}
				icon.rt.anchoredPosition = targetVec22;
			}
		}
	}

	private void UnShowSomeIcon()
	{
		// Disables every pool slot left unused this refresh; slots are hidden rather than
		// destroyed.
		while (curIconIndex < goIconList.Count)
		{
			goIconList[curIconIndex++].img.enabled = false;
		}
	}

	private void OnShowSmallMap()
	{
		if (smallMapTrans == null || smallMapGo == null)
		{
			return;
		}
        
		// Toggles against the map's current active state, and turns the button 180 degrees while
		// the map is shown.
		canShow = !smallMapGo.activeSelf;
        
		ExtendFuncHelper.TrySetActive(smallMapGo, canShow);
		showMapBtnImg.transform.localEulerAngles = new Vector3(0, 0, canShow ? 180 : 0);
	}

	/// <summary>
	/// Pool entry whose GameObject, RectTransform and Image are made on construction; isInit
	/// records whether UIHelper.ShowSprite has set it up.
	/// </summary>
	private class SmallMapIcon
	{
		public GameObject go;
		public RectTransform rt;
		public Image img;
		public bool isInit;    // 如果没有初始化，初始化它

		public SmallMapIcon()
		{
			this.go = new GameObject();
			this.rt = go.AddComponent<RectTransform>();
			this.img = go.AddComponent<Image>();
			this.isInit = false;
		}

		public void SetSprite(Sprite sprite)
		{
			img.SetSprite(sprite);
			// Native size follows each sprite swap, so an icon takes its sprite's pixel size.
			img.SetNativeSize();
		}
	}
}
