using UnityEngine;

/// <summary>
/// One action of another player as the server told it (a move, a shot, a reload, a scope motion),
/// unpacked from its message for the player's action queue. Positions come in hundredths and angles in
/// fiftieths of a unit, as MainPlayer packs them.
/// </summary>
public class PlayerActParam
{
    public const int Move = ActType.Move;
    public const int Fire = ActType.Fire;
    public const int Reload = ActType.Reload;
    public const int WeaponMotion = ActType.WeaponMotion;

    /// <summary>The angle sentinel meaning "no angle given".</summary>
    public const float NO_ANGLE = 4399f;

    private const float POS_SCALE = 100f;
    private const float ANGLE_SCALE = 50f;
    private const float SPEED_SCALE = 10f;

    public int type;
    public float[] pos;
    public float angleY = NO_ANGLE;
    public float anglePitch = NO_ANGLE;
    public int moveState = PlayerStatus.MoveState_Land;
    public float clientSpeed = -1;
    public float maxSpeed = -1;
    /// <summary>Order of a move (its time counter); -1 for actions that keep their arrival order.</summary>
    public int index = -1;
    public bool isAI;
    public Vector3 cameraRot = GameConst.Vector4399;

    internal toc_fight_move protoMove;
    internal toc_fight_fire protoFire;
    internal toc_fight_reload protoReload;
    internal toc_fight_weapon_motion protoWeaponMotion;

    internal void InitWithProto(toc_fight_move proto)
    {
        type = Move;
        protoMove = proto;
        pos = UnpackPos(proto.pos);
        // The packed array carries yaw and pitch at full precision; the bytes are the fallback.
        angleY = proto.pos != null && proto.pos.Length > 3 ? proto.pos[3] / ANGLE_SCALE : proto.angleY * 2f;
        anglePitch = proto.pos != null && proto.pos.Length > 4 ? proto.pos[4] / ANGLE_SCALE : proto.anglePitch;
        moveState = proto.moveState;
        clientSpeed = proto.clientSpeed / SPEED_SCALE;
        maxSpeed = clientSpeed;
        index = proto.time;
    }

    internal void InitWithProto(toc_fight_fire proto)
    {
        type = Fire;
        protoFire = proto;
        pos = UnpackPos(proto.firePos);
        if (proto.cameraRot != null && proto.cameraRot.Length >= 2)
        {
            cameraRot = new Vector3(proto.cameraRot[0] / ANGLE_SCALE, proto.cameraRot[1] / ANGLE_SCALE, 0);
        }
    }

    internal void InitWithProto(toc_fight_reload proto)
    {
        type = Reload;
        protoReload = proto;
    }

    internal void InitWithProto(toc_fight_weapon_motion proto)
    {
        type = WeaponMotion;
        protoWeaponMotion = proto;
    }

    private static float[] UnpackPos(short[] packed)
    {
        if (packed == null || packed.Length < 3)
        {
            return null;
        }
        return new float[] { packed[0] / POS_SCALE, packed[1] / POS_SCALE, packed[2] / POS_SCALE };
    }
}
