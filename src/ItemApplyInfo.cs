using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of the corps join requests: the applicant's head, name, level, ranked wins and online state.
/// </summary>
public class ItemApplyInfo : ItemRender
{
    private Image m_imgHead;
    private Image m_imgArmy;
    private Text m_txtName;
    private Text m_txtLvl;
    private Text m_txtWin;
    private Text m_txtLastLogin;
    private GameObject m_goGray;

    public override void Awake()
    {
        m_imgHead = transform.Find("head").GetComponent<Image>();
        m_imgArmy = transform.Find("army").GetComponent<Image>();
        m_txtName = transform.Find("name").GetComponent<Text>();
        m_txtLvl = transform.Find("lvl").GetComponent<Text>();
        m_txtWin = transform.Find("win").GetComponent<Text>();
        m_txtLastLogin = transform.Find("last_login").GetComponent<Text>();
        m_goGray = transform.Find("gray").gameObject;
    }

    protected override void OnSetData(object data)
    {
        p_corps_apply_toc apply = data as p_corps_apply_toc;
        if (apply == null)
        {
            return;
        }
        m_imgHead.SetSprite(ResourceManager.LoadRoleIcon(apply.icon));
        m_imgArmy.SetSprite(ResourceManager.LoadArmyIcon(apply.level));
        m_txtName.text = apply.name;
        m_txtLvl.text = string.Format("{0} ур", apply.level);
        m_txtWin.text = apply.qualifying_win.ToString();
        // A handle of 0 means the applicant is offline: the row is greyed and shows the last login.
        if (apply.handle == 0)
        {
            ExtendFuncHelper.TrySetActive(m_goGray, true);
            m_txtLastLogin.text = TimeUtil.LastLoginString(apply.logout_time);
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_goGray, false);
            m_txtLastLogin.text = "В сети";
        }
    }
}
