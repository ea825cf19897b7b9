using UnityEngine;

/// <summary>
/// One entry of a remote player's action queue (ActQueue): where to go and how, with the time the
/// queue gives it, and the message to replay when it is reached.
/// </summary>
public class TweenData
{
    public int type;
    public float[] pos;
    public float angleY = PlayerActParam.NO_ANGLE;
    public float anglePitch = PlayerActParam.NO_ANGLE;
    public float clientSpeed = -1;
    public float maxSpeed = -1;
    public int index = -1;
    /// <summary>A newer move may cut this one short.</summary>
    public bool canBreak;
    public int moveState = PlayerStatus.MoveState_Land;
    /// <summary>A landing made up on the client when a jump had no landing move.</summary>
    public bool fakeJumpGroundData;
    /// <summary>Runs at once, without moving the player first.</summary>
    public bool noTween;
    /// <summary>Backlog factor; a positive time is shortened by it, the markers 0, -1 and -2 stay.</summary>
    public float speedUpFactor = 1f;
    public Vector3 cameraRot = GameConst.Vector4399;

    internal toc_fight_fire protoFire;
    internal toc_fight_reload protoReload;
    internal toc_fight_weapon_motion protoWeaponMotion;

    private float m_tweenTime;

    public float tweenTime
    {
        get
        {
            if (m_tweenTime > 0 && speedUpFactor > 0)
            {
                return m_tweenTime / speedUpFactor;
            }
            return m_tweenTime;
        }
        set { m_tweenTime = value; }
    }

    internal void InitWithPAP(PlayerActParam param)
    {
        type = param.type;
        pos = param.pos;
        angleY = param.angleY;
        anglePitch = param.anglePitch;
        clientSpeed = param.clientSpeed;
        maxSpeed = param.maxSpeed;
        index = param.index;
        moveState = param.moveState;
        cameraRot = param.cameraRot;
        canBreak = param.type == ActType.Move;
        noTween = param.pos == null;
        fakeJumpGroundData = false;
        protoFire = param.protoFire;
        protoReload = param.protoReload;
        protoWeaponMotion = param.protoWeaponMotion;
    }
}
