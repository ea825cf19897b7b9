/*
 * Turns one legion log record into a single text line. The line starts with the log time formatted
 * as "M-d HH:mm" and a space. A phrase chosen by log_type follows: usually the operator's position
 * title, the operator name, fixed wording and the target's name. When log_type matches none of the
 * known types, the method returns before writing, so the Text keeps whatever it showed before.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemLegionLogInfo : ItemRender
{
    p_legion_log_toc m_data;

    Text m_txtLog;

    public override void Awake()
    {
        m_txtLog = transform.Find("log").GetComponent<Text>();

    }
    protected override void OnSetData(object data)
    {
        m_data = data as p_legion_log_toc;
        string text = "";
        // The month and day have no leading zeros, and the hour and minute use a two-digit 24-hour
        // clock.
        string time = TimeUtil.GetTime(m_data.log_time).ToString("M-d HH:mm");
        text += time;
        text += " ";
        if (m_data.log_type == "agree_apply")
        {
            // opr_post is 1-based here: post 1 reads m_strPosition[0], and a post of 0 or below
            // would index out of range.
            text += LegionManager.m_strPosition[m_data.opr_post - 1];
            text += m_data.opr_name;
            text += "Утвердить";
            text += m_data.name;
            text += "Вступить в корпус";
        }
        else if (m_data.log_type == "kick")
        {
            text += LegionManager.m_strPosition[m_data.opr_post - 1];
            text += m_data.opr_name;
            text += "будет";
            text += m_data.name;
            text += "Удалить из Корпуса";
        }
        else if (m_data.log_type == "quit")
        {
            // A quit entry has no position prefix and shows only the operator's name and the fixed
            // phrase.
            text += m_data.opr_name;
            text += "Уйти из корпуса";
        }
        else if (m_data.log_type == "change_post_type")
        {
            text += LegionManager.m_strPosition[m_data.opr_post - 1];
            text += m_data.opr_name;
            // A non-negative param produces the appointment wording, and a negative param produces
            // the dismissal wording.
            if (m_data.param >= 0)
            {
                text += "Назначить";
                text += m_data.name;
                text += "  замглава";
            }
            else
            {
                text += "Распущен";
                text += m_data.name;
                text += " - пост замглавы";
            }
        }
        else if (m_data.log_type == "update_notice")
        {
            text += LegionManager.m_strPosition[m_data.opr_post - 1];
            text += m_data.opr_name;
            text += "Анонс Корпуса обновлен";
        }
        else if (m_data.log_type == "change_icon")
        {
            text += LegionManager.m_strPosition[m_data.opr_post - 1];
            text += m_data.opr_name;
            text += "Значок Корпуса обновлен";
        }
        else if (m_data.log_type == "set_leader")
        {
            // The leadership transfer entry omits the position prefix and puts the new holder's
            // name last.
            text += m_data.opr_name;
            text += "Передать пост Главы Корпуса ->";
            text += m_data.name;

        }
        else if (m_data.log_type == "enlarge_capacity")
        {
            text += LegionManager.m_strPosition[m_data.opr_post - 1];
            text += m_data.opr_name;
            text += "для расширения корпуса";
        }
        else if (m_data.log_type == "level_up")
        {
            // A level_up entry uses param as the new level number and names no operator.
            text += "ур Корпуса повышен до";
            text += m_data.param.ToString();
            text += " ур";
        }
        else
        {
            // An unknown type leaves m_txtLog unchanged, so a reused row can keep the text from
            // earlier data.
            return;
        }
        m_txtLog.text = text;
    }
}
