/*
 * Runs two independent kick timers from Update: one since the last action and one since the last
 * damage dealt. Each is enabled only when its timeout from Init is positive. Fifteen seconds
 * before a timeout it shows a warning tip with a countdown, whose button calls Run or reset
 * respectively. At the timeout it shows a tip, sends tos_room_leave, marks the room leave as
 * forced and switches that timer off. SetLastAction and SetLastAttack push the deadlines back.
 */
using System;
using UnityEngine;

internal class KickOutManager
{
    private const float AlertTime = 15f;
    private const string AlertTip = "Вы исключены из лобби за бездействие\n\n Совершите любое действие и продолжите игру\n";
    private const string KickTip = "Вы исключены из лобби за бездействие";
    private const string KickTip1 = "Вы долго не принесли урон монстру, система изгнала вас из лобби.";
    private const string NoAttackTip = "Вы уже долго не принесли урон монстру, скоро сделать урон\n\nа то,система изгнала вас из лобби.";
    /// <summary>
    /// Seconds without dealing damage before a kick; zero or less leaves the attack timer off.
    /// </summary>
    private float m_attackTimeOutTime;
    private float m_lastAttackTime;
    private float m_timeOutTime;
    private float m_lastActionTime;
    private ActionType m_lastActionType;
    /// <summary>
    /// m_bActive enables the action timer; m_bIsAlert records that its warning is showing, so the
    /// warning is shown only once.
    /// </summary>
    private bool m_bActive;
    private bool m_bIsAlert;
    /// <summary>
    /// m_bAttack enables the attack timer, and m_bIsAttackAlert records that its warning is
    /// showing.
    /// </summary>
    private bool m_bAttack;
    private bool m_bIsAttackAlert;

    public void Init(float timeOutTime, float noAttackTimeOut)
    {
        this.m_timeOutTime = timeOutTime;
        this.m_attackTimeOutTime = noAttackTimeOut;
        this.m_bActive = false;
        this.m_bIsAlert = false;
        this.m_bAttack = false;
        if (this.m_timeOutTime > 0f)
        {
            this.Run();
        }
        if (this.m_attackTimeOutTime > 0f)
        {
            // The damage clock starts now, and reset turns the attack timer on.
            this.m_lastAttackTime = Time.time;
            this.reset();
        }
    }

    private void reset()
    {
        // reset hides the tip when the attack warning is flagged. It neither clears that flag nor
        // moves m_lastAttackTime, so the clock keeps counting from the last damage.
        if (this.m_bIsAttackAlert)
        {
            UIManager.HideTipPanel();
        }
        this.m_bAttack = true;
    }

    public void Run()
    {
        // Hides the action warning if shown, then restarts the action clock from now.
        if (this.m_bIsAlert)
        {
            UIManager.HideTipPanel();
        }
        this.m_bActive = true;
        this.m_bIsAlert = false;
        this.m_lastActionType = ActionType.NONE;
        this.m_lastActionTime = Time.time;
    }

    public void Update()
    {
        if (this.m_bActive)
        {
            float num = Time.time - this.m_lastActionTime;
            // For example, a 120 s timeout warns at 105 s idle with a 15 s countdown and kicks at
            // 120 s. Because this is if/else, the warning always appears at least one frame before
            // the kick.
            if (!this.m_bIsAlert && (num >= (this.m_timeOutTime - 15f)))
            {
                this.m_bIsAlert = true;
                UIManager.ShowTipPanel("Вы исключены из лобби за бездействие\n\n Совершите любое действие и продолжите игру\n", new Action(this.Run), null, false, false, "Давай", null, this.m_timeOutTime - num, 0);
            }
            else if (num >= this.m_timeOutTime)
            {
                // The timer is switched off before the leave request, so the kick is sent once.
                this.m_bActive = false;
                this.m_bIsAlert = false;
                UIManager.ShowTipPanel("Вы исключены из лобби за бездействие", null).DontDestroyOnLoad = true;
                NetLayer.Send(new tos_room_leave());
                RoomModel.SetCustomRoomLeaveType(RoomLeaveType.Force);
            }
        }
        if (this.m_bAttack)
        {
            float timer = Time.time - this.m_lastAttackTime;
            if (!this.m_bIsAttackAlert && (timer >= (this.m_attackTimeOutTime - 15f)))
            {
                this.m_bIsAttackAlert = true;
                UIManager.ShowTipPanel("Вы уже долго не принесли урон монстру, скоро сделать урон\n\nа то,система изгнала вас из лобби.", new Action(this.reset), null, false, false, "ОК", null, this.m_attackTimeOutTime - timer, 0);
            }
            else if (timer >= this.m_attackTimeOutTime)
            {
                this.m_bAttack = false;
                this.m_bIsAttackAlert = false;
                UIManager.ShowTipPanel("Вы долго не принесли урон монстру, система изгнала вас из лобби.", null).DontDestroyOnLoad = true;
                NetLayer.Send(new tos_room_leave());
                RoomModel.SetCustomRoomLeaveType(RoomLeaveType.Force);
            }
        }
    }

    public void SetLastAction(ActionType lastActionType)
    {
        // During a warning, any action behaves like the warning's button: Run hides the tip and
        // restarts the clock.
        if (this.m_bIsAlert)
        {
            this.Run();
        }
        else
        {
            this.m_lastActionTime = Time.time;
            this.m_lastActionType = lastActionType;
        }
    }

    public void SetLastAttack()
    {
        // Ignored when the attack timer is not configured; clearing the flag lets a later warning
        // show, but a visible tip stays up.
        if (this.m_attackTimeOutTime > 0f)
        {
            this.m_lastAttackTime = Time.time;
            this.m_bIsAttackAlert = false;
        }
    }

    public void Release()
    {
        this.m_bActive = false;
        this.m_bAttack = false;
        // Only the action warning's tip is hidden here.
        if (this.m_bIsAlert)
        {
            UIManager.HideTipPanel();
        }
    }

    public float lastTime
    {
        get
        {
            return this.m_lastActionTime;
        }
    }

    public ActionType lastActionType
    {
        get
        {
            return this.m_lastActionType;
        }
    }
}
