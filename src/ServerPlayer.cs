/*
 * Plays back a remote player's actions as the server reports them. Act hands each entry to
 * CacheAct, which drops entries whose index is below the last one played and queues the rest in
 * m_actQueue. DoNextAct takes entries one at a time. Moves are tweened by m_posTweener, whose
 * finish callback PosTweenFinished applies the entry and pulls the next one, so the queue drains
 * as a chain of tweens. A long queue speeds tweens up or snaps to the last position, and a jump
 * with an empty queue gets a synthesized landing move.
 */
using UnityEngine;

public class ServerPlayer : BasePlayer
{
    protected BasePlayerController m_kPlayerController;

    /// <summary>
    /// m_curTweenPosData is the entry now playing and m_preTweenPosData is the one before it.
    /// m_preMoveData is the last move entry before the current one, used for jump detection and for
    /// the direction of the move animation.
    /// </summary>
    protected   TweenData   m_curTweenPosData   = null;
    protected   TweenData   m_preTweenPosData = null;
    protected   TweenData   m_preMoveData       = null;
    /// <summary>
    /// True while an entry is playing. CacheAct starts the next entry itself only when this is
    /// false, or when a move arrives and the current entry can be broken off.
    /// </summary>
    protected   bool        m_tweening          = false;
    protected   float       azv                 = 0.0f;

    /// <summary>
    /// Index of the last entry tweened or snapped to. A value of 0 turns off the stale check in
    /// CacheAct. Indices are cast to short when stored.
    /// </summary>
    protected   short       m_lastTweenIndex = 0;

    protected   PlayerRotTweener m_rotTweener   = null;
	protected   PlayerPosTweener m_posTweener   = null;

    protected   float		m_lastAnglePitch = 0.0f;
    protected   float       m_lastTweenTime = 0;

    private float m_preMoveDataTime = 0;
    protected ActQueue m_actQueue = new ActQueue();  // 动作位置队列

    /// <summary>
    /// Adds the position and rotation tweeners to the new object. PosTweenFinished is hooked as the
    /// position tween's finish callback, which is what keeps the queue advancing.
    /// </summary>
    protected override void SetGO(GameObject go)
    {
        base.SetGO(go);

        m_posTweener = m_mcc.AddMissingComponent<PlayerPosTweener>("PlayerPosTweener", go);
        m_posTweener.enabled = true;
        m_posTweener.AddOnFinished(PosTweenFinished);
        
        m_rotTweener = m_mcc.AddMissingComponent<PlayerRotTweener>("PlayerRotTweener", go);
        m_rotTweener.enabled = true;
    }

    public override void Jump()
    {
        base.Jump();
        m_kPlayerController.StartJump();
    }

    /// <summary>
    /// Clears the queue and tween state and resets the index to 0. Without the reset, packets from
    /// the new life would be dropped as stale against the index from the old life.
    /// </summary>
    protected override void Revive(bool dataRevive)
    {
        base.Revive(dataRevive);

        m_tweening = false;
        m_lastTweenIndex = 0;
        m_actQueue.Clear();
    }

    /// <summary>
    /// At round end the player snaps to the last queued position, playback stops, FallOnTheGround
    /// runs and any jump is completed. This is skipped for isDmmModel, dead or released players.
    /// </summary>
    public override void GameRoundEnd()
    {
        if(isDmmModel || (!isAlive) || released)
        {
            return;
        }
        SetPosNow(m_actQueue.DequeueLastPos());
        AllActFinished();
        FallOnTheGround();
        if (m_kPlayerController !=  null)
        {
            m_kPlayerController.JumpComplete();
        }
    }

    private bool IsServerPosChanged(float[] pos, float rotY)
    {
        if (m_kServerData.pos == null)
        {
            return true;
        }
        if (pos == null)
        {
            return false;
        }

        if (m_kServerData.pos.Length >= 5 && (m_kServerData.pos[4] != rotY))
        {
            return true;
        }

        for (int i = 0; i < 3; ++i)
        {
            if (pos[i] != m_kServerData.pos[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Dead players ignore actions. Before a transform exists, an action with a position only sets
    /// position and yaw and is not queued.
    /// </summary>
    internal override void Act(PlayerActParam param)
    {
        if (!alive) return;

        if(m_kTrans == null && param.pos != null)
        {
            SetPosNow(param.pos, param.angleY);
            return;
        }
        CacheAct(param);
        base.Act(param);
    }

    // 把一帧(服务器一次状态改变)的行为都缓存起来
    internal virtual void CacheAct(PlayerActParam param)
    {
        // An index of -1 skips the stale check. Example: if the last index was 12, an incoming 10
        // is logged and dropped, while 12 passes because only smaller indices are rejected.
        if (param.index != -1)
        {
            if (m_lastTweenIndex != 0 && param.index < m_lastTweenIndex)
            {
                //很多包重合的地方就会出现此Error, 每次服务器位置补偿会发送多个重复位置包的
                Logger.Error("CachePos 忽略过期坐标 index = " +  param.index + " lastIndex = " + m_lastTweenIndex + " pos = " + param.pos.ToStr(" ")  + " prePos = " +(m_preMoveData != null ? m_preMoveData.pos.ToStr(" ") :  "null"));
                return;
            }
        }

        param.isAI = isAI;
        m_actQueue.Enqueue(param);

        // The new entry starts at once when nothing is tweening, or when a move arrives and the
        // current entry can be broken off. In that second case the current entry is applied
        // without snapping its position, so the next tween continues from wherever the body is.
        if (!m_tweening || (m_curTweenPosData != null && m_curTweenPosData.canBreak && param.type == ActType.Move))
        {
            if (m_curTweenPosData != null && m_curTweenPosData.canBreak)
            {
                ActNow(m_curTweenPosData, false);
            }
            DoNextAct();
        }
    }
    
    // 做下一个动作
    private void DoNextAct()
    {
        // AI players use their own backlog limit. Once the queued move count reaches the limit,
        // the player snaps to the last queued position and playback stops here.
        int maxNum = isAI ? GlobalConfig.gameSetting.AIPosQueueMaxNum : GlobalConfig.gameSetting.PosQueueMaxNum;
        if (m_actQueue.moveCount >= maxNum)
        {
            Logger.Warning("队列中包太多瞬移到最后一个位置 MoveCnt = " + m_actQueue.moveCount + " MaxNum = " + maxNum);
            TweenData td = m_actQueue.DequeueLastPos();
            ActNow(td, true);
            return;
        }

        int aftEnqueueCnt = m_actQueue.moveCount;   // 进入队列之后，移动包的数量
        if (aftEnqueueCnt > 0)
        {
            // Above the normal count, tweens speed up in proportion to the queue length. Example:
            // a factor of 1.0, a normal count of 5 and 10 queued moves give SpeedUp(2). At or
            // below the normal count, SpeedUp(1) keeps the normal pace.
            if (aftEnqueueCnt > GlobalConfig.gameSetting.PosQueueNormalNum)
            {
                float factor = isAI ? GlobalConfig.gameSetting.AITweenSpeedUpFactor : GlobalConfig.gameSetting.TweenSpeedUpFactor;
                float speedUpFactor = factor * aftEnqueueCnt / GlobalConfig.gameSetting.PosQueueNormalNum;
                m_actQueue.SpeedUp(speedUpFactor);
                Logger.Log("SpeedUp = " + speedUpFactor + " MoveNum=" + aftEnqueueCnt + " NorNum=" + GlobalConfig.gameSetting.PosQueueNormalNum + " factor=" + factor);
            }
            else
            {
                m_actQueue.SpeedUp(1);
            }
        }

        // noTween entries are applied at once and the next entry is taken in the same call, so a
        // run of them is handled by recursion. The first entry that needs a tween starts it and
        // ends the chain.
        TweenData td1 = m_actQueue.Dequeue();
        if (td1 != null)
        {
            if (td1.noTween)
            {
                ActNow(td1, false);
                DoNextAct();
            }
            else
            {
                ActWithTween(td1);
            }
            return;
        }

        // A jumping player with nothing queued gets a move to the ground below its current
        // position, so the jump still ends in a landing. The 4399 angles skip rotation and pitch.
        // fakeJumpGroundData makes TweenPos use the fake-jump speed, and it keeps this move from
        // counting as a landing that could start a new jump.
        if (status.jump && !isDmmModel)
        {
            Logger.Warning("跳跃没包，手动加包 index = " + m_lastTweenIndex);

            Vector3 vNowPos = SceneManager.GetGroundPoint(position);
            TweenData td = new TweenData
            {
                type = ActType.Move,
                pos = new float[]{vNowPos.x, vNowPos.y, vNowPos.z},
                angleY = 4399f,
                anglePitch = 4399f,
                clientSpeed = -1,
                maxSpeed = -1,
                index = m_lastTweenIndex,
                canBreak = true,
                moveState = PlayerStatus.MoveState_Land,
                fakeJumpGroundData = true
            };
            ActWithTween(td);
        }
        else
        {
            // With nothing left to play, playback stops and the move animation ends.
            AllActFinished();
        }
    }

    private void ActAllAct()    // 如果小于3个包，就没有必要再插值了
    {
        TweenData td = m_actQueue.DequeueLastPos();

        ActNow(td, true);
        for (int i = 0; i < m_actQueue.count; i++)
        {
            ActNow(m_actQueue.Dequeue(), i == (m_actQueue.count -1));
        }
    }

    /// <summary>
    /// Makes td the current entry after remembering the previous entry and, if that was a move, the
    /// last move. TweenPos reads both.
    /// </summary>
    internal void ActWithTween(TweenData td)
    {
        m_tweening = true;

        m_preTweenPosData = m_curTweenPosData;
        if(m_curTweenPosData != null)
        {
            if (m_curTweenPosData.type == ActType.Move)
            {
                m_preMoveData = m_curTweenPosData;
            }
        }
        m_curTweenPosData = td;
        TweenPos(td);
    }

    internal virtual void TweenPos(TweenData td)
    {
        float[] pos = td.pos;
        float maxSpeed = td.maxSpeed;

        // The index is recorded at the start, so CacheAct's stale check compares against the entry
        // now playing.
        m_lastTweenIndex = (short)td.index;

        //跳动瞬间处理
        if (m_preMoveData != null && !m_preMoveData.fakeJumpGroundData && m_preMoveData.moveState == PlayerStatus.MoveState_Land 
            && td.type == ActType.Move && td.moveState == PlayerStatus.MoveState_Jump)
        {
            // Starts the client-side jump when the previous real move was on land and this move is
            // in the jump state.
            Jump();
        }

        // A tweenTime of 0 snaps at once, -2 leaves the position to the jump curve, and a positive
        // value is the tween length. animTime drives the rotation and pitch tweens.
        float tweenTime = 0;
        float animTime  = 0;

        Vector3 vTargetPos = new Vector3(pos[0], pos[1], pos[2]);
        if (position != vTargetPos)
        {
            // Teleports when the distance is at least OPPosDelayTime × maxSpeed, comparing squares
            // to avoid a square root. Example: a delay of 0.5 and a maxSpeed of 6 allow up to 3
            // units, so a 4 unit step snaps. A maxSpeed of 0 or less skips the check.
            if (maxSpeed > 0 && Vector3.SqrMagnitude(vTargetPos - position) >= Mathf.Pow((GlobalConfig.gameSetting.OPPosDelayTime * maxSpeed), 2))
            {
                tweenTime = 0;
                Logger.Error("本次移动距离过大，直接瞬移 " + Vector3.Distance(vTargetPos, position) + " >= " + GlobalConfig.gameSetting.OPPosDelayTime * maxSpeed);
            }
            else
            {
                // While jumping, moves use fixed times: a landing after a jump-state entry gets
                // the ground time, other moves get the jump time, and synthesized ground moves get
                // distance divided by the fake-jump speed. Non-move entries get -2. When not
                // jumping, the entry's own tweenTime is used.
                if (status.jump)
                {
                    if (m_curTweenPosData.type == ActType.Move)
                    {
                        if (m_curTweenPosData.fakeJumpGroundData)
                        {
                            tweenTime = Vector3.Distance(position, vTargetPos) / GlobalConfig.gameSetting.TweenFakeJumpSpeed;
                        }
                        else
                        {
                            if (m_preTweenPosData != null && m_preTweenPosData.moveState == PlayerStatus.MoveState_Jump && m_curTweenPosData.moveState == PlayerStatus.MoveState_Land)
                            {
                                tweenTime = GlobalConfig.gameSetting.TweenJumpGroundTime;
                            }
                            else
                            {
                                tweenTime = GlobalConfig.gameSetting.TweenJumpTime;
                            }
                        }
                    }
                    else
                    {
                        tweenTime = -2;
                    }
                }
                else
                {
                    tweenTime = td.tweenTime;
                }
                animTime = tweenTime;

                // The move animation's direction is judged from the previous move's position when
                // one exists, otherwise from the current position.
                if (m_curTweenPosData.type == ActType.Move)
                {
                    if (m_preMoveData == null)
                    {
                        PlayMoveOrStandAni(vTargetPos, position);
                    }
                    else
                    {
                        PlayMoveOrStandAni(vTargetPos, m_preMoveData.pos.ToVector3());     // 以上一个移动坐标来判断方向
                    }
                }
            }
        }
        else
        {
            // 没有移动需求的时候，如果有转身，需要更快转过去
            if (td.angleY != 4399f && td.angleY != eulerAngle.y)
            {
                animTime = GlobalConfig.gameSetting.TweenTime;              // 转身用最快速度
            }
        }

        if (m_curTweenPosData.type == ActType.Move)
        {
            m_preMoveDataTime = Time.timeSinceLevelLoad;
        }

        // An angleY of 4399 is skipped. Rotation tweens only toward a different yaw, taking
        // animTime, which is 0 when the move snaps.
        if (td.angleY != 4399f && td.angleY != eulerAngle.y)
        {
            m_rotTweener.enabled = true;
            m_rotTweener.TweenRot(animTime, td.angleY);
        }

        if (td.anglePitch != 4399f)
        {
            m_lastAnglePitch = td.anglePitch;
            m_kPlayerController.SetPitchAngle(m_lastAnglePitch, animTime);
        }

        m_lastTweenTime = tweenTime;
        if (position == vTargetPos		// 位置无变化
            || tweenTime == -2          // 跳点由跳动曲线直接控制位置改变
			|| tweenTime == 0 )			// 服务器生成的点，位置会直接生成到该位置
		{
            // A zero time snaps through SetPosNow, which also finishes the entry. No movement or a
            // jump-curve move goes straight to PosTweenFinished.
            if (tweenTime == 0)
            {
                SetPosNow(td);
            }
            else
            {
                PosTweenFinished();
            }
        }
        else
        {
            m_posTweener.enabled = true;
            // A positive time sets clientMoveSpeed to distance divided by time; for example, 3
            // units over 0.5 gives 6. A negative time is logged and played as 0.
            if (tweenTime > 0)
            {
                clientMoveSpeed = Vector3.Magnitude(td.pos.ToVector3() - position) / tweenTime;
            }
            else if (tweenTime < 0)
            {
                Logger.Error("TweenTime Error " + tweenTime + " " + td.tweenTime + " " + + td.speedUpFactor);
                tweenTime = 0;
            }

            status.move = true;
            m_posTweener.TweenPos(tweenTime, vTargetPos);
        }
    }

    /// <summary>
    /// Runs when a position tween ends or is skipped. A jump is completed if the previous move was
    /// jumping or synthesized and the current one is on land. The current entry is then applied
    /// without a snap, the move flag is cleared when no moves remain, and the next entry starts.
    /// For dead players it stops after clearing m_tweening.
    /// </summary>
    private void PosTweenFinished()
    {
        m_tweening = false;
        if (alive == false)
        {
            return;
        }

        if (m_preMoveData != null)
        {
            if (m_preMoveData.fakeJumpGroundData || m_preMoveData.moveState == PlayerStatus.MoveState_Jump)//跳跃即将落地/跳点落地 时间用尽
            {
                if (m_curTweenPosData != null && m_curTweenPosData.moveState == PlayerStatus.MoveState_Land)
                {
                    m_kPlayerController.JumpComplete();
                }
            }
        }

        ActNow(m_curTweenPosData, false);
        if (m_actQueue.moveCount <= 0)
        {
            status.move = false;
        }
        DoNextAct();
    }

    /// <summary>
    /// Applies one entry. setPos first snaps to its position and yaw. Moves need nothing more,
    /// while fire, reload and weapon-motion entries are passed to WorldManager.
    /// </summary>
    private void ActNow(TweenData td, bool setPos)
    {
        m_tweening = false;
        if (td != null)
        {
            if (setPos)
            {
                SetPosNow(td.pos, td.angleY);
            }

            switch (td.type)
            {
                case ActType.Move:
                    return;
                case ActType.Fire:
                    WorldManager.DoProto_fire(td.protoFire);
                    if (curWeapon != null)
                    {
                        // Clip ammo is notPlayAni shifted right by 4 bits; for example, 0x53 gives
                        // 5.
                        curWeapon.localWeaponData.curClipAmmoNum = (int)(td.protoFire.notPlayAni >> 4);
                    }
                    // FireCameraRot runs only when cameraRot differs from GameConst.Vector4399,
                    // and it does nothing here unless a subclass overrides it.
                    if (td.cameraRot != GameConst.Vector4399)
                    {
                        FireCameraRot(td.cameraRot);
                    }
                    return;
                case ActType.Reload:
                    WorldManager.DoProto_reload(td.protoReload);
                    return;
                case ActType.WeaponMotion:
                    WorldManager.DoProto_WeaponMotion(td.protoWeaponMotion);
                    return;
            }
        }
    }

    protected virtual void FireCameraRot(Vector3 rot)
    {
    }

    /// <summary>
    /// Stops playback: empties the queue and disables the position tweener. If the last entry was a
    /// move, it also stops the move animation.
    /// </summary>
    private void AllActFinished()
    {
        m_actQueue.Clear();
        if (m_posTweener != null)
        {
            m_posTweener.enabled = false;
        }

        m_tweening = false;
        if (m_curTweenPosData != null && m_curTweenPosData.type == ActType.Move)
        {
            PlayMoveAni(false);
        }
    }

    /// <summary>
    /// Snaps to the entry's position and records its index, then runs PosTweenFinished, so a snap
    /// still advances the queue.
    /// </summary>
    private void SetPosNow(TweenData pd)
    {
        if (pd == null)
        {
            return;
        }

        if(m_posTweener != null)
        {
            m_posTweener.enabled = false;
        }

        m_lastTweenIndex = (short)pd.index;

        SetPosNow(pd.pos);
        PosTweenFinished();
    }

    /// <summary>
    /// Drops everything queued and stops the tween. For a live player, PosTweenFinished then
    /// applies the current entry and, with the queue empty, ends playback or adds a landing move
    /// while jumping.
    /// </summary>
    public override void ClearPosQueue()
    {
        m_actQueue.Clear();
        m_posTweener.Stop();
        PosTweenFinished();
    }

    /// <summary>
    /// Empty hooks that subclasses override to choose move or stand animations.
    /// </summary>
    protected virtual void PlayMoveOrStandAni(Vector3 targetPos, Vector3 prePos)
    {

    }

    protected virtual void PlayMoveAni(bool isMove)
    {

    }

    /// <summary>
    /// Counts only the queued move entries.
    /// </summary>
    public int posCount
    {
        get
        {
            return (m_actQueue.moveCount);
        }
    }

    public bool tweening
    {
        get
        {
            return m_tweening;
        }
    }

    public float lastTweenTime
    {
        get
        {
            return m_lastTweenTime;
        }
    }

    public bool tweenerEnable
    {
        get
        {
            if (m_posTweener == null)
            {
                return false;
            }
            return (m_posTweener.enabled);
        }
    }

    public PlayerPosTweener posTweener
    {
        get
        {
            return m_posTweener;
        }
    }

    public PlayerRotTweener rotTweener
    {
        get
        {
            return (m_rotTweener);
        }
    }

    public float lastAnglePitch
    {
        get
        {
            return m_lastAnglePitch;
        }
    }
}
