/*
 * Creates buy points for guns, buffs and bullets from three scene config paths, each with its own
 * atlas and icon, before base.Init runs. In battle state 2 it shows the round's self notice and
 * the default notice.
 */
using UnityEngine;

internal class SurvivalEradicateBehavior : SurvivalBehavior
{
    protected override void Init()
    {
        GenerateMapBuyPoints("Config/BuyPoint/GunPoint", "Survival", "gun1", "Gun");
        GenerateMapBuyPoints("Config/BuyPoint/BuffPoint", "Survival", "buff1", "Buff");
        GenerateMapBuyPoints("Config/BuyPoint/BulletPoint", "Battle", "logo_ammo_box", "Bullet");
        base.Init();
    }

    protected override void OnUpdateBattleState(SBattleState data)
    {
        base.OnUpdateBattleState(data);
        // Both the scene and the battle state must exist; other states are ignored.
        if (m_sceneGO == null || m_bs == null)
            return;

        switch (m_bs.state)
        {
            case 2:
                PlaySelfNoticePanel(m_bs.round, 6);
                PlayNoticePanel();
                break;
        }
    }
}
