/*
 * Builds the rich-text description of one weapon awakening level by pairing its config row with
 * the player's awaken progress. Colours show whether the level, and each item needed for its
 * promotion, is already available.
 */
using System.Collections.Generic;
using System.Linq;

public class CDAwakenProp
{
    public TDWeaponAwaken info;

    public p_awaken_data data;

    public CDAwakenProp(TDWeaponAwaken info, p_awaken_data data = null)
    {
        this.info = info;
        this.data = data;
    }

    public string GenInfoTxt()
    {
        string text = "";
        // Text is shown only for reached levels and the very next one. For example, with
        // data.level 2, levels 1–2 are white, level 3 is grey, and level 4 or higher (or missing
        // data) gets the unknown-next-level text.
        if (info != null && data != null && info.AwakenLevel <= data.level + 1)
        {
            bool flag = info.AwakenLevel <= data.level;
            text = ((!string.IsNullOrEmpty(info.Desc)) ? $"<color={(flag ? "#ffffff" : "#828282")}>{info.Desc}</color>" : "");
            if (info.PromoteCon != null && info.PromoteCon.Length != 0)
            {
                bool flag2 = true;
                List<string> list = new List<string>();
                int[] promoteCon = info.PromoteCon;
                // An item is cyan when the depot holds it and GetRemainTimeType returns 0. Ids
                // with no item config are skipped and do not affect the overall colour.
                foreach (int id in promoteCon)
                {
                    ConfigItemLine item = ItemDataManager.GetItem(id);
                    if (item != null)
                    {
                        p_item depoUnlimitItem = ItemDataManager.GetDepoUnlimitItem(id);
                        bool flag3 = depoUnlimitItem != null && TimeUtil.GetRemainTimeType(depoUnlimitItem.time_limit) == 0;
                        list.Add($"<color={(flag3 ? "#53e9ff" : "#828282")}>{item.DispName}</color>");
                        // The promotion line is cyan only if every listed item qualifies. If no id
                        // has a config, the list is empty and the line stays cyan.
                        flag2 = (flag2 && flag3);
                    }
                }
                text += $"\n<color={(flag2 ? "#53e9ff" : "#828282")}>Улучшение (именн. {string.Join(",", list.ToArray())}): {info.PromoteDesc}</color>";
            }
        }
        else
        {
            text = "<color=#c0c1c1>След.ур: Неизвестно (Доступно после активации ультра хар-к предыдущего ур)</color>";
        }
        return text;
    }
}
