/*
 * Drives one skill button's icon and cooldown mask. Awake builds the icon, a vertically filled
 * mask child and a hidden hotkey image. OnSetData reads a TDSKillInfo from the render data, loads
 * its sprites and cooldown, and subscribes to the clear events chosen by its CDClearType bits.
 * Setting frozen to true records a start time, and Update redraws the mask fill each frame from
 * the time elapsed since then. UseSkill sends a request only when data is set and no cooldown
 * runs, and a battle state of 2 or the main player's revival can end a cooldown early.
 */
using UnityEngine;
using UnityEngine.UI;

internal class SkillItemRender : ItemRender {
	protected Image _avatar_img;

	protected Image _cd_mask;

	/// <summary>
	/// -1 means no cooldown state has been set yet, 0 means idle, and a positive value is the
	/// realtime at which a cooldown started.
	/// </summary>
	protected float _last_time = -1;

	protected RectTransform _rectTran;

	protected int _id = -1;

	protected int _index;

	protected Image _hotKeyImg;

	protected float _cd;

	protected string _cd_mask_img = "skill_cd_mask";

    protected bool _isSetData = false;

    /// <summary>
    /// Bit flags from the skill data: bit 1 ends the cooldown when the battle state becomes 2, and
    /// bit 2 ends it when the main player revives.
    /// </summary>
    protected int _cdcleartype = 0;

    /// <summary>
    /// When true, the mask grows from empty to full during the cooldown and stays full when idle,
    /// instead of draining from full to empty.
    /// </summary>
    protected bool _reverse = false;
    
    private bool m_lastFrozen = true;

	public override void Awake() {
		this._avatar_img = ExtendFuncHelper.AddMissingComponent<Image>(gameObject);
		this._cd_mask = new GameObject("cd_mask").AddComponent<Image>();
		this._cd_mask.transform.SetParent(transform);
        this._cd_mask.transform.localScale = Vector3.one;
        this._cd_mask.transform.localPosition = Vector3.zero;
		ExtendFuncHelper.SetSprite(this._cd_mask, ResourceManager.LoadSprite("Battle", this._cd_mask_img));
		this._cd_mask.SetNativeSize();
		this._cd_mask.type = Image.Type.Filled;
		this._cd_mask.fillMethod = Image.FillMethod.Vertical;
		this._cd_mask.fillOrigin = (int)Image.OriginVertical.Bottom;
		this._cd_mask.fillClockwise = false;
		this._cd_mask.fillAmount = 0;
        
        _rectTran = GetComponent<RectTransform>();
        _rectTran.anchorMin = new Vector2(1.0f,0.5f);
        _rectTran.anchorMax = new Vector2(1.0f, 0.5f);
        transform.localScale = Vector3.one;
        
        // 快捷键按钮
        _hotKeyImg = new GameObject("key").AddComponent<Image>();
        RectTransform imgRect = this._hotKeyImg.gameObject.GetRectTransform();
        ExtendFuncHelper.SetUILocation(imgRect, this._rectTran, 43, -34);
        ExtendFuncHelper.TrySetActive(this._hotKeyImg.gameObject, false);
    }

	void OnDestroy() {
        RemoveEventListener();
		this._isSetData = false;
	}

	public void SetPos(Transform parent, Vector3 pos, Vector2 anchorVec, int index) {
		_rectTran.anchorMin = anchorVec;
		_rectTran.anchorMax = anchorVec;
		ExtendFuncHelper.SetUILocation(this._rectTran, parent, pos.x, pos.y);
		this._index = index;
		ExtendFuncHelper.TrySetActive(this._hotKeyImg.gameObject, false);
    }

    public void SetScale(Vector3 vec)
    {
        transform.localScale = vec;
    }

    public float cd {
		get { return this._cd; }
        set { this._cd = value; }
	}

	/// <summary>
	/// Only sends the request; the cooldown starts only when something sets frozen to true.
	/// </summary>
	public virtual void UseSkill() {
        if (this.isSetData && !this.frozen) {
			Singleton<PlayerBattleModel>.Instance.TosUseSkill(this.skillId);
		}
	}

    public float leftTime
    {
        // Goes negative once the cooldown has passed, and with _last_time at 0 or -1 it counts
        // from startup, so it is only meaningful while frozen.
        get { return this._cd - (Time.realtimeSinceStartup - this._last_time); }
    }

    protected void Update() {
        if (!isSetData) return ;
	    if (!frozen) {
	        _cd_mask.fillAmount = _reverse ? 1 : 0;
	        return ;
	    }
	    m_lastFrozen = frozen;
		// Example with _cd 5.5 and 2.2 seconds elapsed: the normal mask shows 1 - 0.4 = 0.6, and
		// the reversed one shows 0.4.
		if (_reverse)
		{
		    _cd_mask.fillAmount = (Time.realtimeSinceStartup - _last_time) / this._cd;
		}
		else
		{
		    _cd_mask.fillAmount = 1 - (Time.realtimeSinceStartup - _last_time) / this._cd;
		}
	}

	public bool frozen {
		get {
            if (m_renderData == null) return false;
			return this._last_time > 0 && Time.realtimeSinceStartup - this._last_time < this._cd;
		}
		set {
			// Writing false stores 0 rather than -1, so OnSetData's first-time check never resets
			// this item's cooldown again.
			this._last_time = value ? Time.realtimeSinceStartup : 0;
		}
	}

	public bool isShow {
		get { return this._avatar_img.enabled; }
		set {
			this._avatar_img.enabled = value;
			this._cd_mask.enabled = value;
			this._hotKeyImg.enabled = value;
		}
	}

	public int skillId {
		get { return this._id; }
	}
	
	protected override void OnSetData(object data) {
        if (m_renderData == null) return;
		TDSKillInfo sinfo = m_renderData as TDSKillInfo;
        if (sinfo == null) {
            Logger.Error("Data is null");
            return;
        }
        _isSetData = true;
        // Only the first data assignment clears the cooldown; later ones keep a running cooldown
        // across data changes.
        if (this._last_time == -1) {
            this.frozen = false;
        }
        SetKillInfo(sinfo.ID, sinfo);
        AddEventListener();
    }

    public bool isSetData {
        get { return _isSetData; }
    }

    public int cdcleartype
    {
        get { return _cdcleartype; }
    }

    protected virtual void AddEventListener() {
        if (!isSetData || cdcleartype == 0) return;
        if ((cdcleartype & 1) != 0)
        {
            GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state",
                OnUpdateBattleState);
        }

        if ((cdcleartype & 2) != 0)
        {
            GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        }
    }

    protected virtual void RemoveEventListener()
    {
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state",
                OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
    }

    protected virtual void OnUpdateBattleState(SBattleState data)
    {
        if (data == null) return;
        if (data.state == 2) // 战斗结束
        {
            this.frozen = false;
        }
    }

    protected virtual void OnPlayerRevive(string eventName,BasePlayer who)
    {
        // Casting both sides to object compares references, so any overloaded equality operator is
        // bypassed.
        if ((object)who == (object)MainPlayer.singleton)
        {
            this.frozen = false;
        }
    }

    protected void SetKillInfo(int id, TDSKillInfo info) {
        _id = id;
        // Half a second is added to the configured cooldown; for example, a CD of 5 gives 5.5
        // seconds of mask.
        _cd = info.CD + 0.5f;
        _cdcleartype = info.CDClearType;
        ExtendFuncHelper.SetSprite(_avatar_img, ResourceManager.LoadSprite("Battle", info.ICON));
        _avatar_img.SetNativeSize();
        if(!string.IsNullOrEmpty(info.Mask))
        {
            ExtendFuncHelper.SetSprite(_cd_mask, ResourceManager.LoadSprite("Battle", info.Mask));
            _cd_mask.SetNativeSize();
        }
        // The mask offset is applied on every call, even when no custom mask sprite is given.
        _cd_mask.rectTransform.anchoredPosition = info.MaskOffset;
    }
}
