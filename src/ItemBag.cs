/*
 * Renders one bag entry: its group id, the icon of the weapon that fits the current mode's weapon
 * type, and that weapon's durability. OnSetData chooses an equipment id from the bag's equip list
 * based on the mode type. It then reads the weapon config line for the icon and the depot item for
 * durability.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBag : ItemRender
{
    private Text m_num;
    private Image m_weapon;
    public int m_bagid;

    private Image m_imgDurability;
    private GameObject m_goDurability;
    private Image m_imgBroken;

    public override void Awake()
    {
        var tt = transform;
        m_num = tt.Find("num").GetComponent<Text>();
        m_weapon = tt.Find("Icon").GetComponent<Image>();

        m_imgDurability = tt.Find("imgDurability/value").GetComponent<Image>();
        m_goDurability = tt.Find("imgDurability").gameObject;
        m_imgBroken = tt.Find("imgDurability/imgBroken").GetComponent<Image>();
    }
    protected override void OnSetData(object data)
    {
        p_bag bq = data as p_bag;
        m_num.text = bq.group_id.ToString();
        // Kept public so the owner of this render can read which bag group the entry stands for.
        m_bagid = bq.group_id;
        // 因为组合武器只显示和模式匹配的武器
        ConfigItemWeapon weaponLines = ConfigManager.GetConfig<ConfigItemWeapon>();
        
        string weaponType = WorldManager.singleton.ModeWeaponTYPE;
        int equipID = 0;
        // With no mode weapon type, the primary weapon is shown, or the secondary weapon when
        // there is no primary.
        if (weaponType == "")
        {
            equipID = bq.equip_list.WEAPON1 != 0 ? bq.equip_list.WEAPON1 : bq.equip_list.WEAPON2;
        }
        else if (weaponType == GameConst.WEAPON_SUBTYPE_DAGGER || weaponType == GameConst.WEAPON_SUBTYPE_GRENADE ||
                 weaponType == "PISTOL")
        {
            if (weaponType == GameConst.WEAPON_SUBTYPE_DAGGER)
            {
                equipID = bq.equip_list.DAGGER;
            }
            else if (weaponType == GameConst.WEAPON_SUBTYPE_GRENADE)
            {
                // Grenade mode falls back to the dagger when the bag has no grenade.
                equipID = bq.equip_list.GRENADE != 0 ? bq.equip_list.GRENADE : bq.equip_list.DAGGER;
            }
            else if (weaponType == "PISTOL")
            {
                equipID = bq.equip_list.WEAPON2;
            }
        }
        else
        {
            if (bq.equip_list.WEAPON1 != 0)
            {
                // In other typed modes the primary is shown only if its config WeaponType matches
                // the mode; otherwise the dagger is shown.
                equipID = (weaponLines.GetLine(bq.equip_list.WEAPON1)).WeaponType == weaponType
                    ? bq.equip_list.WEAPON1
                    : bq.equip_list.DAGGER;
            }
            else
            {
                equipID = bq.equip_list.DAGGER;
            }
        }
        ConfigItemWeaponLine cwl = weaponLines.GetLine(equipID);
        p_item item = ItemDataManager.GetDepotItem(equipID);

        //设置图片
        m_weapon.enabled = cwl != null;
        // Without a config line the icon is disabled and the previous sprite is left alone.
        if (cwl != null)
        {
            m_weapon.SetSprite(ResourceManager.LoadSprite("Icon", cwl.Icon));
            m_weapon.SetNativeSize();
        }

        // 是否显示耐久
        m_goDurability.TrySetActive(!(equipID == 0 || (cwl.SubType != "WEAPON1" && cwl.SubType != "WEAPON2")));

        // Fill is durability out of 200, e.g. 150 gives 0.75; the broken marker shows only at 0.
        if (item != null)
        {

            m_imgDurability.fillAmount = item.durability * 1f / 200f;
            m_imgBroken.gameObject.TrySetActive(item.durability == 0);
        }
        else
        {
            // With no depot item the fill keeps its earlier value and only the broken marker is
            // hidden.
            m_imgBroken.gameObject.TrySetActive(false);
        }
    }
}
