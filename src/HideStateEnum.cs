/// <summary>
/// Six hide-mode states numbered 0 to 5 in declared order.
/// </summary>
public enum HideStateEnum
{
    HideStateInit          ,
    HideStateDisguise      ,
    HideStateSeek          ,
    HideStateReDisguise    ,
    HideStateReSeek        ,
    HideStateSweep         ,
}
