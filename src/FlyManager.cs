/*
 * Tracks a flight energy meter for a skill. init reads six numbers from the skill's Param string
 * and fills the meter. UpdateFly is called repeatedly: it drains energy while flying up and forces
 * a descent when energy is empty. Otherwise it refills energy and starts flying up once energy
 * reaches upLimit while the shared fly button flag is set. Changes are announced through
 * GameDispatcher events.
 */
using System;

public class FlyManager
{
    /// <summary>
    /// Static, so one button state is shared by every FlyManager.
    /// </summary>
    public static bool isflybtnDown = false;

    public float upSpeed = 0;
    public float downSpeed = 0;
    public float maxPower;//最大能量；
    public float powerUpSpeed = 0;//恢复速度
    public float powerDownSpeed = 0;//消耗速度；
    public float nowPower = 0;//现有能量
    public float upLimit = 0;//开始上升限制条件
    public bool flyup = false;
    public bool flydown = false;
    public bool hasInit = false;
    public TDSKillInfo dataskill;

    public void init(TDSKillInfo ski) {
        dataskill = ski;
        // Param is split on commas or semicolons. The order is up speed, down speed, max power,
        // drain rate, recovery rate and up limit. Fewer than six entries, or a non-number, makes
        // init throw.
        string[] param = ski.Param.Split(',', ';');
        upSpeed = float.Parse(param[0]);
        downSpeed = float.Parse(param[1]);
        maxPower = float.Parse(param[2]);
        powerDownSpeed = float.Parse(param[3]);
        powerUpSpeed = float.Parse(param[4]);
        upLimit = float.Parse(param[5]);
        nowPower = maxPower;
        hasInit = true;
    }

    public void UpdateFly() {
        if(this.flyup && !this.flydown){
            // Drain per second is powerDownSpeed; for example, 100 power at 20 per second lasts 5
            // seconds of climb.
            this.nowPower -= UnityEngine.Time.smoothDeltaTime * this.powerDownSpeed;
            if (this.nowPower <= 0) {
                this.flyup = false;
                // flydown stays true until the next fly-up clears it.
                this.flydown = true;
                GameDispatcher.Dispatch("player_fly_power_off");
            }
        }
        if (this.flyup == false)
        {
            if (this.nowPower < this.maxPower)
            {
                // This can pass maxPower by up to one frame's gain; the next call clamps it back.
                this.nowPower += UnityEngine.Time.smoothDeltaTime * this.powerUpSpeed;
            }
            else {
                this.nowPower = this.maxPower;
            }
            // After running dry, energy must refill to upLimit before flying again; for example,
            // upLimit 30 at 10 per second takes 3 seconds.
            if (this.nowPower >= this.upLimit && FlyManager.isflybtnDown == true)
            {
                this.flyup = true;
                this.flydown = false;
                GameDispatcher.Dispatch("player_fly_up");
            }

        }
    }
    
    /// <summary>
    /// 复活重置
    /// </summary>
    public void revive() {
        // Only energy is restored; the flyup and flydown flags are left as they are.
        this.nowPower = this.maxPower;
    }

    public bool isflyup() {
        return this.flyup && !this.flydown;
    }
}
