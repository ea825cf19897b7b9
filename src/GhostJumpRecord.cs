/*
 * Tracks one player's ghost-jump cycle as a three-state machine driven by the operation strings
 * stand, move, jump, jump_end and fire. Each change of state arms a callback through TimerManager.
 * Standing still turns Visible into Invisible after 2 seconds, and Invisible into GhostJump after
 * the configured range, at which point visible=false is sent to the server. Moving, jumping or
 * firing sends the machine back toward Visible. InitConfigData has to fill the static timings
 * before records are built, because the constructor copies the jump count.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using System.Globalization;

public class GhostJumpRecord
{
    private List<string> m_operationList = new List<string>();
    /// <summary>
    /// Timer ids from TimerManager. -1 marks no pending timer, and DelTimer treats any value at or
    /// below 0 as none.
    /// </summary>
    private int m_invisibleTimer = -1;
    private int m_ghostJumpTimer = -1;
    private int m_returnInvisibleTimer = -1;

    /// <summary>
    /// Cleared when the ghost jump fires and set again when moving ends it. GhostModeBehavior reads
    /// it to hide the player, and the network handler overwrites it.
    /// </summary>
    public bool isVisible = true;
    private GhostJumpState m_state;

    /// <summary>
    /// Seconds spent Invisible before the ghost jump, and seconds in GhostJump after a move before
    /// returning to Invisible. Both are shared by every record.
    /// </summary>
    private static float timeRange;
    private static float timeInterval;

    public int leftTimes;

    private static int times;

    public bool isJumping;
    public bool isMoving;
    /// <summary>
    /// leftTimes is copied once from the static count, so a record made before InitConfigData gets
    /// 0. If neither mode flag is set, no behaviour is bound and GhostJump ignores every call.
    /// </summary>
    public GhostJumpRecord()
    {
        leftTimes = times;
        if (WorldManager.singleton.isGhostModeOpen)
        {
            BindBehavior(GhostModeBehavior.singleton);
        }
        else if (WorldManager.singleton.isRandeQuipOpen)
        {
            // UtilmateLuanBehavior.singleton is bound through the GhostModeBehavior parameter, so
            // its IsGhost decides the ghost check.
            BindBehavior(UtilmateLuanBehavior.singleton);
        }
    }

    private GhostModeBehavior m_behavior;

    public void BindBehavior(GhostModeBehavior behavior)
    {
        m_behavior = behavior;
    }

    /// <summary>
    /// All three pending timers are cancelled before the flags are cleared, so no late callback can
    /// change the state after the reset.
    /// </summary>
    public void ResetStatus()
    {
        DelTimer(ref m_invisibleTimer);
        DelTimer(ref m_ghostJumpTimer);
        DelTimer(ref m_returnInvisibleTimer);
        m_state = GhostJumpState.Visible;
        this.isJumping = false;
        this.isMoving = false;
        this.isVisible = true;
    }

    public void GhostJump(string operation)
    {
        // The check uses MainPlayer.singleton, whichever player owns this record.
        if (MainPlayer.singleton == null || m_behavior == null || !m_behavior.IsGhost(MainPlayer.singleton))
        {
            return;
        }

        switch (m_state)
        { 
            case GhostJumpState.Visible:
                // A repeated stand keeps the running 2 s timer, while any other operation restarts
                // it. Because Update sends move every frame, invisibility starts only 2 s after
                // the key is released.
                if (operation == "stand" && m_invisibleTimer > 0)
                {
                    return;
                }
                AddTimer(ref m_invisibleTimer, 2, () => 
                { 
                    m_state = GhostJumpState.Invisible; 
                    m_invisibleTimer = -1; 
                    // Re-entering with stand in the Invisible state arms the ghost-jump timer.
                    GhostJump("stand"); 
                });

                break;

            case GhostJumpState.Invisible:
                if (operation == "move" || operation == "jump" || operation == "fire")
                {
                    m_state = GhostJumpState.Visible;
                    DelTimer(ref m_ghostJumpTimer);
                    // visible=true is sent only if the ghost jump had hidden the player. The stand
                    // call then restarts the 2 s countdown.
                    if (!this.isVisible)
                    {
                        this.isVisible = true;
                        NetLayer.Send(new tos_fight_ghost_jump { visible = this.isVisible });
                    }
                    GhostJump("stand");
                }
                else
                {
                    // Stand or jump_end arm this timer once, and later calls are ignored while it
                    // runs.
                    if (m_ghostJumpTimer < 0)
                    {
                        AddTimer(ref m_ghostJumpTimer, timeRange, () =>
                                {
                                    m_state = GhostJumpState.GhostJump;
                                    m_ghostJumpTimer = -1;
                                    NetLayer.Send(new tos_fight_ghost_jump { visible = false });
                                    this.isVisible = false;
                                });
                    }
                }
                break;

            case GhostJumpState.GhostJump:
                if (operation == "fire")
                {
                    DelTimer(ref m_returnInvisibleTimer);
                    NetLayer.Send(new tos_fight_ghost_jump { visible = true });
                    m_state = GhostJumpState.Visible;
                }
                else if (!isJumping && operation == "move" && m_returnInvisibleTimer < 0)
                {
                    AddTimer(ref m_returnInvisibleTimer, timeInterval, () => 
                        {
                            m_state = GhostJumpState.Invisible; 
                            m_returnInvisibleTimer = -1; 
                            if (!isMoving)
                            {
                                GhostJump("stand");
                            }
                        });
                }
                else if (operation == "jump" && !isJumping)
                {
                    isJumping = true;
                    // A jump cancels a pending return, so the state stays GhostJump until
                    // jump_end.
                    if (m_returnInvisibleTimer > 0)
                    {
                        DelTimer(ref m_returnInvisibleTimer);
                        return;
                    }
                }
                else if (operation == "jump_end")
                {
                    // Landing drops to Invisible and re-arms the ghost-jump timer through stand.
                    m_state = GhostJumpState.Invisible;
                    this.isJumping = false;
                    GhostJump("stand");
                }
                break;
        }
    }

    /// <summary>
    /// Deleting first keeps at most one live timer in each slot.
    /// </summary>
    private void AddTimer(ref int timer, float delay, System.Action callBack)
    {
        DelTimer(ref timer);
        timer = TimerManager.SetTimeOut(delay, callBack, true);
    }

    private void DelTimer(ref int timer)
    {
        if (timer > 0)
        {
            TimerManager.RemoveTimeOut(timer);
            timer = -1;
        }
    }

    /// <summary>
    /// float.Parse with the invariant culture reads a dot as the decimal separator in any locale,
    /// and it throws on a malformed value.
    /// </summary>
    public static void InitConfigData()
    {
        ConfigMiscLine line = ConfigManager.GetConfig<ConfigMisc>().GetLine("ghost_jump_time_range");
        ConfigMiscLine inteval = ConfigManager.GetConfig<ConfigMisc>().GetLine("ghost_jump_time_interval");
        timeRange = float.Parse(line.ValueStr, CultureInfo.InvariantCulture);
        timeInterval = float.Parse(inteval.ValueStr, CultureInfo.InvariantCulture);
        times = ConfigManager.GetConfig<ConfigMisc>().GetLine("ghost_jump_times").ValueInt;
    }
}
