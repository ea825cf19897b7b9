/*
 * Runs the box-opening reveal: OnShow takes an id and an item array from the panel params, builds
 * a list of candidate names from the item config, hides the icon, starts an opening effect and
 * stamps _last_time. For 4.5 seconds Update cycles name_txt through those names, then reveals the
 * first received item's icon and name once. _last_time is the shared state: nonzero means the
 * reveal is pending. The HitArea click only closes the panel once it is zero. OnHide zeroes it,
 * destroys both effects and calls AutoUseGiftBag(0).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class PanelEquipBox : BasePanel
{
    private ItemInfo _data;
    private string[] _random_names;

    /// <summary>
    /// Realtime second at which OnShow started the reveal; 0 means no reveal is pending.
    /// </summary>
    private float _last_time;

    public Image item_img;
    public Text name_txt;
    public Text desc_txt;

    private UIEffect _effect_player;
    private UIEffect m_effect_di;

    private bool m_isUseGiftBag;

    public PanelEquipBox()
    {
        SetPanelPrefabPath("UI/Package/PanelEquipBox");
		AddPreLoadRes("UI/Package/PanelEquipBox", EResType.UI);
	}
	
	public override void Init()
	{
		m_tran.Find("HitArea").gameObject.AddComponent<SortingOrderRenderer>();
		item_img =m_tran.Find("item_img").GetComponent<Image>();
		name_txt =m_tran.Find("name_txt").GetComponent<Text>();
		desc_txt =m_tran.Find("desc_txt").GetComponent<Text>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("HitArea")).onPointerClick += delegate (GameObject param0, UnityEngine.EventSystems.PointerEventData param1)
        {
            // Clicks during the name roll are ignored; the panel closes only after Update has
            // revealed the item and zeroed _last_time.
            if (_last_time == 0)
            {
                HidePanel();
            }
        };
    }
	
	public override void OnShow()
	{
        int cnt;
        cnt = 0;

        ItemInfo[] result;
        ItemInfo data;


        // Without params, cnt stays 0 and _data keeps the item from the previous show.
        if (HasParams())
        {
            cnt = (int)m_params[0];

            result = m_params[1] as ItemInfo[];

            // Only the first item of the array is revealed; a null or empty array makes _data
            // null, so Update shows "???".
            data = result != null && result.Length > 0 ? result[0] : null;

            _data = data;
        }
		List<string> data1;
		data1 = new List<string>();

        // The first param is used as the item id for the config lookup; 0 gives no config, no
        // names and the default effect.
        var config = cnt > 0 ? ItemDataManager.GetItem(cnt) as ConfigItemOtherLine : null;

        m_isUseGiftBag = config != null && config.UseType == "use_giftbag";

        if (config != null)
        {
            if(!m_isUseGiftBag){
				string[] array;
				if (!string.IsNullOrEmpty (config.UseParam)) {
					// UseParam holds ';'-separated entries, and the part of each entry before '#'
					// is parsed as an item id.
					array = config.UseParam.Split (';');
				} else {
					array = null;
				}
                    for (int i = 0; array != null && i < array.Length; i++)
                    {
                        ConfigItemLine item = ItemDataManager.GetItem(int.Parse(array[i].Split('#')[0]));
                        // Inserting at a random index in 0..Count shuffles the names as they
                        // arrive; the third name can land at index 0, 1 or 2.
                        data1.Insert(UnityEngine.Random.Range(0, data1.Count + 1), item.DispName);
                    }
            }
            else
            {
                for (int i = 0; i < config.VirtualItemList.Length; i++)
                {
                    // Gift bags keep the VirtualItemList order instead of shuffling.
                    data1.Add(ItemDataManager.GetItem(config.VirtualItemList[i]).DispName );
                }
            }
        }

        _random_names = data1.ToArray();

        // The icon stays hidden until Update reveals the item.
        item_img.enabled = false;
        if (item_img.transform.Find("_mergeIcon") != null)
        {
            item_img.transform.Find("_mergeIcon").gameObject.TrySetActive(false);
        }
        desc_txt.text = "";

        if (_effect_player != null)
        {
            // The previous show's reveal effect is destroyed so that Update creates a fresh one.
            _effect_player.Destroy();
            _effect_player = null;
        }

        // A gift bag with exactly two effect names attaches EffectType[1] under the icon, reusing
        // it across shows, and plays EffectType[0] on the panel for 5 seconds.
        if (m_isUseGiftBag && config.EffectType.Length == 2)
        {
            if (m_effect_di == null)
            {
                m_effect_di = UIEffect.ShowEffectAfter(item_img.transform, config.EffectType[1], new Vector2(0, 60f));
            }
            else
            {
                m_effect_di.Play(false);
            }
            UIEffect.ShowEffect(m_tran, config.EffectType[0], 5f, new Vector2(0, 100f));
        }
        else
        {
            if (m_effect_di != null)
            {
                m_effect_di.Hide();
            }
            UIEffect.ShowEffect(m_tran, "UI_choujiang_xiangzi", 5f, new Vector2(20, 100));
        }
        AudioManager.PlayUISound("equipBoxOpen");
        // Setting the timer last starts the roll in Update.
        _last_time = Time.realtimeSinceStartup;
    }

    public override void OnHide()
    {
        _last_time = 0;
        if (_effect_player != null)
        {
            _effect_player.Destroy();
            _effect_player = null;
        }

        if (m_effect_di != null)
        {
            m_effect_di.Destroy();
            m_effect_di = null;
        }

        // Runs on every hide, after the effects are cleaned up.
        PanelRewardItemTipsWithEffect.AutoUseGiftBag(0);
    }

    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {

    }
	
	public override void Update()
    {
        // Taken when idle or once 4.5 seconds have passed; the inner check zeroes _last_time so
        // the reveal runs only once per show.
        if (_last_time == 0 || Time.realtimeSinceStartup > _last_time + 4.5f)
        {
            if (_last_time != 0)
            {
                _last_time = 0;
                if (!m_isUseGiftBag)
                {
                    if (_effect_player == null)
                    {
                        _effect_player = UIEffect.ShowEffectAfter(item_img.transform, "UI_choujiang_xiangzi_1", new Vector2(20f, 100f));
                    }
                    else
                    {
                        _effect_player.Play(false);
                    }
                }
                if (_data != null && _data.ID > 0)
                {

                    ConfigItemLine item;
                    item = ItemDataManager.GetItem(_data.ID);

                    float tmp_day;
                    tmp_day = _data.day;


                    int tmp_cnt;
                    tmp_cnt = _data.cnt;

                    ConfigItemLine tmp_line;
                    tmp_line = null;

                    // Material items are shown as the item GetFromItem returns. The day count
                    // comes from ConvertMaterialNumToDay only if that item's depot entry has
                    // time_limit 0; otherwise it is 0.
                    if (item.Type == GameConst.ITEM_TYPE_MATERIAL)
                    {
                        tmp_line = item;

                        ItemInfo tmp_data;
                        tmp_data = ItemDataManager.GetFromItem(_data.ID);

                        item = ItemDataManager.GetItem(tmp_data.ID);
						
						p_item p;
						p = ItemDataManager.GetDepotItem (item.ID);

						tmp_day = p != null && p.time_limit == 0 ? Singleton<StrengthenModel>.Instance.ConvertMaterialNumToDay(tmp_cnt) : 0;
                    }

                    item_img.SetSprite(ResourceManager.LoadIcon(item.Icon), item.SubType);
                    item_img.SetNativeSize();
                    item_img.enabled = true;

                    string name;
                    name = item.DispName;
                    // AddRule 1 or 4 appends a duration: 0 days gives the fixed label, otherwise
                    // the day count.
                    if (item.AddRule == 1 || item.AddRule == 4)
                    {
						name += tmp_day == 0 ? "(имен.)" : "("+tmp_day+" д.)";
                    }
                    name_txt.text = name;
                    if (tmp_line != null && tmp_line.ID != item.ID && item.AddRule != 4)
                    {
                		desc_txt.text = "";
                    }
                    else
                    {
                        desc_txt.text = "";
                    }
                }
                else
                {
                    name_txt.text = "???";
                    desc_txt.text = "";
                }
            }
        }
        else
        {
            if (_random_names != null && _random_names.Length > 0)
            {
                // The index advances about 6.67 times per second and wraps around. After 2 seconds
                // with 4 names, 13.33 % 4 gives index 1.
                name_txt.text = _random_names[(int)((Time.realtimeSinceStartup - _last_time) * 6.6666665f % _random_names.Length)];
            }
        }
	}
}
