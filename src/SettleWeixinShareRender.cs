/*
 * Fills one row of the share card with a player's role icon and a kill/death line, tinted green
 * for the local player, light orange for camp 1 and light blue otherwise; null data leaves both
 * widgets disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 微信分享小程序头像、胜负场数、击杀数属性占类
public class SettleWeixinShareRender : ItemRender
{
    public static int MaxAdd;
    public static int MaxSub;

    private SettleWeixinPlayer _data;

    private Image m_headImage;
    private Text m_death_kill;


    public override void Awake()
    {
        m_headImage = transform.Find("head_image").GetComponent<Image>();
        m_death_kill = transform.Find("death_kill").GetComponent<Text>();
    }

    protected override void OnSetData(object data)
    {
        _data = data as SettleWeixinPlayer;

        m_headImage.enabled = !(_data == null);
        m_death_kill.enabled = !(_data == null);

        if (_data == null)
            return;
        bool self = (_data.uid == PlayerSystem.roleId);

        ExtendFuncHelper.SetSprite(m_headImage, ResourceManager.LoadRoleIcon(_data.icon, _data.camp));
        m_headImage.SetNativeSize();

        string color = (self ? "#86fd83" : (_data.camp == 1 ? "#ffca95" : "#ace5ff"));
        // The format puts kills before deaths in the sentence.
        m_death_kill.text = string.Format("<color='{0}'>{1} убивает {2} насмерть</color>", color, _data.kill, _data.death);
    }
}
