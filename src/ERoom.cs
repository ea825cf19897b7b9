/*
 * Room feature switches and reasons a player left a room, both numbered explicitly.
 */
using UnityEngine;


/// <summary>
/// Numbers are set by hand from 0 to 15, so reordering members keeps each value.
/// </summary>
internal enum RoomFunc
{
    NormalRoommate = 0,
    FightState = 1,
    AutoKick = 2,
    Viewing = 3,
    Chat = 4,
    Password = 5,
    ChangeMode = 6,
    DisableMode = 7,
    InviteFriend = 8,
    ChangeCamp = 9,
    ChangeVsIcon = 10,
    AutoStart = 11,
    SmallMap = 12,
    AutoAim = 13,
    RankMatching = 14,
    WorldBoss = 15,
}


internal enum RoomLeaveType
{
    None = 0,   // 未离开
    Kicked = 1, // 被其他玩家踢出
    Finished = 2,   // 游戏已结束，房间主动退出
    Force = 3,  // 游戏中强制退出
    Close = 4,  // 房主关闭房间
    TimeOut = 5,    // 长时间未开始
    Quit = 6, // 玩家主动退出
}
