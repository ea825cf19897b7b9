/*
 * Shows one day of the corps-match bracket. OnSetData sorts a copy of the day's teams by place and
 * joins them into one line of text. For example, teams at places 2 and 1 become "1. A  2. B".
 */
using System.Text;
using UnityEngine.UI;

/// <summary>A day of PanelCorpsLastMatch's bracket: the day and its corps in the order of their places.</summary>
public class ItemCorpsMatchDay : ItemRender
{
    Text m_txtDay;
    Text m_txtTeams;

    public override void Awake()
    {
        m_txtDay = transform.Find("day").GetComponent<Text>();
        m_txtTeams = transform.Find("teams").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        p_corpsmatch_view view = data as p_corpsmatch_view;
        m_txtDay.text = "День " + view.day;
        // The sort runs on a clone so that the order of view.teams in the shared message stays as
        // it arrived.
        p_corpsmatch_team[] teams = (p_corpsmatch_team[])view.teams.Clone();
        System.Array.Sort(teams, (a, b) => a.pos.CompareTo(b.pos));
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < teams.Length; i++)
        {
            // Entries are separated by two spaces, with none before the first, and each shows its
            // place, a dot and the corps name.
            text.Append(i > 0 ? "  " : "").Append(teams[i].pos).Append(". ").Append(teams[i].name);
        }
        m_txtTeams.text = text.ToString();
    }
}
