/*
 * Serializable role row extending ConfigItemLine: MaxHP and HPAlert, move factors, stand and
 * crouch heights, name arrays for walk, fly and death sounds, die and revive effects, a model with
 * center and radius for each of the MP and OP sides, Vector3 camera slots and rotations, RealFov,
 * skill names and an int array of weapon ids.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigItemRoleLine : ConfigItemLine
{
    public float BackMoveFactor;
    public int CanFirstPersonWatch;
    public int DeadDisappearTime;
    public string[] DeadHeadSound;
    public string[] DeadSound;
    public float DeadSoundRange;
    public string DieEffect;
    public int FlyDeltaTime;
    public string[] FlySound;
    public float FollowDistance;
    public float FollowHeight;
    public int HeightCrouch;
    public int HeightStand;
    public float HideDisappearTimePercent;
    public float HideDisPercent;
    public int HPAlert;
    public int IsCancelDisplayWatchInfo;
    public int IsCancelPlayStepSound;
    public string[] LodModel;
    public int MaxHP;
    public int ModelSex;
    public float MoveSlowSpeedFactor;
    public Vector3 MPCameraSlot;
    public Vector3 MPCameraSlotRot;
    public Vector3 MPCenter;
    public string MPModel;
    public int MPRadius;
    public Vector3 OPCenter;
    public string OPModel;
    public float OPRadius;
    public float RealFov;
    public string ReviveEffect;
    public string[] RoleFlyEffectSlot;
    public Vector3 SceneCameraSlot;
    public Vector3 SceneCameraSlotRot;
    public float SideMoveFactor;
    public string SkillIntro;
    public string[] Skills;
    public string SmallIcon;
    public int WalkDeltaTime;
    public string[] WalkSound;
    public int[] Weapon;
    public string WeaponIcon1;
    public string WeaponIcon2;
}
