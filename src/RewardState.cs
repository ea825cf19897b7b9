/*
 * Reward amount states; Normal is an alias of Full, so both equal 0.
 */
using System;
using UnityEngine;

public enum RewardState
{
    Full,
    Half,
    Zero,
    Normal = Full
}
