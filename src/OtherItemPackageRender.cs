/*
 * Fills one equipment slot of another player's bag from an OtherBagRenderInfo: name, icon, a
 * permanence text, stage stars, a weapon level tag, and part slots for WEAPON1 and WEAPON2. Empty
 * slots (itemId 0) show defaultName and no icon. Awake adds a UIItemRender to each child of
 * part_group, and OnSetData later fetches those components to show part_data entry by entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class OtherBagRenderInfo
{
	public string defaultName;      // 负责为装备中空项提供dispName        
	public string subType;
	public int itemId;
	public int stage;
	public string icon;             // 提供icon，如果有提供的话
	public float width;
	public int group;               // 功能上的分组 
	public int time;                // 装备剩余时间
	public CDItemData[] part_data;
}

public class OtherItemPackageRender : ItemRender
{
	protected OtherBagRenderInfo m_data;

	protected Text _name_txt;
	protected Image _item_img;
	private Transform m_tranStarParent;
	private Transform m_part_group;
	private Transform m_levelTagTran;
	private Image m_levelTag;
	private Text m_timeText;

	public override void Awake()
	{
		_name_txt = transform.Find("name_txt").GetComponent<Text>();
		_item_img = transform.Find("item_img").GetComponent<Image>();
		m_tranStarParent = transform.Find("starGroup/star");

		m_part_group = transform.Find("part_group");
		m_timeText = transform.Find("time_txt").GetComponent<Text>();
		// Each part child gets its renderer here once, and OnSetData depends on it when it calls
		// GetComponent.
		if (m_part_group != null && m_part_group.childCount > 0)
		{
			for (int i = 0; i < m_part_group.childCount; i++)
			{
				var ui = m_part_group.GetChild(i).gameObject.AddComponent<UIItemRender>();
				ui.SetStyle(AtlasName.Package, "part_frame_");
			}
		}
		// levelTag is optional; a prefab without it skips the level tag logic.
		m_levelTagTran = transform.Find("levelTag");
		if (m_levelTagTran != null)
		{
			m_levelTag = m_levelTagTran.GetComponent<Image>();
		}
	}

	protected override void OnSetData(object data)
	{
		m_data = data as OtherBagRenderInfo;
		// Data of any other type returns without touching the widgets, so the previous display
		// stays.
		if (m_data == null)
		{
			return;
		}
		var itemLine = ItemDataManager.GetItem(m_data.itemId);
		// The weapon line is looked up by the item's own ID; a null item line gives no weapon
		// line.
		var weaponLine = itemLine != null?ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(itemLine.ID):null;
		if (weaponLine != null && !string.IsNullOrEmpty(weaponLine.LevelTag) && m_levelTagTran != null)
		{
			ExtendFuncHelper.TrySetActive(m_levelTagTran.gameObject, true);
			ExtendFuncHelper.SetSprite(m_levelTag, ResourceManager.LoadSprite(AtlasName.Common,weaponLine.LevelTag));
			m_levelTag.SetNativeSize();
		}
		else if (m_levelTagTran != null)
		{
			ExtendFuncHelper.TrySetActive(m_levelTagTran.gameObject, false);
		}


		if (m_data.itemId != 0)
		{
			if(m_data.subType == "WEAPON1" ||
			m_data.subType == "WEAPON2" 
			|| m_data.subType ==  "DAGGER")
			{
				_name_txt.text = itemLine.DispName;
			}
			else{
				_name_txt.text = itemLine.DispName;
			}
		}
		else
		{
			_name_txt.text = m_data.defaultName;
		}
		// A time of 0 on a real item marks it as permanent; empty slots show no text.
		m_timeText.text = (m_data.itemId != 0 && m_data.time == 0) ? "имен." : "";
		ExtendFuncHelper.TrySetActive(_item_img.gameObject, m_data.itemId != 0);
		if (m_data.itemId != 0 && !string.IsNullOrEmpty(itemLine.Icon))
		{
			ExtendFuncHelper.SetSprite(_item_img, ResourceManager.LoadIcon(itemLine.Icon), itemLine.SubType);
			_item_img.SetNativeSize();
			_item_img.enabled = true;
		}
		else
		{
			_item_img.enabled = false;
		}

		if (m_tranStarParent != null)
		{
			// Each star child is shown while the remaining count is positive; stage 3 with five
			// stars shows the first three.
			int starNum = m_data.stage;

			foreach (Transform it in m_tranStarParent)
			{
				ExtendFuncHelper.TrySetActive(it.gameObject, starNum > 0);
				starNum--;
			}
		}

        #region //星杯
        {
            {
                // 装备碎片
                if (m_part_group != null)
                {
                    // Part slots are shown only for the WEAPON1 and WEAPON2 subtypes.
                    ExtendFuncHelper.TrySetActive(m_part_group.gameObject, m_data.subType == GameConst.WEAPON_SUBTYPE_WEAPON1 || m_data.subType == GameConst.WEAPON_SUBTYPE_WEAPON2);
                    if (m_part_group.gameObject.activeSelf)
                    {
                        for (int index = 0; index < m_part_group.childCount; index++)
                        {
                            var ui = m_part_group.GetChild(index).GetComponent<UIItemRender>();
                            // A slot shows only when part_data has an entry at that index whose
                            // item_id is not -1; children beyond the end of part_data are hidden.
                            if (m_data.part_data != null && index < m_data.part_data.Length && m_data.part_data[index].sdata.item_id != -1)
                            {
                                ExtendFuncHelper.TrySetActive(ui.gameObject, true);
                                ui.SetData(m_data.part_data[index]);
                            }
                            else
                            {
                                ExtendFuncHelper.TrySetActive(ui.gameObject, false);
                            }
                        }
                    }
                }
            }
        }
        #endregion
	}
}
