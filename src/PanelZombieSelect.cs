/*
 * Lets the player pick a zombie role from six slots filled from the zombie list in ConfigItemRole.
 * Init binds a ZombieItemRender to each child item_0 to item_5, and OnShow fills the slots and
 * starts a timeout of 10 that hides the panel. A click turns the slot's role into zombie data that
 * is sent to the server. Round start, round over and battle over also hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class PanelZombieSelect : BasePanel
{
    ConfigItemRoleLine[] _source_data = null;
    int _page_index = 0;
	ZombieItemRender[] _item_list;
	int _role_num = 6;
	
    public PanelZombieSelect() : base()
	{
        SetPanelPrefabPath("UI/Zombie/PanelZombieSelect");
        
        AddPreLoadRes("Atlas/Common", EResType.Atlas);
        AddPreLoadRes("Atlas/Role", EResType.Atlas);
        AddPreLoadRes("UI/Zombie/PanelZombieSelect", EResType.UI);
    }
    
    public override void Init()
	{
        _source_data = ConfigManager.GetConfig<ConfigItemRole>().getZombieList();
		
        // The slot count comes from _role_num, not from the config list; updateView assumes the
        // list holds at least that many entries.
        _item_list = new ZombieItemRender[_role_num];
		
		for(int i=0;i<_item_list.Length;++i)
		{
			_item_list[i] = m_tran.Find("item_"+i).gameObject.AddComponent<ZombieItemRender>();
		}
    }
	
	public override void InitEvent()
	{
		for(int i=0;i<_item_list.Length;++i)
		{
			UGUIClickHandler.Get(_item_list[i].gameObject).onPointerClick += onZombieItemClick;
		}
		
		AddEventListener("game_battle_round_start", HidePanel);
        AddEventListener("game_battle_round_over", HidePanel);
        AddEventListener("game_battle_over", HidePanel);
	}
	
	void onZombieItemClick(GameObject target = null, PointerEventData eventData = null)
	{
		ConfigItemRoleLine item = (target != null ? target.GetComponent<ZombieItemRender>().m_renderData as ConfigItemRoleLine : null) as ConfigItemRoleLine;
        // A null target falls back to the current fight_role; nothing happens unless
        // getPlayerZombieData returns a positive value.
        int roleID = item != null ? item.ID : Singleton<PlayerBattleModel>.Instance.fight_role;
        int role = Singleton<PlayerBattleModel>.Instance.getPlayerZombieData(roleID);
        if (role > 0)
        {
			HidePanel();
			Singleton<PlayerBattleModel>.Instance.fight_role = roleID;
			
			//通知服使用丧尸
			Singleton<PlayerBattleModel>.Instance.TosSelectZombie(role);
		}
	}
	
	public override void OnShow()
	{
		//数据
        updateView();
        // Removing the old timer first keeps repeated shows from stacking timers, so only the
        // timer from the latest show remains.
        TimerManager.RemoveTimeOut(HidePanel);
        TimerManager.SetTimeOut(10, HidePanel);
    }
	
	void updateView() //更新视图
	{
        for (int i = 0; i < _item_list.Length; i++)
		{
			_item_list[i].SetData(_source_data[i]);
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
    }
}
