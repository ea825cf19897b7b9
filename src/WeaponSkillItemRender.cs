/*
 * A skill item for weapon-awaken skills: OnSetData takes a TDWeaponAwakenProp from m_renderData,
 * looks up the skill whose id is parsed from its Param, and registers listeners, and UseSkill asks
 * PlayerBattleModel to use the skill only when the item is not frozen.
 */
using UnityEngine;

internal class WeaponSkillItemRender : SkillItemRender
{
    protected override void OnSetData(object data)
    {
        // The guard and the cast work on the inherited m_renderData, not on the data argument.
        if (m_renderData == null)
        {
            return;
        }
        TDWeaponAwakenProp awakenProp = m_renderData as TDWeaponAwakenProp;
        if (awakenProp == null)
        {
            Logger.Error("Data is null");
            return;
        }
        _isSetData = true;
        // A _last_time of -1 starts the item frozen, so UseSkill sends nothing until something
        // unfreezes it.
        if (_last_time == -1f)
        {
            frozen = true;
        }
        // Param must be a numeric string, because int.Parse throws on anything else.
        TDSKillInfo skillInfo = ConfigManager.GetConfig<ConfigSkill>().GetLine(int.Parse(awakenProp.Param));
        SetKillInfo(awakenProp.Id, skillInfo);
        AddEventListener();
    }

    public override void UseSkill()
    {
        if (!frozen)
        {
            Singleton<PlayerBattleModel>.Instance.TosUseWeaponSkill(skillId);
            Singleton<PlayerBattleModel>.Instance.bag_selected = true;
        }
    }
}
