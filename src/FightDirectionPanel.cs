/*
 * Battle quick-chat panel: three toggles pick a message category, updateContent fills four content
 * Text entries for it, and clicking an entry sends it as a fight chat packet and hides the panel.
 * On PC and web, number-key events from GameDispatcher drive two stages: with Bg1 shown, keys 1 to
 * 3 pick a category and switch to Bg2 and NumList2; with Bg2 shown, keys 1 to 4 send entries 3
 * down to 0. The "FightDirection" battle parameter, read in initPosition, sets the placement that
 * initNumPosition and Update follow. OnDisable returns to the first stage, and OnDestroy
 * unregisters the keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class FightDirectionPanel : MonoBehaviour {
	/// <summary>
	/// Category ids passed to updateContent; the PC and web key handlers pass the same values 1 to
	/// 3 for keys 1 to 3.
	/// </summary>
	private enum FightDirectionEnum{
		def=1,
		attck=2,
		communication=3,
	}
	int m_type = (int)FightDirectionEnum.def;
	Toggle m_ToggleDef;
	Toggle m_ToggleAttck;
	Toggle m_ToggleCommunicate;
	/// <summary>
	/// The four clickable entries from content0 to content3; in the second stage the key order is
	/// reversed, so key 1 sends entry 3.
	/// </summary>
	Text[] m_contentList = new Text[4];
    /// <summary>
    /// Real time of the last accepted send; SendInfoHandle rejects another send until 10 seconds
    /// after it.
    /// </summary>
    float m_lastTime;
    GameObject m_bg1;
    GameObject m_bg2;
    GameObject m_numListGo1;
    GameObject m_numListGo2;

    GameObject m_toggleText1;
    GameObject m_toggleText2;
    GameObject m_toggleText3;
    /// <summary>
    /// Holds the "FightDirection" battle parameter, compared exactly against 0.1f and 0.2f; any
    /// other value skips initPosition's layout changes and gives zero rotation in initNumPosition.
    /// </summary>
    float m_ShowType;
    /// <summary>
    /// Kept so OnDestroy can remove the exact delegate instances Start registered; they stay null
    /// on platforms other than PC and web.
    /// </summary>
    EventCallback m_inputKeyDown1;
    EventCallback m_inputKeyDown2;
    EventCallback m_inputKeyDown3;
    EventCallback m_inputKeyDown4;
	void Start(){
		Transform trans = gameObject.transform;
        // Find returns null for a missing child, so each of these paths must exist in the prefab
        // or the .gameObject access throws.
        m_numListGo1 = trans.Find("NumList1").gameObject;
        m_numListGo2 = trans.Find("NumList2").gameObject;
        // Both stages start hidden; only PC and web turn on the first stage (Bg1 with NumList1),
        // so on other platforms all four stay hidden.
        ExtendFuncHelper.TrySetActive(m_numListGo1, false);
        ExtendFuncHelper.TrySetActive(m_numListGo2, false);

        m_bg1 = trans.Find("Bg1").gameObject;
        m_bg2 = trans.Find("Bg2").gameObject;
        ExtendFuncHelper.TrySetActive(m_bg1, false);
        ExtendFuncHelper.TrySetActive(m_bg2, false);
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
           
            ExtendFuncHelper.TrySetActive(m_bg2, false);
            ExtendFuncHelper.TrySetActive(m_bg1, true);
            ExtendFuncHelper.TrySetActive(m_numListGo1, true);
            ExtendFuncHelper.TrySetActive(m_numListGo2, false);
        }
    

        m_ToggleDef = trans.Find("fram/ToggleGroup/ToggleDef").GetComponent<Toggle>();
        m_ToggleAttck = trans.Find("fram/ToggleGroup/ToggleAttack").GetComponent<Toggle>();
        m_ToggleCommunicate = trans.Find("fram/ToggleGroup/ToggleCommunicate").GetComponent<Toggle>();


        m_toggleText1 = trans.Find("fram/ToggleGroup/ToggleDef/Label").gameObject;
        m_toggleText2 = trans.Find("fram/ToggleGroup/ToggleAttack/Label").gameObject;
        m_toggleText3 = trans.Find("fram/ToggleGroup/ToggleCommunicate/Label").gameObject;
        


        UGUIClickHandler.Get(m_ToggleDef.gameObject).onPointerClick +=onToggleClick;
        UGUIClickHandler.Get(m_ToggleAttck.gameObject).onPointerClick += onToggleClick;
        UGUIClickHandler.Get(m_ToggleCommunicate.gameObject).onPointerClick += onToggleClick;
        UGUIClickHandler.Get(trans.Find("fram/clickarea").gameObject).onPointerClick += onCloseHandle;
		// Each entry's click passes the entry's own GameObject, from which SendInfoHandle reads
		// the message and the command id.
		for (int i=0; i<4; ++i){
			Text text2 = trans.Find("fram/content/content"+ i).GetComponent<Text>();
			UGUIClickHandler.Get(text2.gameObject).onPointerClick +=SendInfoHandle;
			m_contentList[i] = text2;
		}
		updateContent(m_type);
		if(Driver.m_platform==EnumPlatform.pc||Driver.m_platform==EnumPlatform.web){
            EventCallback inputKeyDown1 = delegate
            {
                // Listeners stay registered while this panel is hidden; this check makes those
                // calls no-ops.
                if (gameObject == null || !gameObject.activeSelf) return;
                // First stage (Bg1 visible, Bg2 hidden): select a category and move to the second
                // stage; otherwise the key sends an entry.
                if (m_bg1.activeSelf && !m_bg2.activeSelf)
                {
                    m_ToggleDef.isOn = true;
                    updateContent(1);

                    showNumListGo();
                    initNumPosition();

                }
                else
                {
                    // Second stage: key 1 sends the last entry (index 3), and keys 2, 3 and 4 send
                    // indices 2, 1 and 0. SendInfoHandle never reads the event argument, so null
                    // is passed.
                    SendInfoHandle(m_contentList[3].gameObject, null);
                }
            };
            GameDispatcher.AddEventListener("INPUT_KEY_1_DOWN", m_inputKeyDown1 = inputKeyDown1);

            EventCallback inputKeyDown2 = delegate
            {
                if (gameObject == null || !gameObject.activeSelf) return;
                if (m_bg1.activeSelf && !m_bg2.activeSelf)
                {
                    m_ToggleAttck.isOn = true;
                    updateContent(2);

                    showNumListGo();
                    initNumPosition();
                }
                else
                {
                    SendInfoHandle(m_contentList[2].gameObject, null);
                }
            };
            GameDispatcher.AddEventListener("INPUT_KEY_2_DOWN", m_inputKeyDown2 = inputKeyDown2);

            EventCallback inputKeyDown3 = delegate
            {
                if (gameObject == null || !gameObject.activeSelf) return;
                
                if (m_bg1.activeSelf && !m_bg2.activeSelf)
                {
                    m_ToggleCommunicate.isOn = true;
                    updateContent(3);

                    showNumListGo();
                    initNumPosition();
                }
                else
                {
                    SendInfoHandle(m_contentList[1].gameObject, null);
                }
            };
            GameDispatcher.AddEventListener("INPUT_KEY_3_DOWN", m_inputKeyDown3 = inputKeyDown3);

              EventCallback inputKeyDown4 = delegate
            {
                if (gameObject == null || !gameObject.activeSelf) return;
                if (m_bg1.activeSelf && !m_bg2.activeSelf)
                {
                    // no end opt
                }
                else
                {
                    SendInfoHandle(m_contentList[0].gameObject, null);
                }
            };
            GameDispatcher.AddEventListener("INPUT_KEY_4_DOWN", m_inputKeyDown4 = inputKeyDown4);

        }

        initPosition();
	}
    void showNumListGo()
    {
       
            ExtendFuncHelper.TrySetActive(m_bg2, true);
            ExtendFuncHelper.TrySetActive(m_bg1, false);

            ExtendFuncHelper.TrySetActive(m_numListGo1, false);

            ExtendFuncHelper.TrySetActive(m_numListGo2, true);
     
    }
   

    /// <summary>
    /// Images under both number lists get 180 degrees about Z when m_ShowType is 0.1f and zero
    /// rotation for any other value.
    /// </summary>
    void initNumPosition()
    {
        Image[] list = m_numListGo1.GetComponentsInChildren<Image>();
        Quaternion rotat = Quaternion.Euler(0,0,0);
        if (m_ShowType == 0.1f)
        {
            rotat = Quaternion.Euler(0, 0, 180);
        }
        else if (m_ShowType == 0.2f)
        {
            rotat = Quaternion.Euler(0, 0, 0);
        }
        for (int i = 0; i < list.Length; i++)
        {
            ExtendFuncHelper.GetRectTransform(list[i].gameObject).localRotation = rotat;
        }

        list = m_numListGo2.GetComponentsInChildren<Image>();
        for (int i = 0; i < list.Length; i++)
        {
            ExtendFuncHelper.GetRectTransform(list[i].gameObject).localRotation = rotat;
        }
    }

    /// <summary>
    /// 初始化UI位置的
    /// </summary>
    void initPosition()
    {
        m_ShowType = GlobalBattleParams.singleton.GetBattleParam("FightDirection");
        // For 0.1f the panel sits at (112, -222) from a top-left anchor and is turned 180 degrees.
        // Its texts, labels and number images are also turned 180 degrees locally, so together
        // with the parent's turn they end upright (180 + 180 = 360).
        if (m_ShowType == 0.1f)
        {

            ExtendFuncHelper.GetRectTransform(gameObject).anchoredPosition = new Vector2(112, -222);
            ExtendFuncHelper.GetRectTransform(gameObject).localRotation = Quaternion.Euler(0, 0, 180);
            ExtendFuncHelper.GetRectTransform(gameObject).anchorMax = UIHelper.ZERO_X_ONE_Y_VEC;
            ExtendFuncHelper.GetRectTransform(gameObject).anchorMin = UIHelper.ZERO_X_ONE_Y_VEC;
            for (int i = 0; i < m_contentList.Length; i++)
            {

                ExtendFuncHelper.GetRectTransform(m_contentList[i].gameObject).localRotation = Quaternion.Euler(0, 0, 180);

            }

            ExtendFuncHelper.GetRectTransform(m_toggleText1).localRotation = Quaternion.Euler(0, 0, 180);
            ExtendFuncHelper.GetRectTransform(m_toggleText2).localRotation = Quaternion.Euler(0, 0, 180);
            ExtendFuncHelper.GetRectTransform(m_toggleText3).localRotation = Quaternion.Euler(0, 0, 180);


            Image[] list = m_numListGo1.GetComponentsInChildren<Image>();

            for (int i = 0; i < list.Length; i++)
            {
                ExtendFuncHelper.GetRectTransform(list[i].gameObject).localRotation = Quaternion.Euler(0, 0, 180);
            }

            list = m_numListGo2.GetComponentsInChildren<Image>();
            for (int i = 0; i < list.Length; i++)
            {
                ExtendFuncHelper.GetRectTransform(list[i].gameObject).localRotation = Quaternion.Euler(0, 0, 180);
            }
        }
        else if (m_ShowType == 0.2f)
        {
            // For 0.2f the panel anchors at the bottom-right corner at (112, 0) with no rotation,
            // and Update slides it from there.
            ExtendFuncHelper.GetRectTransform(gameObject).anchoredPosition = new Vector2(112, 0);
            ExtendFuncHelper.GetRectTransform(gameObject).anchorMax = new Vector2(1, 0);
            ExtendFuncHelper.GetRectTransform(gameObject).anchorMin = new Vector2(1, 0);
            ExtendFuncHelper.GetRectTransform(gameObject).localRotation = Quaternion.Euler(0, 0, 0);

            for (int i = 0; i < m_contentList.Length; i++)
            {

                ExtendFuncHelper.GetRectTransform(m_contentList[i].gameObject).localRotation = Quaternion.Euler(0, 0, 0);

            }



            ExtendFuncHelper.GetRectTransform(m_toggleText1).localRotation = Quaternion.Euler(0, 0, 0);
            ExtendFuncHelper.GetRectTransform(m_toggleText2).localRotation = Quaternion.Euler(0, 0, 0);
            ExtendFuncHelper.GetRectTransform(m_toggleText3).localRotation = Quaternion.Euler(0, 0, 0);


            Image[] list = m_numListGo1.GetComponentsInChildren<Image>();

            for (int i = 0; i < list.Length; i++)
            {
                ExtendFuncHelper.GetRectTransform(list[i].gameObject).localRotation = Quaternion.Euler(0, 0, 0);
            }

            list = m_numListGo2.GetComponentsInChildren<Image>();
            for (int i = 0; i < list.Length; i++)
            {
                ExtendFuncHelper.GetRectTransform(list[i].gameObject).localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
       
    }


    void Update()
    {
        //动作向上
        if ((m_ShowType == 0.2f) &&
            (ExtendFuncHelper.GetRectTransform(gameObject).anchoredPosition.x > -100) &&
            ExtendFuncHelper.GetRectTransform(gameObject).anchoredPosition.y < 212 )
        {
            // Moves left and up at 1000 units per second on each axis. From (112, 0), x reaches
            // -100 and y reaches 212 together after 212 units, in about 0.21 seconds, and then the
            // slide stops.
            ExtendFuncHelper.GetRectTransform(gameObject).anchoredPosition = new Vector3(ExtendFuncHelper.GetRectTransform(gameObject).anchoredPosition.x - Time.deltaTime * 1000, ExtendFuncHelper.GetRectTransform(gameObject).anchoredPosition.y + Time.deltaTime * 1000, 0);
        }
    }
																
	/// <summary>
	/// Sends at most once per 10 seconds of real time. A send tried too soon shows a tip and closes
	/// the panel without touching m_lastTime, so the wait still counts from the last real send.
	/// </summary>
	void SendInfoHandle(GameObject target, PointerEventData eventData){
        if ((Time.realtimeSinceStartup - m_lastTime) < 10) {
            TipsManager.Instance.showTips("Сообщение по беспроводной сети можно отправлять раз в 10 сек.");
            ExtendFuncHelper.TrySetActive(this.gameObject, false);
            return;
        }
        m_lastTime = Time.realtimeSinceStartup;
		Text text2 = target.GetComponent<Text>();
		string content = text2.text;
		// The text passes through WordFiterManager.Fiter. command_id is int.Parse of the Text
		// object's name, so that name must be a plain integer string or Parse throws. The voice
		// part is empty: zero bytes and zero duration.
		NetLayer.Send(new tos_fight_chat(){type=1,msg=WordFiterManager.Fiter(content), command_id= int.Parse(text2.name),audio_chat=new p_audio_chat(){content=new byte[0], duration=0}});
		ExtendFuncHelper.TrySetActive(this.gameObject, false);
	}
	void onCloseHandle(GameObject target, PointerEventData eventData){
		// Puts the panel back at (112, 0), the starting point of the slide in Update, before
		// hiding it.
		ExtendFuncHelper.GetRectTransform(this.gameObject).anchoredPosition = new Vector3(112f,0f,0f);
		ExtendFuncHelper.TrySetActive(this.gameObject, false);
	}
	void onToggleClick(GameObject target, PointerEventData eventData){

        // Any target that matches neither the def nor the attack toggle name counts as
        // communication.
        if (target.name == m_ToggleDef.name)
        {
			m_type = (int)FightDirectionEnum.def;
        }
		else if (target.name == m_ToggleAttck.name){
			m_type = (int)FightDirectionEnum.attck;
		} else {
			m_type = (int)FightDirectionEnum.communication;
		}
		// Moves the clicked toggle to its parent's first child position, which in UGUI also makes
		// it draw before its siblings.
		target.transform.SetAsFirstSibling();

		updateContent(m_type);
	}
	/// <summary>
	/// Resets the panel to the def category and the first stage, then reapplies placement. It uses
	/// toggles and objects looked up in Start, so Start must already have run.
	/// </summary>
	public void Init(){
        initPosition();
		m_ToggleDef.isOn = true;
		m_type = (int)FightDirectionEnum.def;
		updateContent(m_type);
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {

            ExtendFuncHelper.TrySetActive(m_bg2, false);
            ExtendFuncHelper.TrySetActive(m_bg1, true);
            ExtendFuncHelper.TrySetActive(m_numListGo1, true);
            ExtendFuncHelper.TrySetActive(m_numListGo2, false);
        }

	}

    /// <summary>
    /// Resetting here means that the next time the panel shows on PC or web, keys 1 to 3 choose a
    /// category again instead of sending.
    /// </summary>
    void OnDisable()
    {
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            ExtendFuncHelper.TrySetActive(m_bg2, false);
            ExtendFuncHelper.TrySetActive(m_bg1, true);
            ExtendFuncHelper.TrySetActive(m_numListGo1, true);
            ExtendFuncHelper.TrySetActive(m_numListGo2, false);
        }
    }

    void OnDestroy()
    {
        if (m_inputKeyDown1 != null) GameDispatcher.RemoveEventListener("INPUT_KEY_1_DOWN", m_inputKeyDown1);
        if (m_inputKeyDown2 != null) GameDispatcher.RemoveEventListener("INPUT_KEY_2_DOWN", m_inputKeyDown2);
        if (m_inputKeyDown3 != null) GameDispatcher.RemoveEventListener("INPUT_KEY_3_DOWN", m_inputKeyDown3);
        if (m_inputKeyDown4 != null) GameDispatcher.RemoveEventListener("INPUT_KEY_4_DOWN", m_inputKeyDown4);
    }
}
