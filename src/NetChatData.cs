/*
 * Keeps the client's chat state in static lists and handles chat, voice and offline-message
 * packets. Incoming packets enter through the Toc_ handlers. These build ChatRecord and
 * PlayerRecord objects, file them newest-first into per-channel lists or per-player private
 * histories capped by WORLD_CHAT_NUM_MAX and PERSON_CHAT_NUM_MAX, and raise GameDispatcher events
 * for the UI. Unread state is held twice: as player ids in m_lstHasMsgPlayerId (friends) and
 * m_lstHasMsgPlayerIdPrivate (everyone else), and as m_bHasMsg flags on the records, which
 * FlushFriends, FlushGuests and DecNewMsgId keep in step. Outgoing text goes through SndChatInfo,
 * voice playback through playSpeech with one pending audio id, and link clicks through
 * HandleLinkAction. ResetData clears every list and is also what registers the friend-update
 * listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


class NetChatData
{
	public static void HandleLinkAction(string url)
	{
		string[] toks = string.IsNullOrEmpty(url) ? null : url.Split('|');
		if (toks == null || toks.Length == 0)
			return;

		if (toks[0] == "apply_trainee")
		{
			// Without an id argument nothing is sent and the method falls through to its end.
			if (toks.Length > 1)
			{
				tos_master_add_master send = new tos_master_add_master();
				send.id = long.Parse(toks[1]);
				NetLayer.Send(send);
				return;
			}
		}
		else if (toks[0] == "apply_corps")
		{
			// A missing id argument gives 0, which the check below treats as "do nothing".
			long corps_id = toks.Length > 1 ? long.Parse(toks[1]) : 0;
			if (corps_id > 0)
			{
				// Checks run in this order: the same squad shows one tip, and any other non-zero
				// squad id shows the "leave first" tip. An apply request is sent only when the
				// player has no squad.
				if (CorpsDataManager.m_corpsData.corps_id == corps_id)
				{
					UIManager.ShowTipPanel("Уже член этого отряда");
					return;
				}
				if (CorpsDataManager.m_corpsData.corps_id != 0)
				{
					UIManager.ShowTipPanel("Сначала покиньте отряд");
					return;
				}

				var req = new tos_corps_apply_enter() { corps_id = long.Parse(toks[1]) };
				NetLayer.Send(req);
			}
		}
		else if (toks[0] == "apply_battle")
		{
		    int camp = int.Parse(toks[1]);
			int zone = int.Parse(toks[2]);
			if (camp > 0 && zone > 0)
			{
				// The optional fourth token is compared case-insensitively, so "True" and "TRUE"
				// both count. A missing token means false.
				RoomModel.JoinRoom(camp, zone, toks.Length > 3 && toks[3].ToLower() == "true");
			}
			else
			{
			    // Both camp and zone must be positive; otherwise only a tip is shown.
			    UIManager.ShowTipPanel("Неактивное лобби!");
			}
		}
		else if (toks[0] == "link")
		{
			// Only absolute http or https addresses get through, so other schemes in a link token
			// are dropped silently.
			if (toks.Length < 2 || !IsWebUrl(toks[1]))
				return;
			// The web build opens the link in a new tab through the platform bridge. Every other
			// platform hands it to Unity's Application.OpenURL.
			if (Driver.m_platform == EnumPlatform.web)
				PlatformAPI.Call("openURL", new object[] { toks[1], "_blank" });
			else
				Application.OpenURL(toks[1]);
		}
	}

	private static bool IsWebUrl(string url)
	{
		Uri uri;
		// TryCreate with UriKind.Absolute rejects relative paths, and the scheme test then limits
		// the result to http and https.
		return Uri.TryCreate(url, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}

	#region 离线消息
	/// <summary>
	/// Clears the offline-message mark for one player once their chat is read, and always refreshes
	/// the offline-message bubble. Call it with no argument (0) to refresh only the bubble.
	/// </summary>
	public static void FlushOfflineMsg(long read_uid = 0)
	{
		if (read_uid > 0)
		{
			bool hasNotice = false;
			// The same player id may be present in both friends and guests. Both lists are
			// checked, and either match counts.
			PlayerRecord ret = NetChatData.m_lstAllFriends.Find(delegate(PlayerRecord vo) { return vo.m_iPlayerId == read_uid; });
			if (ret != null && ret.m_bHasOfflineMsg)
			{
				ret.m_bHasOfflineMsg = false;
				hasNotice = true;
			}
			ret = NetChatData.m_lstGuests.Find(delegate(PlayerRecord vo) { return vo.m_iPlayerId == read_uid; });
			if (ret != null && ret.m_bHasOfflineMsg)
			{
				ret.m_bHasOfflineMsg = false;
				hasNotice = true;
			}
			// The server confirmation is sent only if a flag was actually cleared, so reopening a
			// read chat sends nothing.
			if(hasNotice)
				NetLayer.Send(new tos_player_comfirm_offline_msg() { player_id = read_uid });
		}
		{
			// The bubble follows the two unread-id lists, not the m_bHasOfflineMsg flags.
			// SetBubble is called only when the shown state would change.
			bool hasNotice = NetChatData.m_lstHasMsgPlayerId.Count > 0 || NetChatData.m_lstHasMsgPlayerIdPrivate.Count > 0;
			if (BubbleManager.HasBubble("ChatOfflineMsg") != hasNotice)
				BubbleManager.SetBubble("ChatOfflineMsg", hasNotice);
		}
	}
	#endregion
	
    #region 重置数据
	
    /// <summary>
    /// Cap for each channel list. On overflow, the list is cut back to 100 fewer than this.
    /// </summary>
    private static int WORLD_CHAT_NUM_MAX = 500;
    /// <summary>
    /// Cap for each private history in m_dicPrivateChatRcds. It is trimmed the same way, back to
    /// 200 records.
    /// </summary>
    private static int PERSON_CHAT_NUM_MAX = 300;
    /// <summary>
    /// Both speech paths are built once, at static initialisation, from UpdateWorker.SdRootPath.
    /// </summary>
    public static string SPEECH_DATA_URL = UpdateWorker.SdRootPath + "speech_r_audio.amr";
    public static string SPEECH_PLAY_URL = UpdateWorker.SdRootPath + "speech_p_audio.amr";

    public static List<ChatRecord>                          m_lstLocalServerChatRcds = new List<ChatRecord>();
    public static List<ChatRecord>                          m_lstCrsServerChatRcds = new List<ChatRecord>();
    public static List<ChatRecord>                          m_lstCorpsChatRcds = new List<ChatRecord>();
    public static List<ChatRecord>                          m_lstLegionChatRcds = new List<ChatRecord>();
    /// <summary>
    /// Private and friend histories keyed by the other player's id. Each list holds the newest
    /// record at index 0.
    /// </summary>
    public static Dictionary<long, List<ChatRecord>>        m_dicPrivateChatRcds = new Dictionary<long, List<ChatRecord>>();

    /// <summary>
    /// Ids of friends with unread messages. Each id is kept at most once through the Exists and
    /// IndexOf checks before every Add.
    /// </summary>
    public static List<long>                                m_lstHasMsgPlayerId = new List<long>();
	/// <summary>
	/// Ids of non-friends with unread private messages. FlushFriends moves ids between this list
	/// and m_lstHasMsgPlayerId when friendship changes.
	/// </summary>
	public static List<long>                                m_lstHasMsgPlayerIdPrivate = new List<long>();
	
    public static List<PlayerRecord>						m_lstAllLegionMember = new List<PlayerRecord>();
    public static List<PlayerRecord>						m_lstAllFriends = new List<PlayerRecord>();
    public static List<PlayerRecord>						m_lstGuests = new List<PlayerRecord>();
    /// <summary>
    /// Blocked player ids. Incoming chat from these ids is dropped, and FlushFriends never adds
    /// them as friends.
    /// </summary>
    public static List<long>                                m_lstBlack = new List<long>();

	/// <summary>
	/// Callback for the current voice playback. OnSpeechPlayCompleted takes it and clears it, so it
	/// runs at most once.
	/// </summary>
	private static Action									m_speech_player_complete_handler = null;

    public static bool m_bHasCorpsChatMsg = false;
	public static bool m_bHasLegionChatMsg = false;

	/// <summary>
	/// -1 means the level threshold has not been read yet. SndChatInfo and CanChat load it from the
	/// "world_chat_lv" config line, using 0 when that line is missing.
	/// </summary>
	private static int _CHAT_LVL_LOWER = -1;
    public static bool WorldChannelCrsSerOpen
    {
        get
        {
            ConfigMisc misc = ConfigManager.GetConfig<ConfigMisc>();
            ConfigMiscLine line = misc.GetLine("worldChannel_CrsSer_Open");
            // True only when the config value is exactly 1.
            return line.ValueInt == 1;
        }
    }

    public static int Get_lower_lvl()
    {
        // Returns -1 until SndChatInfo or CanChat has run once.
        return _CHAT_LVL_LOWER;
    }

	/// <summary>
	/// Audio id awaiting or in playback. 0 means idle, and int.MaxValue marks audio that was played
	/// from local bytes.
	/// </summary>
	private static int m_plaing_audio_id = 0;
	/// <summary>
	/// Filled by CacheSpeechData and returned by loadSpeechData; nothing else here reads it.
	/// </summary>
	private static byte[] m_sending_audio_data = null;

	public static void ResetData()
	{
		// Removing each listener before adding it keeps repeated resets from registering
		// OnFriendUpdate more than once for the same event.
		GameDispatcher.RemoveEventListener("friend_data_update", OnFriendUpdate);
		GameDispatcher.RemoveEventListener("add_friend", OnFriendUpdate);
		GameDispatcher.AddEventListener("friend_data_update", OnFriendUpdate);
		GameDispatcher.AddEventListener("add_friend", OnFriendUpdate);
		
		NetChatData.m_lstLocalServerChatRcds.Clear();
        NetChatData.m_lstCrsServerChatRcds.Clear();
		NetChatData.m_lstCorpsChatRcds.Clear();
        NetChatData.m_lstLegionChatRcds.Clear();
		NetChatData.m_dicPrivateChatRcds.Clear();
		NetChatData.m_lstHasMsgPlayerId.Clear();
		NetChatData.m_lstHasMsgPlayerIdPrivate.Clear();
		NetChatData.m_lstAllLegionMember.Clear();
		NetChatData.m_lstAllFriends.Clear();
		NetChatData.m_lstGuests.Clear();
		NetChatData.m_lstBlack.Clear();
	}
	#endregion

    #region 语音

    public static void CacheSpeechData( byte[] data )
    {
        m_sending_audio_data = data;
    }

    public static byte[] loadSpeechData()
    {
        return m_sending_audio_data;
    }

    /// <summary>
    /// Starts playback of one voice message. Any current playback is stopped first, with its
    /// completion handler fired. Local bytes are played straight away under the id int.MaxValue;
    /// otherwise the audio is requested from the server by uid, and Toc_player_audio plays the
    /// reply only if it carries that same id.
    /// </summary>
    public static void playSpeech(int uid, Action handler=null, byte[] data=null, int duration=0)
    {
		if(!SdkManager.IsSupportFunction( "showSpeaker" ) )
			return;

        // Passing true keeps the old handler, so OnSpeechPlayCompleted runs it before the new
        // handler is stored below.
        stopSpeech( true );

        m_plaing_audio_id = uid;
        m_speech_player_complete_handler = handler;
        if (data != null && data.Length > 0)
        {
            m_plaing_audio_id = int.MaxValue;
            Toc_player_audio(new toc_player_audio() { audio_chat=new p_audio_chat() { audio_id=m_plaing_audio_id, content=data, duration = duration } });
        }
        else
        {
            NetLayer.Send(new tos_player_audio() { audio_id = m_plaing_audio_id });
        }
    }

    static void Toc_player_audio(toc_player_audio data)
    {
        // An audio id of 0 in the reply means no audio was found. Playback ends, the completion
        // handler runs and a tip is shown.
        if (data.audio_chat.audio_id == 0)
        {
            OnSpeechPlayCompleted();
            TipsManager.Instance.showTips("Язык не найден");
            return;
        }
        // Ignores replies when nothing is pending or when the reply belongs to an earlier request
        // that has since been replaced or stopped.
        if (m_plaing_audio_id == 0 || m_plaing_audio_id != data.audio_chat.audio_id)
            return;

        if (data.audio_chat.audio_id > 0)
        {
             // Music is muted for the clip. OnSpeechPlayCompleted unmutes it.
             AudioManager.MusicMute = true;
            SdkManager.PlaySpeech(data.audio_chat.content);
            // Completion is scheduled one unit after the stated duration. For example, a duration
            // of 5 gives a timeout of 6.
            TimerManager.SetTimeOut(data.audio_chat.duration + 1f, OnSpeechPlayCompleted);
        }
    }

    private static void OnSpeechPlayCompleted()
    {
        // Cancels the pending timeout, so a stop before the clip ends does not fire completion a
        // second time later.
        TimerManager.RemoveTimeOut(OnSpeechPlayCompleted);
        // Resetting the id makes any server reply that arrives late get ignored by
        // Toc_player_audio.
        m_plaing_audio_id = 0;

        AudioManager.MusicMute = false;

        if (m_speech_player_complete_handler != null)
        {
            // The handler is cleared before it is invoked, so a handler that starts new playback
            // keeps its own newly stored handler.
            Action handler = m_speech_player_complete_handler;
            m_speech_player_complete_handler = null;
            handler();
        }
	}

    /// <summary>
    /// Stops voice playback. With fire_event false the pending handler is dropped, so no callback
    /// runs; with true it is invoked.
    /// </summary>
    public static void stopSpeech(bool fire_event = false)
    {
		if(!SdkManager.IsSupportFunction( "showSpeaker" ) )
			return;

        SdkManager.StopSpeech();
        if (!fire_event)
            m_speech_player_complete_handler = null;
        OnSpeechPlayCompleted();
    }

    #endregion

    #region 接收聊天消息
    /// <summary>
    /// Injects a local message through the normal receive path, as if sent by sender id 0. The
    /// channel is raised to at least 1, and the name defaults to the system label.
    /// </summary>
    public static void MockChatMsg(string msg, CHAT_CHANNEL channel = CHAT_CHANNEL.CC_LOCALSERVER, string sender = null)
    {
        Toc_player_chat_msg(new toc_player_chat_msg() { 
            channel = Math.Max((int)channel, 1),
            from = 0, 
            icon = 8, 
            name = string.IsNullOrEmpty(sender) ? "Система" : sender, 
            msg = msg
        });
    }
	
	/// <summary>
	/// Handles one incoming chat packet. It drops messages from blocked senders, builds the record,
	/// files it by channel, and always raises three UI events, even for channels it does not file.
	/// </summary>
	static void Toc_player_chat_msg(toc_player_chat_msg proto)
	{
		if (NetChatData.m_lstBlack.IndexOf(proto.from) > -1)
			return;

		ChatRecord msg = new ChatRecord();
		msg.m_iHead = proto.icon;
		msg.m_strName = proto.name;
        msg.m_strChatInfo = proto.msg;
        msg.m_audio = proto.audio_chat;
		msg.m_iPlayerId = proto.from;
		msg.m_iSex = (int)proto.sex;
		msg.m_eMrbType = MemberManager.MEMBER_TYPE.MEMBER_NONE;
		msg.m_area = proto.area;
		msg.m_heroType = proto.hero_type;
		msg.vip_level = proto.vip_level;
		// Marks the player's own messages so the UI can tell them apart.
		if (proto.from == PlayerSystem.roleId)
			msg.m_isMyself = true;
		msg.m_eChannel = (CHAT_CHANNEL)proto.channel;

		// Each message carries its own new PlayerRecord built from the packet; the sender is
		// assumed online because they just sent it.
		PlayerRecord player_rd = new PlayerRecord();
		player_rd.m_iPlayerId = proto.from;
		player_rd.m_strName = proto.name;
		player_rd.m_iHead = proto.icon;
		player_rd.m_bOnline = true;
		player_rd.m_iLevel = proto.level;
		player_rd.m_isFriend = PlayerFriendData.singleton.isFriend( player_rd.m_iPlayerId );
        player_rd.m_area = proto.area;

		msg.m_playerRcd = player_rd;

		ChatMsgTips chat_tips = new ChatMsgTips();
		chat_tips.m_eChannel = (CHAT_CHANNEL)proto.channel;
		chat_tips.m_strName = proto.name;
		chat_tips.m_strChatMsg = msg.m_strChatInfo;
        chat_tips.m_area = proto.area;
        chat_tips.m_rcd = player_rd;
        // Counts as voice only when audio data is present with a positive id.
        chat_tips.m_is_audio = proto.audio_chat != null && proto.audio_chat.audio_id > 0;
        chat_tips.m_heroType = proto.hero_type;

        if (proto.channel == (int)CHAT_CHANNEL.CC_LOCALSERVER) 
		{
			NetChatData.m_lstLocalServerChatRcds.Insert(0, msg);
			if (NetChatData.m_lstLocalServerChatRcds.Count > NetChatData.WORLD_CHAT_NUM_MAX)
			{
				// Keeps the newest messages at the front. When the count reaches 501,
				// RemoveRange(400, 101) removes indices 400 to 500 and leaves the newest 400.
				NetChatData.m_lstLocalServerChatRcds.RemoveRange(NetChatData.WORLD_CHAT_NUM_MAX - 100, NetChatData.m_lstLocalServerChatRcds.Count - NetChatData.WORLD_CHAT_NUM_MAX + 100);
			}
		} 
		// This starts a separate if-chain. A local-server message matches none of the branches
		// below, so it is filed only once.
		if (proto.channel == (int)CHAT_CHANNEL.CC_CROSSSERVER) 
		{
			NetChatData.m_lstCrsServerChatRcds.Insert(0, msg);
			if (NetChatData.m_lstCrsServerChatRcds.Count > NetChatData.WORLD_CHAT_NUM_MAX)
			{
				NetChatData.m_lstCrsServerChatRcds.RemoveRange(NetChatData.WORLD_CHAT_NUM_MAX - 100, NetChatData.m_lstCrsServerChatRcds.Count - NetChatData.WORLD_CHAT_NUM_MAX + 100);
			}  
		}
		else if (proto.channel == (int)CHAT_CHANNEL.CC_TIP) 
		{
            // The scrolling announcement is skipped during battle, but the message is still stored
            // in both world lists.
            if (!UIManager.IsBattle())
            {
                UIManager.ShowLaba(msg);
            }
            NetChatData.m_lstLocalServerChatRcds.Insert(0, msg);
            if (NetChatData.m_lstLocalServerChatRcds.Count > NetChatData.WORLD_CHAT_NUM_MAX)
            {
                NetChatData.m_lstLocalServerChatRcds.RemoveRange(NetChatData.WORLD_CHAT_NUM_MAX - 100, NetChatData.m_lstLocalServerChatRcds.Count - NetChatData.WORLD_CHAT_NUM_MAX + 100);
            }
            NetChatData.m_lstCrsServerChatRcds.Insert(0, msg);
            if (NetChatData.m_lstCrsServerChatRcds.Count > NetChatData.WORLD_CHAT_NUM_MAX)
            {
                NetChatData.m_lstCrsServerChatRcds.RemoveRange(NetChatData.WORLD_CHAT_NUM_MAX - 100, NetChatData.m_lstCrsServerChatRcds.Count - NetChatData.WORLD_CHAT_NUM_MAX + 100);
            }
		} 
		else if (proto.channel == (int)CHAT_CHANNEL.CC_CORPS) 
		{
			NetChatData.m_lstCorpsChatRcds.Insert(0, msg);
			if (NetChatData.m_lstCorpsChatRcds.Count > NetChatData.WORLD_CHAT_NUM_MAX)
			{
				NetChatData.m_lstCorpsChatRcds.RemoveRange(NetChatData.WORLD_CHAT_NUM_MAX - 100, NetChatData.m_lstCorpsChatRcds.Count - NetChatData.WORLD_CHAT_NUM_MAX + 100);
			}
			// Signals unread squad chat. Nothing shown here clears it except by direct assignment.
			NetChatData.m_bHasCorpsChatMsg = true;
		} 
		else if(proto.channel == (int)CHAT_CHANNEL.CC_FRIEND) 
		{
			// A message on the friend channel marks the sender's record as a friend, whatever
			// PlayerFriendData said above.
			player_rd.m_isFriend = true;
			InsertChatRecords(proto.from, msg);
            foreach (PlayerRecord p in NetChatData.m_lstAllFriends)
            {
                if (p.m_iPlayerId == proto.from)
                {
                    p.m_bHasMsg = true;
                    break;
                }
            }
			// The count event fires only the first time a sender gets an unread message, not for
			// every message.
			if (!NetChatData.m_lstHasMsgPlayerId.Exists(id => id == proto.from))
			{
				NetChatData.m_lstHasMsgPlayerId.Add(proto.from);
				GameDispatcher.Dispatch("ui_new_msg_player_num");
			}
		} 
		else if (proto.channel == (int)CHAT_CHANNEL.CC_FACTION) 
		{
			NetChatData.m_lstLegionChatRcds.Insert(0, msg);
			if (NetChatData.m_lstLegionChatRcds.Count > NetChatData.WORLD_CHAT_NUM_MAX)
			{
				NetChatData.m_lstLegionChatRcds.RemoveRange(NetChatData.WORLD_CHAT_NUM_MAX - 100, NetChatData.m_lstLegionChatRcds.Count - NetChatData.WORLD_CHAT_NUM_MAX + 100);
			}
			NetChatData.m_bHasLegionChatMsg = true;
		} 
		else if (proto.channel == (int)CHAT_CHANNEL.CC_PRIVATE) 
		{
			// Private messages also add the sender to the guest list, or flag an existing guest
			// entry as having a message.
			InsertChatRecords(proto.from, msg);
			AddGuest(player_rd);
			if(!NetChatData.m_lstHasMsgPlayerIdPrivate.Exists(id => id == proto.from))
			{
				NetChatData.m_lstHasMsgPlayerIdPrivate.Add(proto.from);
				GameDispatcher.Dispatch("ui_new_msg_player_num_private");
			}
		}
		
		GameDispatcher.Dispatch<ChatMsgTips>("ui_get_chat_msg", chat_tips);
		GameDispatcher.Dispatch("ui_update_chat_msg");
        GameDispatcher.Dispatch<ChatRecord>("ui_new_chat_msg", msg);        
    }
	
	static void Toc_player_chat(toc_player_chat proto)
	{
		// An err_code of 1 marks the guest with that pid as offline. Only the first matching guest
		// is changed.
		if (proto.err_code == 1)
		{
			for (int i = 0; i < NetChatData.m_lstGuests.Count; i++)
			{
				PlayerRecord ps = NetChatData.m_lstGuests[i];

				if (ps.m_iPlayerId == proto.pid)
				{
					ps.m_bOnline = false;
					GameDispatcher.Dispatch("ui_guests_update");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Appends to a player's private history at the front, creating the list if needed. At 301
	/// records it removes 101 older ones and keeps the newest 200.
	/// </summary>
	private static void InsertChatRecords(long id, ChatRecord rcd)
	{
		List<ChatRecord> lst = null;
		if (!NetChatData.m_dicPrivateChatRcds.ContainsKey(id))
			NetChatData.m_dicPrivateChatRcds[id] = new List<ChatRecord>();
		lst = NetChatData.m_dicPrivateChatRcds[id];
		lst.Insert(0, rcd);
		if (lst.Count > NetChatData.PERSON_CHAT_NUM_MAX)
		{
			lst.RemoveRange(NetChatData.PERSON_CHAT_NUM_MAX - 100, lst.Count - NetChatData.PERSON_CHAT_NUM_MAX + 100);
		}
	}

	/// <summary>
	/// An existing guest is only flagged as having a message. A new guest is stored as a Clone of
	/// rcd and inserted at the front, so the newest guest comes first.
	/// </summary>
	public static void AddGuest(PlayerRecord rcd)
	{
		bool bNew = true;
		for (int i = 0; i < NetChatData.m_lstGuests.Count; i++)
		{
			if (NetChatData.m_lstGuests[i].m_iPlayerId == rcd.m_iPlayerId)
			{
				bNew = false;
				NetChatData.m_lstGuests[i].m_bHasMsg = true;
				break;
			}
		}
		if (bNew)
		{
			PlayerRecord newRcd = new PlayerRecord();
			newRcd.Clone(rcd); 
			NetChatData.m_lstGuests.Insert(0, newRcd);
		}
	}

	/// <summary>
	/// Returns the live stored list, creating and storing an empty one if needed, so changes by the
	/// caller show up in the cache. Id 0 gets a throwaway list that is never stored.
	/// </summary>
	public static List<ChatRecord> GetPersonChatRcds(long id)
	{
		if (id == 0)
			return new List<ChatRecord>();
		
		List<ChatRecord> ret;
		if (NetChatData.m_dicPrivateChatRcds.ContainsKey(id))
		{
			ret = NetChatData.m_dicPrivateChatRcds[id];
		}
		else
		{
			ret = new List<ChatRecord>();
			NetChatData.m_dicPrivateChatRcds[id] = ret;
		}
		return ret;
	}
	#endregion
	
    #region 发送聊天消息
	/// <summary>
	/// Sends a chat message after clearing blank input, removing line breaks and running the word
	/// filter. Returns false for blank input or flagged text. Otherwise the request is sent first,
	/// and the return value only reports whether the player's level meets the world-chat threshold.
	/// </summary>
	public static bool SndChatInfo(int channel, long to, string msg, byte[] audio_data = null, int duration = 0, int log_tip = 0, string cost_type = "")
	{
		if(_CHAT_LVL_LOWER == -1)
        {
			ConfigMiscLine line = ConfigManager.GetConfig<ConfigMisc>().GetLine("world_chat_lv");
			_CHAT_LVL_LOWER = line != null ? line.ValueInt : 0;
		}

		// Only spaces are trimmed here, so a tab-only message passes this check.
		if(string.IsNullOrEmpty(msg.Trim(' ')))
			return false;

        // Line breaks are removed so one message stays on one line.
        msg = msg.Replace("\n", "");
		msg = msg.Replace("\r", "");

        // Flagged text is not sent. It is echoed only into the local chat lists as the player's
        // own message, so the sender sees it as if it had gone out.
        if (WordFiterManager.isFiterCheat(msg))
        {
            toc_player_chat_msg self_msg = new toc_player_chat_msg();
            self_msg.channel = channel;
            self_msg.from = PlayerSystem.roleId;
            self_msg.msg = msg;
            self_msg.icon = PlayerSystem.roleData.icon;
            self_msg.name = PlayerSystem.roleData.name;
            self_msg.sex = PlayerSystem.roleData.sex;
            self_msg.level = PlayerSystem.roleData.level;
            self_msg.vip_level = 0;
            Toc_player_chat_msg(self_msg);
            return false;
        }

        tos_player_chat req = new tos_player_chat();
        req.channel = channel;
        req.pid = to;
        req.msg = WordFiterManager.Fiter(msg);
        // When there is no voice data, an empty byte array is sent instead of null.
        req.audio_chat = new p_audio_chat() { content = audio_data != null ? audio_data : new byte[0], duration = duration };
        req.cost_type = cost_type;
        req.log_type = log_tip;
		NetLayer.Send(req);

		return PlayerSystem.roleData.level >= _CHAT_LVL_LOWER;
	}

	/// <summary>
	/// Uses the same lazy load of the threshold as SndChatInfo, then compares it with the player's
	/// current level.
	/// </summary>
	public static bool CanChat()
	{
		if (_CHAT_LVL_LOWER == -1)
		{
			ConfigMiscLine line = ConfigManager.GetConfig<ConfigMisc>().GetLine("world_chat_lv");
			_CHAT_LVL_LOWER = line != null ? line.ValueInt : 0;
		}
		return PlayerSystem.roleData.level >= _CHAT_LVL_LOWER;
	}
	#endregion
	
    #region 系统更新
	/// <summary>
	/// Syncs each guest's m_bHasMsg with the private unread-id list, turning it on or off.
	/// </summary>
	public static void FlushGuests()
	{
		for (int i = 0; i < NetChatData.m_lstGuests.Count; i++)
		{
			PlayerRecord ps = NetChatData.m_lstGuests[i];
			if (NetChatData.m_lstHasMsgPlayerIdPrivate.Exists(id => id == ps.m_iPlayerId))
			{
				ps.m_bHasMsg = true;
			}
			else
			{
				ps.m_bHasMsg = false;
			}
		}
	}
	
	/// <summary>
	/// Brings m_lstAllFriends in line with PlayerFriendData's friend list. The first pass walks
	/// backwards so RemoveAt does not skip entries; it updates online state and moves former
	/// friends into guests. The second pass adds new friends: online ones at the front, offline
	/// ones at the end.
	/// </summary>
	public static void FlushFriends()
	{
		List<FriendData> friendList = PlayerFriendData.singleton.friendList;

		// 移除已删除的好友
		for (int i = NetChatData.m_lstAllFriends.Count - 1; i >= 0; --i)
		{
			bool notFriend = true;
			for (int k = 0; k < friendList.Count; k++)
			{
				FriendData fd = friendList[k];
				if (NetChatData.m_lstAllFriends[i].m_iPlayerId == fd.m_id)
				{
					// A friend state of 0 is treated as offline, and any other value as online.
					if ((int)fd.m_state == 0)
					{
						NetChatData.m_lstAllFriends[i].m_bOnline = false;
					}
					else
					{
						NetChatData.m_lstAllFriends[i].m_bOnline = true;
					}
					notFriend = false;
					// This pass only turns m_bHasMsg on; it never clears it for friends without
					// unread messages.
					if (!NetChatData.m_lstHasMsgPlayerId.Exists(id => id == NetChatData.m_lstAllFriends[i].m_iPlayerId))
						break;
					
					NetChatData.m_lstAllFriends[i].m_bHasMsg = true;
					break;
				}
			}
			if (notFriend)
			{
				if (NetChatData.m_lstHasMsgPlayerId.Exists(id => id == NetChatData.m_lstAllFriends[i].m_iPlayerId))
				{
					// An unread id moves from the friend list to the private list, so the former
					// friend's unread mark survives as a guest.
					NetChatData.m_lstHasMsgPlayerIdPrivate.Add(NetChatData.m_lstAllFriends[i].m_iPlayerId);
					NetChatData.m_lstHasMsgPlayerId.Remove(NetChatData.m_lstAllFriends[i].m_iPlayerId);
				}
				NetChatData.m_lstAllFriends[i].m_isFriend = false;
				NetChatData.m_lstGuests.Add(NetChatData.m_lstAllFriends[i]);
				NetChatData.m_lstAllFriends.RemoveAt(i);
			}
		}
		// 添加新好友
		for (int i = 0; i < friendList.Count; i++)
		{
			FriendData fd = friendList[i];
			// Blocked ids are never added as friends, even if the friend list contains them.
			if (NetChatData.m_lstBlack.IndexOf(fd.m_id) <= -1)
			{
				bool isAdd = true;
				for (int k = 0; k < NetChatData.m_lstAllFriends.Count; k++)
				{
					if (fd.m_id == NetChatData.m_lstAllFriends[k].m_iPlayerId)
					{
						isAdd = false;
					}
				}
				if (isAdd)
				{
					PlayerRecord newRcd = new PlayerRecord();
					newRcd.m_strName = fd.m_name;
					newRcd.m_iPlayerId = fd.m_id;
					newRcd.m_iSex = fd.m_sex;
					newRcd.m_iLevel = fd.m_level;
					newRcd.m_iHead = fd.m_icon;
					newRcd.m_isFriend = true;
					// The reverse of the move above: a guest's unread id goes to the friend list
					// when they become a friend.
					if (NetChatData.m_lstHasMsgPlayerIdPrivate.Exists(id => id == newRcd.m_iPlayerId))
					{
						NetChatData.m_lstHasMsgPlayerIdPrivate.Remove(newRcd.m_iPlayerId);
						NetChatData.m_lstHasMsgPlayerId.Add(newRcd.m_iPlayerId);
					}
					if ((int)fd.m_state == 0)
					{
						newRcd.m_bOnline = false;
						NetChatData.m_lstAllFriends.Add(newRcd);
					}
					else
					{
						newRcd.m_bOnline = true;
						NetChatData.m_lstAllFriends.Insert(0, newRcd);
					}
					// Only the first guest entry with the new friend's id is removed.
					for (int k = 0; k < NetChatData.m_lstGuests.Count; k++)
					{
						if (NetChatData.m_lstGuests[k].m_iPlayerId == newRcd.m_iPlayerId)
						{
							NetChatData.m_lstGuests.RemoveAt(k);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Listener for friend_data_update and add_friend. It rebuilds the friend list and refreshes
	/// the small chat panel only while it is open.
	/// </summary>
	protected static void OnFriendUpdate()
	{
		FlushFriends();
		
		PanelChatSmall panel = UIManager.GetPanel<PanelChatSmall>();
		if (panel != null && panel.IsOpen())
			panel.UpdateView();
	}
	
	/// <summary>
	/// Blocking an id twice does nothing. Otherwise it is recorded through PlayerFriendData and
	/// locally, and its messages are purged from the two world lists, the friend list and the
	/// private history. The corps and legion lists and guests are left unchanged.
	/// </summary>
	public static void AddBlack(long id)
	{
		if (NetChatData.m_lstBlack.IndexOf(id) > -1)
			return;
		
		PlayerFriendData.AddBlack(id);
		NetChatData.m_lstBlack.Add(id);
		
		// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
		for (int i = NetChatData.m_lstLocalServerChatRcds.Count - 1; i >= 0; i--)
		{
			ChatRecord ps = NetChatData.m_lstLocalServerChatRcds[i];
			if (ps.m_iPlayerId == id)
			{
				NetChatData.m_lstLocalServerChatRcds.RemoveAt(i);
			}
		}
        for (int i = NetChatData.m_lstCrsServerChatRcds.Count - 1; i >= 0; i--)
        {
            ChatRecord ps = NetChatData.m_lstCrsServerChatRcds[i];
            if (ps.m_iPlayerId == id)
            {
                NetChatData.m_lstCrsServerChatRcds.RemoveAt(i);
            }
        }
		for (int i = NetChatData.m_lstAllFriends.Count - 1; i >= 0; i--)
		{
			PlayerRecord ps = NetChatData.m_lstAllFriends[i];
			if (ps.m_iPlayerId == id)
			{
				NetChatData.m_lstAllFriends.RemoveAt(i);
			}
		}

		if (NetChatData.m_dicPrivateChatRcds.ContainsKey(id))
		{
			NetChatData.m_dicPrivateChatRcds.Remove(id);
		}

        GameDispatcher.Dispatch("ui_update_chat_msg");
    }
    #endregion

	#region 军团
	public static void SetLegionList(p_legion_member_toc[] list)
	{
		// A new list replaces the old one instead of clearing it, so code holding the old list
		// keeps the old members.
		NetChatData.m_lstAllLegionMember = new List<PlayerRecord>();
		for (int i = 0; i < list.Length; i++)
		{
			NetChatData.m_lstAllLegionMember.Add(GetRecord(list[i]));
		}
	}
	public static PlayerRecord GetRecord(p_legion_member_toc data)
	{
		return new PlayerRecord()
		{
			m_strName = data.name,
			m_iPlayerId = data.id,
			m_iLevel = data.level,
			m_bOnline = data.handle != 0,
			m_iHead = data.icon,
		};
	}
	#endregion
	
	static void Toc_master_add_master(CDict data)
	{
		TipsManager.Instance.showTips("Запрос отправлен");
	}

    /// <summary>
    /// Feeds five sample offline messages, from two senders with times 1 to 5 on two channel
    /// numbers, through the offline handler.
    /// </summary>
    public static void MockOfflineMsg()
    {
        toc_player_offline_chat_msg data = new toc_player_offline_chat_msg() { list = new toc_player_offline_chat_msg.offline_msg[5] };
        data.list[0] = new toc_player_offline_chat_msg.offline_msg() { time = 1, from = 709394, icon = 2, channel = 3, level = 20, msg = "Тест 1", name = "test1", sex = 1, vip_level = 1};
        data.list[1] = new toc_player_offline_chat_msg.offline_msg() { time = 2, from = 709395, icon = 4, channel = 4, level = 40, msg = "Тест 1", name = "test2", sex = 2, vip_level = 1 };
        data.list[2] = new toc_player_offline_chat_msg.offline_msg() { time = 3, from = 709395, icon = 4, channel = 4, level = 40, msg = "Тест 2", name = "test2", sex = 2, vip_level = 1 };
        data.list[3] = new toc_player_offline_chat_msg.offline_msg() { time = 4, from = 709394, icon = 2, channel = 4, level = 40, msg = "Тест 2", name = "test1", sex = 1, vip_level = 2 };
        data.list[4] = new toc_player_offline_chat_msg.offline_msg() { time = 5, from = 709395, icon = 4, channel = 3, level = 40, msg = "Тест 4", name = "test2", sex = 2, vip_level = 1 };
        Toc_player_offline_chat_msg(data);
    }

    /// <summary>
    /// Handles offline messages in two ways. Squad messages go, newest first, onto the end of the
    /// squad list. All other messages are grouped by sender, sorted newest first, appended to that
    /// sender's private history and marked unread under the newest message's channel. The bubble is
    /// refreshed at the end.
    /// </summary>
    static void Toc_player_offline_chat_msg(toc_player_offline_chat_msg rmi)
    {
        long id = -1;
        Dictionary<long, List<toc_player_offline_chat_msg.offline_msg>> playerMsgs = new Dictionary<long, List<toc_player_offline_chat_msg.offline_msg>>();
        List<toc_player_offline_chat_msg.offline_msg> points = new List<toc_player_offline_chat_msg.offline_msg>();
        List<toc_player_offline_chat_msg.offline_msg> playerLst = null;
        foreach(toc_player_offline_chat_msg.offline_msg msg in rmi.list)
        {
            if(msg.channel == (int)CHAT_CHANNEL.CC_CORPS)
            {
                points.Add(msg);
                continue;
            }
            // Consecutive messages from the same sender reuse the current list, so the dictionary
            // is only looked up when the sender changes.
            if (playerLst == null || msg.from != id)
            {
                id = msg.from;
                if (playerMsgs.ContainsKey(id))
                {
                    playerLst = playerMsgs[id];
                }
                else
                    playerLst = playerMsgs[id] = new List<toc_player_offline_chat_msg.offline_msg>();
            }
            playerLst.Add(msg);
        }
        List<ChatRecord> tResult = null;
        if (points.Count > 0)
        {
            // Sorts by time, largest first. For example, times 2, 5 and 3 become 5, 3, 2.
            points.Sort((toc_player_offline_chat_msg.offline_msg a, toc_player_offline_chat_msg.offline_msg b)=> { 
                return b.time - a.time; 
            });
            foreach(toc_player_offline_chat_msg.offline_msg p in points)
            {
                NetChatData.m_lstCorpsChatRcds.Add(ConvertSOfflineMsgToVO(p));
            }
        }
        if (playerMsgs.Count > 0)
        {
            ChatRecord ts = null;
            foreach(KeyValuePair<long, List<toc_player_offline_chat_msg.offline_msg>> lst in playerMsgs)
            {
                lst.Value.Sort((toc_player_offline_chat_msg.offline_msg a, toc_player_offline_chat_msg.offline_msg b) => {
                    return b.time - a.time;
                });
                // After the sort, index 0 is the newest message. Its channel decides whether the
                // sender counts as a friend or as a guest.
                toc_player_offline_chat_msg.offline_msg last_rd = lst.Value.Count > 0 ? lst.Value[0] : null;
                if (NetChatData.m_dicPrivateChatRcds.ContainsKey(lst.Key))
                {
                    tResult = NetChatData.m_dicPrivateChatRcds[lst.Key];
                }
                else
                    tResult = NetChatData.m_dicPrivateChatRcds[lst.Key] = new List<ChatRecord>();
                foreach (toc_player_offline_chat_msg.offline_msg msg in lst.Value)
                {
                    ts = ConvertSOfflineMsgToVO(msg);
                    // Every record in the group takes the newest message's channel, so a sender's
                    // offline history is filed under one channel.
                    ts.m_eChannel = (CHAT_CHANNEL)last_rd.channel;
                    tResult.Add(ts);
                }
                if(last_rd != null)
                {
                    List<long> tPlayerIdLst = last_rd.channel == (int)CHAT_CHANNEL.CC_FRIEND ? NetChatData.m_lstHasMsgPlayerId : NetChatData.m_lstHasMsgPlayerIdPrivate;
                    List<PlayerRecord> tPlayersLst = last_rd.channel == (int)CHAT_CHANNEL.CC_FRIEND ? NetChatData.m_lstAllFriends : NetChatData.m_lstGuests;
                    // Only senders not already marked unread are added. Their record is found in
                    // friends or guests, or built from the newest message if missing, and then
                    // flagged as having offline messages.
                    if (tPlayerIdLst.IndexOf(last_rd.from) == -1)
                    {
                        tPlayerIdLst.Add(last_rd.from);
                        PlayerRecord pr = tPlayersLst.Find((PlayerRecord p)=> {
                            return p.m_iPlayerId == last_rd.from; 
                        });
                        if(pr == null)
                        {
                            pr = new PlayerRecord();
                            pr.m_iPlayerId = lst.Value[0].from;
                            pr.m_strName = lst.Value[0].name;
                            pr.m_iSex = lst.Value[0].sex;
                            pr.m_iLevel = lst.Value[0].level;
                            pr.m_iHead = lst.Value[0].icon;
                            pr.m_isFriend = lst.Value[0].channel == (int)CHAT_CHANNEL.CC_FRIEND;
                            pr.m_bHasMsg = true;
                            pr.m_area = lst.Value[0].area;
                            tPlayersLst.Add(pr);
                        } 
                        pr.m_bHasOfflineMsg = true;
                    }
                }
            }
        }
        FlushOfflineMsg();
    }

    /// <summary>
    /// The record gets a fresh, empty p_audio_chat and no PlayerRecord. m_isMyself is true when the
    /// sender is the current role.
    /// </summary>
    static ChatRecord ConvertSOfflineMsgToVO(toc_player_offline_chat_msg.offline_msg data)
    {
        return new ChatRecord()
        {
            m_iHead = data.icon,
            m_strName = data.name,
            m_strChatInfo = data.msg,
            m_audio = new p_audio_chat(),
            m_iPlayerId = data.from,
            m_iSex = (int)data.sex,
            m_eMrbType = MemberManager.MEMBER_TYPE.MEMBER_NONE,
            m_eChannel = (CHAT_CHANNEL)data.channel,
            m_isMyself = data.from == PlayerSystem.roleId,
            m_area = data.area,
            vip_level = data.vip_level
        };
    }
	#region 离线消息
	/// <summary>
	/// Marks one player's messages as read. isFriend picks which unread-id list and which record
	/// list to use; one id entry is removed, and m_bHasMsg is cleared on every matching record.
	/// </summary>
	public static void DecNewMsgId(long id, bool isFriend)
	{
		if (isFriend)
		{
			int index = NetChatData.m_lstHasMsgPlayerId.IndexOf(id);
			if (index > -1)
			{
				NetChatData.m_lstHasMsgPlayerId.RemoveAt(index);
			}
			foreach (PlayerRecord rd in NetChatData.m_lstAllFriends)
			{
				if (rd.m_iPlayerId == id)
				{
					rd.m_bHasMsg = false;
				}
			}
		}
		else
		{
			int index = NetChatData.m_lstHasMsgPlayerIdPrivate.IndexOf(id);
			if (index > -1)
			{
				NetChatData.m_lstHasMsgPlayerIdPrivate.RemoveAt(index);
			}
			foreach (PlayerRecord rd in NetChatData.m_lstGuests)
			{
				if (rd.m_iPlayerId == id)
				{
					rd.m_bHasMsg = false;
				}
			}
		}
	}
	#endregion
}
