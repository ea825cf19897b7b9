/*
 * Acts on the config title. For "IfWeaponMaxExp", DoGuide checks StrengthenModel once with the
 * parsed Content, and after a 0.01 s timer either starts the chapter named by Target or completes
 * the guide. For "WhenLevelGE", Update checks every half second instead; other titles do nothing
 * here.
 */
using System;

internal class GuideGotoChapter : BaseGuide
{
    private const float m_interval = 0.5f;

    private float m_nextTime;

    protected override void DoGuide() {
        if (Config.Title == "IfWeaponMaxExp") {
            if (Singleton<StrengthenModel>.Instance.isAccordUpgrade(int.Parse(Config.Content))) {
                TimerManager.SetTimeOut(0.01f, delegate {
                    StartChapterName(Config.Target);
                });
            }
            else {
                TimerManager.SetTimeOut(0.01f, new Action(CompleteGuide));
            }
        }
    }

    protected override void EndGuide() {
    }

    protected override void Update() {
        if (Config == null) {
            return;
        }
        if (UnityEngine.Time.time < m_nextTime) {
            return;
        }
        m_nextTime += m_interval;
        if (Config.Title == "WhenLevelGE") {
            // int.Parse throws if Content is not an integer. With Content "10", level 12 starts
            // Target, while level 9 completes the guide.
            if (PlayerSystem.roleData.level >= int.Parse(Config.Content)) {
                StartChapterName(Config.Target);
            }
            else {
                CompleteGuide();
            }
        }
    }
}
