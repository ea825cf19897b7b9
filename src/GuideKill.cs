/*
 * Listens for player-killed events while active. When the main player is the shooter, it completes
 * the guide two seconds later; EndGuide removes the listener.
 */
using System;

internal class GuideKill : BaseGuide
{
    protected override void DoGuide() {
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
    }

    private void OnPlayerDie(BasePlayer shooter, BasePlayer dier, int iLastHitPart, int weapon) {
        // Kills by any other shooter are ignored and leave the listener in place.
        if (shooter != MainPlayer.singleton) {
            return;
        }
        TimerManager.SetTimeOut(2f, new Action(CompleteGuide));
    }

    protected override void EndGuide() {
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
    }

    protected override void Update() {
    }
}
