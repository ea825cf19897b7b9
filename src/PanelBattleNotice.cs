/*
 * Plays image notices on the battle HUD through four slots, each a BattleNoticePanel on a child
 * object that is created the first time the slot is used: two plain slots and two with useQueue
 * set. Each string overload loads a sprite from an atlas and forwards to its Sprite overload,
 * which does nothing while this panel is closed. The Stop methods tolerate slots that were never
 * created. Init shows a game-start countdown notice if WorldManager still holds a start time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBattleNotice : BasePanel
{
	//中上的Notice
	private BattleNoticePanel m_noticePanel;
	/// <summary>
	/// Created by the first PlayNoticePanel call and reused afterwards; it stays null until then,
	/// as does m_noticePanel.
	/// </summary>
	private GameObject m_goNoticePanel1;

	private BattleNoticePanel m_noticePanel2;
	private GameObject m_goNoticePanel2;

	/// <summary>
	/// Queued slots, whose BattleNoticePanel gets useQueue set when the slot is created.
	/// </summary>
	private BattleNoticePanel m_noticeQueuePanel;
	private GameObject m_goNoticeQueuePanel1;
    private BattleNoticePanel m_noticeQueuePanel2;
    private GameObject m_goNoticeQueuePanel2;

    public PanelBattleNotice()
    {
        SetPanelPrefabPath("UI/Battle/PanelBattleNotice");
		AddPreLoadRes("UI/Battle/PanelBattleNotice", EResType.UI);
		AddPreLoadRes("Atlas/Battle", EResType.Atlas);
    }

	public override void Init()
	{
		// A zero start time means no countdown is pending; GameStartNotice clears the value after
		// showing it, so the notice appears once.
		if (WorldManager.singleton.gameStartTime != 0)
		{
			GameStartNotice();
		}
	}

	public override void InitEvent()
	{
	}

	public override void Update()
	{
	}

	public override void OnShow()
	{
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
		
	/// <summary>
	/// 播放NoticePanel1
	/// </summary>
	public void PlayNoticePanel(
		Sprite sprite, 
		float duration = 3, 
		bool voice = false,
		Vector2 pos = default(Vector2),
		NoticePanelProp prop = null,
		Vector3 scale = default(Vector3))
	{
		if (!IsOpen())
		{
			return;
		}
		// The first call builds the slot: a CanvasGroup that lets raycasts through, a
		// RectTransform, and the BattleNoticePanel that plays the notice.
		if (m_goNoticePanel1 == null)
		{
			m_goNoticePanel1 = new GameObject("NoticePanel");
			CanvasGroup cg = m_goNoticePanel1.AddComponent<CanvasGroup>();
			cg.blocksRaycasts = false;
			m_goNoticePanel1.transform.SetParent(m_tran, false);
			m_goNoticePanel1.AddComponent<RectTransform>();
			m_noticePanel = m_goNoticePanel1.AddMissingComponent<BattleNoticePanel>();
		}
		// A default scale argument is Vector3.zero, which would shrink the notice to nothing, so
		// it is read as unit scale; every call resets the scale.
		if (scale == default(Vector3))
		{
			m_goNoticePanel1.transform.localScale = Vector3.one;
		}
		else
		{
			m_goNoticePanel1.transform.localScale = scale;
		}
		m_noticePanel.play(sprite, duration, voice, pos, prop);
	}	

	/// <summary>
	/// 播放NoticePanel1
	/// </summary>
	public void PlayNoticePanel(string imgAtlas, string img, float duration = 3, Vector2 pos = default(Vector2), 
		NoticePanelProp prop = null, bool voice = true, Vector3 scale = default(Vector3))
	{
		// This overload takes pos before voice and defaults voice to true, unlike the Sprite
		// overload it forwards to. The sprite is loaded before the open check, so it loads even
		// when nothing plays.
		Sprite sp = ResourceManager.LoadSprite(imgAtlas, img);
		PlayNoticePanel(sp, duration, voice, pos, prop, scale);
	}

	/// <summary>
	/// 停止NoticePanel1
	/// </summary>
	public void StopNoticePanel()
	{
		if (m_noticePanel != null)
		{
			m_noticePanel.stop();
		}
	}

	/// <summary>
	/// 播放NoticePanel2
	/// </summary>
	public void PlayNoticePanel2(
		Sprite sprite, 
		float duration = 3, 
		bool voice = false,
		Vector2 pos = default(Vector2),
		NoticePanelProp prop = null,
		Vector3 scale = default(Vector3) )
	{
		if (!IsOpen())
		{
			return;
		}
		// Unlike slot 1, this slot is created without a CanvasGroup.
		if (m_goNoticePanel2 == null)
		{
			m_goNoticePanel2 = new GameObject("NoticePanel2");
			m_goNoticePanel2.transform.SetParent(m_tran, false);
			m_goNoticePanel2.AddComponent<RectTransform>();
			m_noticePanel2 = m_goNoticePanel2.AddMissingComponent<BattleNoticePanel>();
		}
		if (scale == default(Vector3))
		{
			m_goNoticePanel2.transform.localScale = Vector3.one;
		}
		else
		{
			m_goNoticePanel2.transform.localScale = scale;
		}
		m_noticePanel2.play(sprite, duration, voice, pos, prop);
	}
		
	/// <summary>
	/// 播放NoticePanel2
	/// </summary>
	public void PlayNoticePanel2(string imgAtlas, string img, float duration = 3, bool voice = false, Vector2 pos = default(Vector2), 
		NoticePanelProp prop = null, Vector3 scale = default(Vector3))
	{
		// Parameter order matches the Sprite overload, with voice defaulting to false.
		Sprite sprite = ResourceManager.LoadSprite(imgAtlas, img);
		PlayNoticePanel2(sprite, duration, voice, pos, prop, scale);
	}

	/// <summary>
	/// 停止NoticePanel2
	/// </summary>
	public void StopNoticePanel2()
	{
		if (m_noticePanel2 != null)
		{
			m_noticePanel2.stop();
		}
	}

	/// <summary>
	/// 播放NoticePanel1,可以叠加播放
	/// </summary>
	public void PlayNoticePanelQueue(
		Sprite sprite, 
		float duration = 3, 
		bool voice = false,
		Vector2 pos = default(Vector2),
		NoticePanelProp prop = null,
		Vector2 rootPos = default(Vector2) )
	{
		if (!IsOpen())
		{
			return;
		}
		// rootPos places the slot's root only here, at creation, and later calls ignore it; pos is
		// passed on to the panel on every call.
		if (m_goNoticeQueuePanel1 == null)
		{
			m_goNoticeQueuePanel1 = new GameObject("NoticePanelQueue");
			m_goNoticeQueuePanel1.transform.SetParent(m_tran, false);
			CanvasGroup group = m_goNoticeQueuePanel1.AddComponent<CanvasGroup>();
			group.interactable = false;
			group.blocksRaycasts = false;
			AddRectTransform(m_goNoticeQueuePanel1, rootPos);
			m_noticeQueuePanel = m_goNoticeQueuePanel1.AddMissingComponent<BattleNoticePanel>();

			// Set once at creation; the plain slots never touch useQueue.
			m_noticeQueuePanel.useQueue = true;

		}
		m_noticeQueuePanel.play(sprite, duration, voice, pos, prop);
	}

	/// <summary>
	/// 播放NoticePanel1,可以叠加播放
	/// </summary>
	public void PlayNoticePanelQueue(string imgAtlas, string img, 
		float duration = 3, 
		bool voice = false,
		Vector2 pos = default(Vector2),
		NoticePanelProp prop = null,
		Vector2 rootPos = default(Vector2) )
	{
		Sprite sp = ResourceManager.LoadSprite(imgAtlas, img);
		PlayNoticePanelQueue(sp, duration, voice, pos, prop, rootPos);
	}

	/// <summary>
	/// 停止NoticePanel1播放队列
	/// </summary>
	public void StopNoticePanelQueue()
	{
		if (m_noticeQueuePanel != null)
		{
			m_noticeQueuePanel.stop();
		}
	}

	/// <summary>
	/// 播放NoticePanel2,可以叠加播放
	/// </summary>
	public void PlayNoticePanelQueue2(	Sprite sprite, 
		float duration = 3, 
		bool voice = false,
		Vector2 pos = default(Vector2),
		NoticePanelProp prop = null,
		Vector2 rootPos = default (Vector2))
	{
		if (!IsOpen())
		{
			return;
		}
		if (m_goNoticeQueuePanel2 == null)
		{
			// Given the same object name as the first queue root.
			m_goNoticeQueuePanel2 = new GameObject("NoticePanelQueue");
			m_goNoticeQueuePanel2.transform.SetParent(m_tran, false);
			CanvasGroup group = m_goNoticeQueuePanel2.AddComponent<CanvasGroup>();
			group.interactable = false;
			group.blocksRaycasts = false;
			AddRectTransform(m_goNoticeQueuePanel2, rootPos);
			m_noticeQueuePanel2 = m_goNoticeQueuePanel2.AddMissingComponent<BattleNoticePanel>();
			m_noticeQueuePanel2.useQueue = true;
		}
		m_noticeQueuePanel2.play(sprite, duration, voice, pos, prop);
	}
		
	/// <summary>
	/// 播放NoticePanel2,可以叠加播放
	/// </summary>
	public void PlayNoticePanelQueue2(string imgAtlas, string img, float duration = 3, 
		bool voice = false,
		Vector2 pos = default(Vector2),
		NoticePanelProp prop = null,
		Vector2 rootPos = default(Vector2) )
	{
		Sprite sp = ResourceManager.LoadSprite(imgAtlas, img);
		PlayNoticePanelQueue2(sp, duration, voice, pos, prop, rootPos);
	}

	/// <summary>
	/// 停止NoticePanel2播放队列
	/// </summary>
	public void StopNoticePanelQueue2()
	{
		if (m_noticeQueuePanel2 != null)
		{
			m_noticeQueuePanel2.stop();
		}
	}

	void AddRectTransform(GameObject go, Vector2 pos)
	{
		// Places a queue root by anchored position when that root is created.
		RectTransform rt = go.AddMissingComponent<RectTransform>();
		rt.anchoredPosition = pos;
	}

	public void GameStartNotice()
	{
		// Remaining countdown in the units of TimeUtil.GetNowTimeStamp, used directly as the
		// notice duration. For example, a start of 105 and a current time of 100 give 5.
		int countDown = WorldManager.singleton.gameStartTime - TimeUtil.GetNowTimeStamp();
		if (countDown > 0 && IsOpen())
		{
			// Cleared only when the notice is shown; if the countdown has passed or the panel is
			// closed, the start time is kept.
			WorldManager.singleton.gameStartTime = 0;
			NoticePanelProp prop = new NoticePanelProp();
			prop.bgAltas = "";
			prop.symbolIconList.Add(new SpriteProp()
				{
					atlas = "Battle",
					sprite = "num_o_second",
					pos = new Vector2(160, 145)
				});
			prop.numIconList.Add(new ImgNumProp()
				{
					preName = "num_o",
					atlas = "Battle",
					align = (int)EnumImgNumAlign.LEFT,
					gap = -7,
					pos = new Vector2(140, 150)	
				});
			// Voice takes this overload's default of true, and scale falls back to unit scale.
			PlayNoticePanel("Battle", "battleReadyText", countDown, new Vector2(0, 150), prop);
		}
	}
}
