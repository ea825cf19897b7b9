/*
 * Renders one row of the friend list from a FriendInfo and turns clicks on its three action icons
 * into friend operations. Awake caches child widgets by path and hooks up the icons. OnSetData
 * then fills the row and picks its actions from a table keyed by the friend's tag, which every row
 * shares. When a tag has more than three actions, the third icon opens a drop list instead. Both
 * routes end in DoOption, which hands the action string and the stored FriendInfo to PanelFriend.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ItemFriend : ItemRender
{
    Image m_headicon;
    Image m_headVip;
    Image m_armylvl;
    Text m_lvl;
    Text m_name;
    Text m_viplvl;
    Image m_imgState;
    Text m_mvp;
    Text m_goldace;
    Text m_sliverace;
    Image m_sexImg;

	public FRIEND_STATE m_state;
    GameObject m_record;
    GameObject m_desc;
    Text m_destxt;
	Image m_master;
	Image m_desImage;
    GameObject m_onlineLogo;
    Text m_onlineText;


	/// <summary>
	/// OnSetData copies the shown friend's id, name, level and sex here for other code to read;
	/// m_id stays 0 until data is first set.
	/// </summary>
	public long m_id;
    public string m_namestr;
    public int m_level;
    public int m_icon;
    public int m_sex;
    public string m_desctxt;

    /// <summary>
    /// The legend frame effect is created at most once per row and is kept when the row is
    /// refilled.
    /// </summary>
    private UIEffect _headEffect;
    //拥有头衔icon
    Image m_title1;
    Image m_title2;
    Image m_title3;


    public FriendTagsType type;

    /// <summary>
    /// The FriendInfo last passed to OnSetData; option building reads its tags, and clicks hand it
    /// on to PanelFriend.
    /// </summary>
    private FriendInfo m_info;

    private List<Image> m_optionList = new List<Image>();

    /// <summary>
    /// Lists the actions for each friend tag, built on first access and shared by every row; the
    /// order decides which actions get the visible icon slots. Indexing it with a tag that was not
    /// added throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<FriendTagsType, ItemDropInfo[]> _dropListDic;
    private static Dictionary<FriendTagsType, ItemDropInfo[]> m_dropListDic
    {
        get
        {
            if (_dropListDic == null)
            {
                FriendDropTypes types = new FriendDropTypes();

                _dropListDic = new Dictionary<FriendTagsType, ItemDropInfo[]>();
                _dropListDic.Add(FriendTagsType.Friend, new ItemDropInfo[] { types.Chat, types.Follow, types.Del, types.LookUp, types.Defriend});
                _dropListDic.Add(FriendTagsType.Master, new ItemDropInfo[] { types.Chat, types.Follow, types.LookUp });
                _dropListDic.Add(FriendTagsType.Apply, new ItemDropInfo[] { types.Agree, types.Ignore, types.LookUp, types.Chat });
                _dropListDic.Add(FriendTagsType.Recommend, new ItemDropInfo[] { types.Chat, types.LookUp, types.Add });
                _dropListDic.Add(FriendTagsType.BlackList, new ItemDropInfo[] { types.LookUp, types.Remove });
                _dropListDic.Add(FriendTagsType.Family, new ItemDropInfo[] { types.Chat, types.Follow, types.LookUp });
            }

            return _dropListDic;
        }
    }

    private Image m_imgVip;
    private GameObject m_goVip;
	//设置自己的成员变量
	//标题相关
	private GameObject m_goName;
	private Vector2 m_anchorName;

    Text m_logtime;
    Text m_familyRelativeName;
    /// <summary>
    /// Every path must exist in the prefab; otherwise Find returns null and the following
    /// GetComponent call throws.
    /// </summary>
    public override void Awake()
    {
        Transform trans = transform;
        m_headicon = trans.Find("headframe/head").GetComponent<Image>();
        m_headVip = trans.Find("headframe/heroVip").GetComponent<Image>();
        m_armylvl = trans.Find("level/imgArmy").GetComponent<Image>();
        m_lvl = trans.Find("level/Text").GetComponent<Text>();
        m_name = trans.Find("namebk/name").GetComponent<Text>();
        m_viplvl = trans.Find("viplvl").GetComponent<Text>();
        m_imgState = trans.Find("state").GetComponent<Image>();
        m_mvp = trans.Find("recordinfo/achieve/Text").GetComponent<Text>();
        m_goldace = trans.Find("recordinfo/goldace/Text").GetComponent<Text>();
        m_sliverace = trans.Find("recordinfo/sliverace/Text").GetComponent<Text>();
        m_record = trans.Find("recordinfo").gameObject;
        m_desc = trans.Find("desc").gameObject;
        m_destxt = trans.Find("desc/Text").GetComponent<Text>();
        m_destxt.gameObject.TrySetActive(false);
		m_desImage = trans.Find("desc/Image").GetComponent<Image>();
        m_sexImg = trans.Find("sex").GetComponent<Image>();
		m_master = trans.Find ("master").GetComponent<Image> ();
        m_id = 0;
        m_goVip = trans.Find("VIP").gameObject;
        m_imgVip = trans.Find("VIP").GetComponent<Image>();
        m_goName = trans.Find("namebk/name").gameObject;
		m_anchorName = m_goName.GetComponent<RectTransform> ().anchoredPosition;
		m_logtime = trans.Find ("info/Text").GetComponent<Text> ();
        m_familyRelativeName = trans.Find("family/Text").GetComponent<Text>();

        //添加注册事件
		Transform optionList = trans.Find ("optionList");
        m_onlineText = trans.Find("online_text").GetComponent<Text>();
        m_onlineLogo = trans.Find("online_logo").gameObject;
        // Exactly three icon slots are wired to the same handler, which tells them apart by the
        // DataRecord that ShowOptionST fills.
        for(int i = 0; i < 3; i ++)
		{
            Transform optionTrans = optionList.Find ("option" + i);
            m_optionList.Add(optionTrans.GetComponent<Image>());
            UGUIClickHandler.Get(optionTrans).onPointerClick += OnClickHandler;
		}

        //头衔个数
        m_title1 = trans.Find("recordinfo/goldace").GetComponent<Image>();
        m_title2 = trans.Find("recordinfo/sliverace").GetComponent<Image>();
        m_title3 = trans.Find("recordinfo/achieve").GetComponent<Image>();

    }


    /// <summary>
    /// Reads the action stored on the clicked icon and ignores icons without a DataRecord. The row
    /// is marked selected on PanelFriend first, so both the action and the drop list apply to this
    /// friend.
    /// </summary>
    private void OnClickHandler(GameObject target, PointerEventData eventData)
    {
        DataRecord optionInfo = target.GetComponent<DataRecord>();
        if (optionInfo == null)
            return;

        string st = optionInfo.data[0] as string;    
        UIManager.GetPanel<PanelFriend>().SetSelectedItem(m_info);

        // Other is the overflow icon: it opens the tag's full action list at the panel's
        // dropTarget, and the choice comes back through ItemDropCallBack.
        if (st == "Other")
        {
            ItemDropInfo[] dropList = m_dropListDic[m_info.tags];
            UIManager.GetPanel<PanelFriend>().dropTarget.TrySetActive(true);
            UIManager.ShowDropList(dropList, ItemDropCallBack, UIManager.GetPanel<PanelFriend>().transform, UIManager.GetPanel<PanelFriend>().dropTarget.transform, new Vector2(0, 0), UIManager.Direction.Down, 145, 39, UIManager.DropListPattern.Ex);
        }
        else
        {
            DoOption(st);
        }
    }

    void ItemDropCallBack(ItemDropInfo obj)
    {
        DoOption(obj.subtype);
    }

    /// <summary>
    /// Forwards the action with this row's FriendInfo and then hides the drop target, after both
    /// direct clicks and drop-list choices.
    /// </summary>
    void DoOption(string subType)
    {
        PanelFriend panelFriend = UIManager.GetPanel<PanelFriend>();

        if (panelFriend != null)
        {
            panelFriend.DoOption(subType, m_info);
        }

        UIManager.GetPanel<PanelFriend>().dropTarget.TrySetActive(false);
    }

    protected override void OnSetData(object data)
    {
        FriendInfo info = data as FriendInfo;
        m_info = info;
        //最近登录时间
        m_logtime.text = TimeUtil.LastLoginString(info.m_data.logouttime);
        m_headicon.SetSprite(ResourceManager.LoadRoleIcon(info.m_data.m_icon));

		m_armylvl.SetSprite(ResourceManager.LoadArmyIcon(info.m_data.m_level));
		m_lvl.text = string.Format("{0} ур",info.m_data.m_level);
        m_name.text = PlayerSystem.GetRoleNameFull(info.m_data.m_name, info.m_data.m_id);
        m_viplvl.text = string.Format("VIP {0}", info.m_data.m_vip_level);
		SetStateImg (info.m_data);

        //头套
        EnumHeroCardType typeHeroCard = HeroCardDataManager.getHeroCardTypeByCardInfo(info.m_data.hero_cards);
        if (m_info.tags == FriendTagsType.Family)
        {
            m_familyRelativeName.transform.parent.gameObject.TrySetActive(true);
            m_familyRelativeName.text = FamilyDataManager.Instance.GetRelativeName(m_info.m_data.m_id);
        }
        else
        {
            m_familyRelativeName.transform.parent.gameObject.TrySetActive(false);
        }
        int headbgType = VipDataManager.Instance.GetHeadBgHeroCard(m_info.m_data.m_vip_level);
        typeHeroCard = (headbgType > (int)typeHeroCard) ? (EnumHeroCardType)headbgType : typeHeroCard; 
        // Hidden first so that a recycled row does not keep an old frame; it is shown again only
        // when the type is not none.
        m_headVip.gameObject.TrySetActive(false);
        if (typeHeroCard != EnumHeroCardType.none)
        {
            m_headVip.gameObject.TrySetActive(true);
            if (typeHeroCard == EnumHeroCardType.normal)
            {
                m_headVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_normal"));
            }
            else if (typeHeroCard == EnumHeroCardType.super)
            {
                m_headVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_super"));
            }
            else if (typeHeroCard == EnumHeroCardType.legend)
            {
                m_headVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_legend"));
                if (_headEffect == null)
                {
                    _headEffect = UIEffect.ShowEffect(m_headVip.transform, "UI_wanjiatouxiangkuang", false);
                }
            }
            // Offline friends never show the frame, even after its sprite was set.
            if (info.m_data.m_state == FRIEND_STATE.OFFLINE)
            {
                m_headVip.gameObject.TrySetActive(false);
            }
        }

		// These counts are overwritten further down by set_titles when that array is non-empty.
		m_mvp.text = info.m_data.m_mvp.ToString ();
        m_goldace.text = info.m_data.m_goldace.ToString();
        m_sliverace.text = info.m_data.m_sliverace.ToString();

        m_id = info.m_data.m_id;
        m_namestr = info.m_data.m_name;
        m_level = info.m_data.m_level;
		m_sex = info.m_data.m_sex;

        // A value of 0 picks the male icon, and any other value picks the female one.
        if (m_sex == 0)
        {
            m_sexImg.SetSprite(ResourceManager.LoadSprite("Common", "male"));

        }
        else
        {
              m_sexImg.SetSprite(ResourceManager.LoadSprite("Common", "female"));
        }
        if (info.m_isStyle)
        {
            m_desc.TrySetActive(false);
            m_record.TrySetActive(true);
        }else{
            m_desc.TrySetActive(true);
            m_record.TrySetActive(false);
        }
		// A value of 0 hides the badge, while 1 and 2 pick two different sprites. Any other value
		// leaves the badge as the previous data left it, and the same holds for m_des values other
		// than 1 and 2 below.
		if (info.IsMaster == 0)
		{
			m_master.gameObject.TrySetActive(false);
		}
		else if(info.IsMaster == 1)
		{
			m_master.gameObject.TrySetActive(true);
			m_master.SetSprite(ResourceManager.LoadSprite("Friend", "masterIcon"));
		}
		else if(info.IsMaster == 2)
		{
			m_master.gameObject.TrySetActive(true);
			m_master.SetSprite(ResourceManager.LoadSprite("Friend", "student"));
		}

		if (info.m_des == 1)
		{
			m_desImage.SetSprite (ResourceManager.LoadSprite ("Friend", "applytext"));
			m_desImage.SetNativeSize ();
		}
		else if (info.m_des == 2)
		{
			m_desImage.SetSprite (ResourceManager.LoadSprite ("Friend", "inblacktext"));
			m_desImage.SetNativeSize ();
		}
            
        ShowOptions();

        // Entries 0, 1 and 2 of set_titles feed the gold, silver and mvp slots in that order.
        // Without titles, each slot shows its default title with type 1.
        if (info.m_data.set_titles != null)
        {
            if (info.m_data.set_titles.Length > 0)
            {
                //金主
                SetTitleSprite(m_title1, info.m_data.set_titles[0]);
                m_goldace.text = info.m_data.set_titles[0].cnt.ToString();
                //银主
                SetTitleSprite(m_title2, info.m_data.set_titles[1]);
                m_sliverace.text = info.m_data.set_titles[1].cnt.ToString();
                //mvp
                SetTitleSprite(m_title3, info.m_data.set_titles[2]);
                m_mvp.text = info.m_data.set_titles[2].cnt.ToString();
            }
            else
            {
                SetTitleSprite(m_title1, new p_title_info { title = "gold_ace", type = 1 });
                SetTitleSprite(m_title2, new p_title_info { title = "silver_ace", type = 1 });
                SetTitleSprite(m_title3, new p_title_info { title = "mvp", type = 1 });

            }

        }
        else
        {
            SetTitleSprite(m_title1, new p_title_info { title = "gold_ace", type = 1 });
            SetTitleSprite(m_title2, new p_title_info { title = "silver_ace", type = 1 });
            SetTitleSprite(m_title3, new p_title_info { title = "mvp", type = 1 });
        }
	}

    /// <summary>
    /// Fills the icon slots from the tag's action list. With three or fewer actions, each slot
    /// shows its own action, and slot 2 is hidden when there are fewer than three. With more than
    /// three, slot 2 becomes Other. For example, Friend has five actions, giving Chat, Follow and
    /// Other, while BlackList has two, giving LookUp, Remove and a hidden slot.
    /// </summary>
    private void ShowOptions()
    {
        ItemDropInfo[] dropList = m_dropListDic[m_info.tags];
        
        if (dropList.Length >= 1)
            ShowOptionST(m_optionList[0], dropList[0].subtype);
        if (dropList.Length >= 2)
            ShowOptionST(m_optionList[1], dropList[1].subtype);
		if (dropList.Length < 3)
            m_optionList[2].gameObject.TrySetActive(false);
        else if (dropList.Length == 3)
            ShowOptionST(m_optionList[2], dropList[2].subtype);
        else
            ShowOptionST(m_optionList[2], "", true);
        
    }

    /// <summary>
    /// The type is counted from 1, so type 1 uses icon[0] and type 2 uses icon[1].
    /// </summary>
    private void SetTitleSprite(Image image, p_title_info title)
    {
        ConfigTitleLine cofigLine = ConfigManager.GetConfig<ConfigTitle>().GetLine(title.title);
        image.SetSprite(ResourceManager.LoadSprite("PlayerInfo", cofigLine.icon[title.type - 1]));
    }

    /// <summary>
    /// Stores the action key on the icon for OnClickHandler and sets the icon's sprite. When
    /// showDetial is true, the icon becomes the Other button and subType is ignored. A subType with
    /// no case here keeps the previous sprite but still stores the key.
    /// </summary>
    private void ShowOptionST(Image img, string subType, bool showDetial = false)
    {
        DataRecord record = img.gameObject.AddMissingComponent<DataRecord>();
        
        
        if (showDetial)
        {
            img.SetSprite(ResourceManager.LoadSprite("Common", "other"));
            record.data = new object[1];
            record.data[0] = "Other";
        }
        else
        {
            #region 显示图标logo
            if (subType == FriendDropST.Chat)
            {
                img.SetSprite(ResourceManager.LoadSprite("Common", "chat"));
            }
            else if (subType == FriendDropST.Follow)
            {
                img.SetSprite(ResourceManager.LoadSprite("Common", "follow"));
            }
            else if (subType == FriendDropST.LookUp)
            {
                img.SetSprite(ResourceManager.LoadSprite("Common", "checkout"));
            }
            else if (subType == FriendDropST.Agree)
            {
                img.SetSprite(ResourceManager.LoadSprite("Common", "agree"));
            }
            else if (subType == FriendDropST.Ignore)
            {
                img.SetSprite(ResourceManager.LoadSprite("Common", "ignore"));
            }
            else if (subType == FriendDropST.Add)
            {
                img.SetSprite(ResourceManager.LoadSprite("Common", "add"));
            }
            else if (subType == FriendDropST.Remove)
            {
                img.SetSprite(ResourceManager.LoadSprite("Common", "remove"));
            }
            #endregion
            record.data = new object[1];
            record.data[0] = subType;
        }

        img.SetNativeSize();

        img.gameObject.TrySetActive(true);
    }

	/// <summary>
	/// INROOM, INRANK and INFIGHT each show their own state icon, while ONLINE hides it. All four
	/// online states mark the row as online and clear the gray shader. OFFLINE hides the icon and
	/// logo, shows the last login time and grays the whole row. Any other state leaves the widgets
	/// unchanged.
	/// </summary>
	public void SetStateImg (FriendData friendData)
	{
        FRIEND_STATE state = friendData.m_state;
        if (state == FRIEND_STATE.INROOM)
        {
            m_imgState.SetSprite(ResourceManager.LoadSprite("Friend", "inroom"));
            m_imgState.gameObject.TrySetActive(true);
            m_onlineLogo.TrySetActive(true);
            m_onlineText.text = "<Color=#00FF00>В игре</Color>";
            m_logtime.text = "В сети";
            Util.SetGoGrayShader(gameObject, false);
        }
        else if (state == FRIEND_STATE.INRANK)
        {
            m_imgState.SetSprite(ResourceManager.LoadSprite("Friend", "inrank"));
            m_imgState.gameObject.TrySetActive(true);
            m_logtime.text = "В сети";
            m_onlineLogo.TrySetActive(true);
            m_onlineText.text = "<Color=#00FF00>В игре</Color>";
            Util.SetGoGrayShader(gameObject, false);
        }
        else if (state == FRIEND_STATE.INFIGHT)
        {
            m_imgState.SetSprite(ResourceManager.LoadSprite("Friend", "fighting"));
            m_imgState.gameObject.TrySetActive(true);
            m_logtime.text = "В сети";
            m_onlineLogo.TrySetActive(true);
            m_onlineText.text = "<Color=#00FF00>В игре</Color>";
            Util.SetGoGrayShader(gameObject, false);
        }
        else if (state == FRIEND_STATE.ONLINE)
        {
            m_imgState.gameObject.TrySetActive(false);
            m_logtime.text = "В сети";
            m_onlineLogo.TrySetActive(true);
            m_onlineText.text = "<Color=#00FF00>В игре</Color>";
            Util.SetGoGrayShader(gameObject, false);
        }
        else if (state == FRIEND_STATE.OFFLINE)
        {
            m_imgState.gameObject.TrySetActive(false);
            m_onlineLogo.TrySetActive(false);
            m_onlineText.text = TimeUtil.LastLoginString(friendData.logouttime);
            Util.SetGoGrayShader(gameObject, true);
        }

        // Runs for every state and sizes the icon to whatever sprite it now holds.
        m_imgState.SetNativeSize();
	}

}


/// <summary>
/// Data for one friend row: tags selects the action set, m_isStyle chooses between the record block
/// and the description block, and m_des and IsMaster choose sprites.
/// </summary>
public class FriendInfo
{
    public FriendData m_data;
    public bool m_isStyle;
    public int m_des;
	public int IsMaster;
    public FriendTagsType tags;
}

/// <summary>
/// An untyped payload on a GameObject; here data[0] holds an action string or "Other".
/// </summary>
public class DataRecord : MonoBehaviour
{
    public object[] data;
}

/// <summary>
/// Action keys that are also display text. ShowOptionST compares action strings against them, so
/// the shown text and the matched key are the same string.
/// </summary>
public class FriendDropST
{
    public const string Del = "Удалить";
    public const string LookUp = "Проверить";
    public const string Follow = "Следовать";
    public const string Defriend = "Заблокировать";
    public const string Chat = "Личн. чат";
    public const string Ignore = "Пропустить";
    public const string Agree = "Соглас.";
    public const string Add = "Добавить";
    public const string Remove = "Оставить";
}
