/*
 * Serializable row describing one survival round. It holds win condition text, a time limit, a
 * monster cap and a story hook. Name arrays list effects, springs and colliders to open at the
 * start of the round or close at its end. Float fields hold player transmit and story delay
 * values.
 */
using UnityEngine;
using System;

[Serializable]
public class ConfigSurvivalRoundLine
{
    public int Round;
    public string WinType;
    public string WinParam;
    public int PlayTime;
    public int MaxMonster;
    public int StoryID;
    public int TipDuration;
    public string TipsType;
    public string TaskTipsText;
    public string[] RoundEndCloseEffect;
    public string[] RoundStartOpenEffect;
    public string[] RoundStartOpenSpring;
    public string[] RoundEndCloseSpring;
    public string[] RoundStartOpenCollider;
    public string[] RoundEndCloseCollider;
    public float TransmitPlayer;
    public string TransmitEffect;
    public float StoryDelay;

}
