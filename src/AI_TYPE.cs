/// <summary>The kind of robot a custom room asks for (tos_room_robot.index), numbered by age as the names say.</summary>
public enum AI_TYPE
{
    AI_TYPE_OLD = 1,
    AI_TYPE_NORMAL = 2,
    AI_TYPE_NEW = 3,
    AI_TYPE_BT = 4,
}
