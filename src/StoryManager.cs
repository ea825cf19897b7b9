/*
 * Plays scripted story sequences: PlayStory loads a queue of ConfigStoryLine commands for a story
 * id, takes over from the scene camera, UI camera and player input, and Execute runs the commands
 * in order by looking up each Action name in a handler table. Handlers create and move models,
 * effects and the story camera, keeping models and effects in dictionaries keyed by ids from the
 * command parameters. Handlers that must wait set m_breakCommand to pause Execute, and a later
 * "story_sleep_end" event carrying the story version resumes it through HandleWaitingEvent.
 * PlayStory and EndCommand both run CleanCommand, which increments m_storyVer, so events left over
 * from an earlier story are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoryManager:MonoBehaviour
{
    /// <summary>
    /// Set in the constructor and cleared in OnDestroy, so it refers to the most recently
    /// constructed instance until that one is destroyed.
    /// </summary>
    public static StoryManager singleton;
    /// <summary>
    /// Set by OnDestroy so that a late "story_sleep_end" event, arriving after the queue has been
    /// nulled, is ignored by HandleWaitingEvent.
    /// </summary>
    private bool m_released;
    /// <summary>
    /// Story models keyed by the model id given to CreateModel; every other model command finds its
    /// target by this id.
    /// </summary>
    private Dictionary<int, OtherPlayer> m_otherPlayerDict = new Dictionary<int, OtherPlayer>();
    /// <summary>
    /// Effects keyed by the effect id given to PlayEffect; an entry is removed when its effect
    /// completes or the story is cleaned.
    /// </summary>
    private Dictionary<int, EffectTimeout> m_effectDict = new Dictionary<int, EffectTimeout>();
    /// <summary>
    /// Maps each command's Action string to its handler; ExcuteCommand looks up here, so a new
    /// command kind needs an entry in InitCommandHandle.
    /// </summary>
    private Dictionary<string, Action<ConfigStoryLine>> m_commandHandle = new Dictionary<string, Action<ConfigStoryLine>>();
    private Dictionary<int, GameObject> m_objDict = new Dictionary<int, GameObject>();
    /// <summary>
    /// Commands still to run; Execute takes them from the front, and a pause leaves the rest here
    /// until HandleWaitingEvent resumes.
    /// </summary>
    private Queue<ConfigStoryLine> m_commandQueue;
    /// <summary>
    /// ID of the last command started; Execute compares it with the command it just ran to notice
    /// that other commands ran in between.
    /// </summary>
    private int m_curCommandId = -1;
    private int m_storyId;
    
    private bool m_isPlaying;
    public bool isPlaying { get { return m_isPlaying; } }
    private SoundPlayer m_kSP = new SoundPlayer();
    /// <summary>
    /// Added to every position parsed by CreateModel, PlayEffect, SetPos and MoveAndRotate; only
    /// SetOffset changes it.
    /// </summary>
    private Vector3 m_offsetPos = Vector3.zero;
    /// <summary>
    /// Added to every rotation parsed by CreateModel, SetPos and MoveAndRotate; only SetOffset
    /// changes it.
    /// </summary>
    private Vector3 m_offsetRot = Vector3.zero;
    private short m_pdIndex = 0;//移动命令序号
    private int m_storyVer = 0;//帧同步用的版本号
    private StoryCamera m_storyCamera;
    private AudioSource m_kAS;
    private Transform m_storyCameraSlot;//剧情播放时镜头的中心点
    private PosTweener m_storyCameraSlotPosT;
    private RotTweener m_storyCameraSlotRotT;
    /// <summary>
    /// Set by a handler that must pause the queue. Execute stops after that command, and
    /// HandleWaitingEvent clears it and resumes. CleanCommand also clears it.
    /// </summary>
    private bool m_breakCommand;
    
    /// <summary>
    /// While true, CreateModel records each new model id in m_waitModelSet; WaitStart "model" sets
    /// it and WaitEnd clears it.
    /// </summary>
    private bool m_waitModel;
    private HashSet<int> m_waitModelSet = new HashSet<int>();
    /// <summary>
    /// While true, PlayEffect records each effect id in m_waitEffectSet before its load starts.
    /// </summary>
    private bool m_waitEffect;
    private HashSet<int> m_waitEffectSet = new HashSet<int>();
    /// <summary>
    /// While true, AddCameraAni records each animation name in m_waitCameraAniSet.
    /// </summary>
    private bool m_waitCameraAni;
    private HashSet<string> m_waitCameraAniSet = new HashSet<string>();

    public StoryManager()
    {
        singleton = this;
        InitCommandHandle();
    }

    void InitCommandHandle()
    {
        // Cleared first so that calling this again does not throw on the duplicate keys that
        // Dictionary.Add rejects.
        m_commandHandle.Clear();
        m_commandHandle.Add("CreateModel", CreateModel);
        m_commandHandle.Add("PlayEffect", PlayEffect);
        m_commandHandle.Add("PlayAction", PlayAction);
        m_commandHandle.Add("SetTrigger", SetTrigger);
        m_commandHandle.Add("SetBool", SetBool);
        m_commandHandle.Add("DestoryModel", DestoryModel);
        m_commandHandle.Add("SetPos", SetPos);
        m_commandHandle.Add("MoveAndRotate", MoveAndRotate);
        m_commandHandle.Add("ShakeCamera", ShakeCamera);
        m_commandHandle.Add("EndStory", EndStory);
        m_commandHandle.Add("Sleep", Sleep);
        m_commandHandle.Add("WaitStart", WaitStart);
        m_commandHandle.Add("WaitEnd", WaitEnd);
        m_commandHandle.Add("PlayModelEffect", PlayModelEffect);
        m_commandHandle.Add("Preload", Preload);
        m_commandHandle.Add("AddCameraAni", AddCameraAni);
        m_commandHandle.Add("PlayCameraAni", PlayCameraAni);
        m_commandHandle.Add("SetOffset", SetOffset);
    }

    void Awake() {
        GameObject obj = this.gameObject;
        m_kAS = GameObjectHelper.GetComponent<AudioSource>(obj);

        m_kAS.panLevel = 0;	//完全3D
        m_kSP.SetAudioSource(m_kAS);
        float maxdis = 10f;
        m_kSP.radius = maxdis;
        // Runs here so that m_storyCamera exists before any command checks it.
        InitCamera();
        // This event is the single resume path: Sleep, Preload, PlayCameraAni and the three wait
        // callbacks all dispatch it.
        GameDispatcher.AddEventListener<int>("story_sleep_end", HandleWaitingEvent);
    }

    void InitCamera()
    {
        // The slot is a child of this object and the camera a child of the slot, so moving or
        // tweening the slot carries the camera with it; MoveAndRotate "camera_slot" drives these
        // tweeners.
        GameObject slotObj = new GameObject("StoryCameraSlot");
        m_storyCameraSlotPosT = slotObj.AddMissingComponent<PosTweener>();
        m_storyCameraSlotRotT = slotObj.AddMissingComponent<RotTweener>();
        m_storyCameraSlot = slotObj.transform;
        m_storyCameraSlot.SetParent(transform);
        m_storyCameraSlot.ResetLocal();

        GameObject storyCameraObj = new GameObject("StoryCamera");
        Transform trans = storyCameraObj.transform;
        trans.SetParent(m_storyCameraSlot);
        trans.ResetLocal();
        m_storyCamera = storyCameraObj.AddComponent<StoryCamera>();
        // Stays off until PlayStory switches over from the scene camera.
        m_storyCamera.enableCamera = false;
    }

    void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<int>("story_sleep_end", HandleWaitingEvent);
        foreach (OtherPlayer player in m_otherPlayerDict.Values)
        {
            // Passes true here, while CleanCommand and DestoryModel pass false.
            player.Release(true);
        }

        m_otherPlayerDict.Clear();
        m_effectDict.Clear();
        m_commandHandle.Clear();

        m_otherPlayerDict = null;
        m_effectDict = null;
        m_commandHandle = null;
        m_commandQueue = null;
        // Checked first by HandleWaitingEvent, which would otherwise read the nulled queue.
        m_released = true;
        singleton = null;

        UnityEngine.Object.Destroy(m_storyCamera);
        m_storyCamera = null;
    }

    public void AddPlayer(int id, OtherPlayer player)
    {
        // Dictionary.Add throws on an id already present; inside Execute that exception ends the
        // whole story.
        m_otherPlayerDict.Add(id, player);
    }

    public void RemovePlayer(int id)
    {
        m_otherPlayerDict.Remove(id);
    }

    //创建模型
    public void CreateModel(ConfigStoryLine command)
    {
        //0：model_id, 1：model, 2：pos, 3：rot
        string[] param = command.ActionParam.Split(',');
        // Needs exactly four comma-separated fields; any other count logs an error and skips the
        // command.
        if (param.Length != 4)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }

        int id;
        int index = 0;
        // If the id does not parse, nothing is created and nothing is logged.
        if (Int32.TryParse(param[index++], out id))
        {
            OtherPlayer player = new OtherPlayer();
            AddPlayer(id, player);
            // OnPlayerJoin removes the id again when a player with that id joins, which is what
            // lets a paused WaitEnd "model" resume.
            if (m_waitModel) m_waitModelSet.Add(id);

            p_fight_role role = new p_fight_role();
            role.id = id;
            role.actor_type = -1;
            role.state = 1;
            role.prop = new p_fight_prop();
            role.prop.DispPart = new string[] { param[index++] };
            // Both vectors include the current offsets, e.g. pos "1#0#2" with m_offsetPos (10,0,0)
            // gives (11,0,2).
            Vector3 pos = StoV(param[index++], m_offsetPos);
            Vector3 rot = StoV(param[index++], m_offsetRot);
            // Position and rotation packed into one six-float array: position x, y, z, then
            // rotation x, y, z.
            role.pos = new float[] { pos.x, pos.y, pos.z, rot.x, rot.y, rot.z };
            player.serverData.roleData = role;
            player.OnData_ActorData(role);
            player.SetState(role.state, true);
        }
    }

    public void PlayEffect(ConfigStoryLine command)
    {
        //0：effect_id，1：prefab, 2：pos, 3：dir, 4：timeout, 5：转附模型ID
        string[] param = command.ActionParam.Split(',');
        // Six fields, e.g. "3,fx,0#1#0,0#0#0,2,7": effect 3 at (0,1,0) plus offset, timeout 2,
        // parented to model 7 if that model exists.
        if (param.Length != 6)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }

        int index = 0;
        int id = -1;
        // A failed parse sets the out value to 0, so an unparsable id becomes 0 rather than
        // staying -1.
        Int32.TryParse(param[index++], out id);
        string prefab = param[index++];
        Vector3 pos = StoV(param[index++], m_offsetPos);
        // The direction gets no offset, unlike the position.
        Vector3 dir = StoV(param[index++]);
        float timeout;
        Single.TryParse(param[index++], out timeout);
        int attachId = 0;
        Int32.TryParse(param[index++], out attachId);

        Transform parent = null;
        OtherPlayer attachPlayer;
        // If no model has attachId, parent stays null and only the world position is used.
        if (m_otherPlayerDict.TryGetValue(attachId, out attachPlayer))
        {
            parent = attachPlayer.transform;
        }

        // The id joins the wait set before the asynchronous load. OnEffectCreate removes it once
        // the effect exists, or once the load returns null.
        if (m_waitEffect) m_waitEffectSet.Add(id);
        EffectManager.singleton.GetEffect<EffectTimeout>(prefab, delegate(EffectTimeout kEffect)
        {
            // A failed load still calls OnEffectCreate so that a pending wait on this id can
            // finish.
            if (kEffect == null)
            {
                OnEffectCreate(id);
                return;
            }
            
            // Dictionary.Add throws if an effect with this id is already registered.
            m_effectDict.Add(id, kEffect);
            kEffect.Attach(pos, dir, Space.World, parent, 0.01f, 0);
            kEffect.SetTimeOut(timeout);
            // On completion, any tweeners that MoveAndRotate added are disabled, the local
            // transform is reset and the id is dropped so later commands no longer find the
            // effect.
            kEffect.SetCompleteCallBack(id, delegate(System.Object obj) {
                int effectId = (int)obj;
                EffectTimeout effect = null;
                if (m_effectDict.TryGetValue(effectId, out effect))
                {
                    RotTweener rotT = effect.gameObject.GetComponent<RotTweener>();
                    if (rotT != null)
                    {
                        rotT.enabled = false;
                    }
                    PosTweener posT = effect.gameObject.GetComponent<PosTweener>();
                    if (posT != null)
                    {
                        posT.enabled = false;
                    }
                    effect.transform.ResetLocal();
                    m_effectDict.Remove(effectId);
                }
            });
            kEffect.Play();
            OnEffectCreate(id);
        });
    }

    public void PlayModelEffect(ConfigStoryLine command)
    {
        //0：attachId，1：特效节点，2：timeout
        string[] param = command.ActionParam.Split(',');
        // Three fields: model id, name of a child under that model, and seconds until the effect
        // is switched off.
        if (param.Length != 3)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }

        int index = 0;
        int id = -1;
        Int32.TryParse(param[index++], out id);
        string effectNode = param[index++];
        float timeout;
        Single.TryParse(param[index++], out timeout);
        OtherPlayer player;
        if (m_otherPlayerDict.TryGetValue(id, out player))
        {
            Transform trans = player.transform.FindChild(effectNode);
            // An unknown model id or child name makes the command do nothing.
            if (trans == null) return;

            EffectManager.PlayEffect(trans, true);
            trans.gameObject.TrySetActive(true);
            // Switches the effect off again after timeout seconds; an unparsable timeout becomes
            // 0.
            TimerManager.SetTimeOut(timeout, () =>
            {
                EffectManager.PlayEffect(trans, false);
            });
        }
    }

    public void PlayAction(ConfigStoryLine command)
    {
        //0:model_id, 1:action
        string[] param = command.ActionParam.Split(',');
        // Two fields, model id and animation name; a bad id or unknown model is ignored without
        // logging.
        if (param.Length != 2)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }
        int id;
        OtherPlayer player;
        if (Int32.TryParse(param[0], out id))
        {
            if (m_otherPlayerDict.TryGetValue(id, out player))
            {
                string action = param[1];
                player.playerAniController.Play(action, -1, 0);
            }
        }
    }

    public void SetTrigger(ConfigStoryLine command)
    {
        //0:model_id, 1:trigger
        string[] param = command.ActionParam.Split(',');
        if (param.Length != 2)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }
        int id;
        OtherPlayer player;
        if (Int32.TryParse(param[0], out id))
        {
            // Same lookup as PlayAction, but fires an animator trigger instead of playing a state.
            if (m_otherPlayerDict.TryGetValue(id, out player))
            {
                string action = param[1];
                player.playerAniController.SetTrigger(action);
            }
        }
    }

    public void SetBool(ConfigStoryLine command)
    {
        //0:model_id, 1:paramName, 2:value
        string[] param = command.ActionParam.Split(',');
        if (param.Length != 3)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }
        int id;
        OtherPlayer player;
        if (Int32.TryParse(param[0], out id))
        {
            if (m_otherPlayerDict.TryGetValue(id, out player))
            {
                string paramName = param[1];
                int value = 0;
                Int32.TryParse(param[2], out value);
                // Only the value 1 turns the flag on; 0, any other number or unparsable text sets
                // it false.
                player.playerAniController.SetBool(paramName, value == 1);
            }
        }
    }

    public void DestoryModel(ConfigStoryLine command)
    {
        int id;
        OtherPlayer player;
        // The whole parameter is one model id, with no comma fields.
        if (Int32.TryParse(command.ActionParam, out id))
        {
            if (m_otherPlayerDict.TryGetValue(id, out player))
            {
                // Removing the id afterwards lets a later CreateModel reuse it without Add
                // throwing.
                player.Release(false);
                RemovePlayer(id);
            }
        }
    }

    /// <summary>
    /// Compared with the vectors SetPos and MoveAndRotate parse; a match leaves that position or
    /// rotation as it is, or for a model in MoveAndRotate takes it from the model's current state.
    /// </summary>
    private static readonly Vector3 defaultVector3 = new Vector3(4399,4399,4399);
    private void SetPos(ConfigStoryLine command)
    {
        //0：对象类型 1：对象ID 2：pos 3：rot
        string[] param = command.ActionParam.Split(',');
        // Four fields: target type, target id, position and rotation.
        if (param.Length != 4)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }

        int index = 0;
        string type = param[index++];
        int targetId;
        Int32.TryParse(param[index++], out targetId);
        Vector3 pos = StoV(param[index++], m_offsetPos);
        Vector3 rot = StoV(param[index++], m_offsetRot);

        // The type picks which dictionary or camera object is moved; the id is not used for
        // "camera" and "camera_slot", and an unknown type does nothing.
        switch (type)
        {
            case "model":
                OtherPlayer player;
                if (m_otherPlayerDict.TryGetValue(targetId, out player))
                {
                    if (pos != defaultVector3) player.position = pos;
                    if (rot != defaultVector3) player.eulerAngle = rot;
                }
                break;
            case "effect":
                EffectTimeout effect;
                if (m_effectDict.TryGetValue(targetId, out effect))
                {
                    GameObject obj = effect.gameObject;
                    if (pos != defaultVector3) obj.transform.position = pos;
                    if (rot != defaultVector3) obj.transform.eulerAngles = rot;
                }
                break;
            case "camera":
                if (m_storyCamera != null)
                {
                    // Applied at once, while MoveAndRotate moves the same targets over a duration.
                    if (pos != defaultVector3) m_storyCamera.position = pos;
                    if (rot != defaultVector3) m_storyCamera.eulerAngles = rot;
                }
                break;
            case "camera_slot":
                if (m_storyCameraSlot != null)
                {
                    if (pos != defaultVector3) m_storyCameraSlot.position = pos;
                    if (rot != defaultVector3) m_storyCameraSlot.eulerAngles = rot;
                }
                break;
            default:
                break;
        }
    }

    private void MoveAndRotate(ConfigStoryLine command)
    {
        //0：对象类型，1：对象ID 2：pos 3：rot 4：时间
        string[] param = command.ActionParam.Split(',');
        // Five fields: the four of SetPos plus a duration in seconds.
        if (param.Length != 5)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }

        int index = 0;
        string type = param[index++];
        int targetId;
        Int32.TryParse(param[index++], out targetId);
        Vector3 pos = StoV(param[index++], m_offsetPos);
        Vector3 rot = StoV(param[index++], m_offsetRot);
        float duration;
        Single.TryParse(param[index++], out duration);

        switch (type)
        {
            case "model":
                OtherPlayer player;
                if (m_otherPlayerDict.TryGetValue(targetId, out player))
                {
                    // Missing targets are filled from the model's current position, pitch and yaw,
                    // so only the given part changes over the tween.
                    if (pos == defaultVector3)
                    {
                        pos = player.position;
                    }
                    if (rot == defaultVector3)
                    {
                        rot.x = player.lastAnglePitch;
                        rot.y = player.eulerAngle.y;
                        rot.z = 0;
                    }

                    toc_fight_move msg = new toc_fight_move();
                    msg.moveState = 1;
                    msg.clientSpeed = (byte)(Vector3.Distance(pos, player.position) / duration * 10);
                    msg.time = m_pdIndex++;

                    // The move is handed to the model as tween data whose tweenTime is the
                    // command's duration.
                    TweenData data = new TweenData 
                    { 
                        type = 1,
                        pos = new float[3] { pos.x, pos.y, pos.z },
                        angleY = rot.y,
                        anglePitch = rot.x,
                        clientSpeed = -1,
                        maxSpeed = -1,
                        index = -1,
                        canBreak = false,
                        moveState = 1,
                        fakeJumpGroundData = false,
                        tweenTime = duration,
                    };
                    player.ActWithTween(data);
                }
                break;
            case "effect":
                EffectTimeout effect;
                if (m_effectDict.TryGetValue(targetId, out effect))
                {
                    GameObject obj = effect.gameObject;
                    // For effects a zero vector, not the sentinel, means no change, and the
                    // tweener components are created on first use.
                    if (pos != Vector3.zero)
                    {
                        PosTweener posT = obj.AddMissingComponent<PosTweener>();
                        // The finish handler is added only once per tweener, so repeated moves
                        // don't stack handlers; it disables the tweener when the tween ends.
                        if (posT.onFinished == null)
                        {
                            posT.AddOnFinished(() =>
                            {
                                posT.enabled = false;
                            });
                        }
                        // Enabled again on each move because its finish handler and PlayEffect's
                        // completion leave it disabled.
                        posT.enabled = true;
                        posT.TweenPos(duration, pos);
                    }
                    if (rot != Vector3.zero)
                    {
                        RotTweener rotT = obj.AddMissingComponent<RotTweener>();
                        if (rotT.onFinished == null)
                        {
                            rotT.AddOnFinished(() =>
                            {
                                rotT.enabled = false;
                            });
                        }
                        rotT.enabled = true;
                        rotT.TweenRot(duration, rot);
                    }
                }
                break;
            case "camera":
                if (m_storyCamera != null)
                {
                    if (pos != defaultVector3) m_storyCamera.MoveTo(pos, duration);
                    if (rot != defaultVector3) m_storyCamera.RotateTo(rot, duration);
                }
                break;
            case "camera_slot":
                if (m_storyCameraSlot != null)
                {
                    // Tweening the slot moves the story camera with it, since the camera is its
                    // child.
                    if (pos != defaultVector3) m_storyCameraSlotPosT.TweenPos(duration, pos);
                    if (rot != defaultVector3) m_storyCameraSlotRotT.TweenRot(duration, rot);
                }
                break;
            default:
                break;
        }
    }

    private void ShakeCamera(ConfigStoryLine command)
    {
        //震动ID
        int shakeId = Int32.Parse(command.ActionParam);
        ConfigShakeLine shakeCfg = ConfigManager.GetConfig<ConfigShake>().GetLine(shakeId);
        if (m_storyCamera != null)
        {
            m_storyCamera.StartShake(shakeCfg);
        }
    }

    private void EndStory(ConfigStoryLine command)
    {
        // Ends the story at once; the queue is cleared, so Execute's loop stops.
        EndCommand();
    }

    private void Sleep(ConfigStoryLine command)
    {
        // Pauses Execute after this command until the timer's event arrives.
        m_breakCommand = true;
        // Captured so the event is ignored if the story changes first: version 4 is captured,
        // PlayStory bumps m_storyVer to 5, and the late event carrying 4 is dropped by
        // HandleWaitingEvent.
        int curVersion = m_storyVer;
        float waitTime;
        Single.TryParse(command.ActionParam, out waitTime);
        TimerManager.SetTimeOut(waitTime, () =>
        {
            GameDispatcher.Dispatch("story_sleep_end", curVersion);
        });
    }

    private void WaitStart(ConfigStoryLine command)
    {
        string action = command.ActionParam;
        // Opens a wait block: commands up to the matching WaitEnd add their ids or names to the
        // set for this kind, and the load callbacks take them out again.
        switch (action)
        {
            case "model":
                m_waitModel = true;
                // Removed in OnPlayerJoin once the block is over and nothing is pending, or by
                // EndCommand.
                GameDispatcher.AddEventListener<BasePlayer>("player_join", OnPlayerJoin);
                break;
            case "effect":
                m_waitEffect = true;
                break;
            case "camera_ani":
                m_waitCameraAni = true;
                GameDispatcher.AddEventListener<string>("storycamera_ani_loaded", OnCameraAniLoaded);
                break;
            default:
                break;
        }
    }

    private void WaitEnd(ConfigStoryLine command)
    {
        string action = command.ActionParam;
        // Closes the block; the queue pauses only if something from it is still loading, and the
        // callback that empties the set resumes it. If everything already arrived, execution
        // continues.
        switch (action)
        {
            case "model":
                m_waitModel = false;
                if (m_waitModelSet.Count > 0)
                {
                    m_breakCommand = true;
                }
                break;
            case "effect":
                m_waitEffect = false;
                if (m_waitEffectSet.Count > 0)
                {
                    m_breakCommand = true;
                }
                break;
            case "camera_ani":
                m_waitCameraAni = false;
                if (m_waitCameraAniSet.Count > 0)
                {
                    m_breakCommand = true;
                }
                break;
            default:
                break;
        }
    }

    public void Preload(ConfigStoryLine command)
    {
        //0:模型列表，1:特效列表
        string[] param = command.ActionParam.Split(',');
        // Two fields, each a '#'-separated list: role ids looked up in ConfigItemRole, then effect
        // names; e.g. "101#102,fxA" builds three asset paths.
        if (param.Length != 2)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }
        string[] models = param[0].Split('#');
        string[] effects = param[1].Split('#');
        int modelCnt = models.Length;
        int effectCnt = effects.Length;
        string[] assetsList = new string[modelCnt + effectCnt];
        int roleId = 0;
        ConfigItemRoleLine itemRoleLine = null;
        ConfigItemRole itemRole = ConfigManager.GetConfig<ConfigItemRole>();
        for (int i = 0; i < modelCnt; i++)
        {
            if (Int32.TryParse(models[i], out roleId))
            {
                itemRoleLine = itemRole.GetLine(roleId);
                // An unparsable id or missing role leaves a null entry at that index of
                // assetsList.
                if (itemRoleLine != null)
                {   
                    assetsList[i] = PathHelper.GetRolePrefabPath(itemRoleLine.OPModel);
                }
            }
            else
            {
                Logger.Error("Preload Role Err index=" + i + "  models=" + models[i]);
            }
        }
        for (int i = 0; i < effectCnt; i++)
        {
            assetsList[i + modelCnt] = PathHelper.GetEffectPrefabPath(effects[i]);
        }
        int curVersion = m_storyVer;
        // Pauses whatever was loaded; the LoadMulti completion resumes with the captured version.
        m_breakCommand = true;
        ResourceManager.LoadMulti(assetsList, null, delegate()
        {
            GameDispatcher.Dispatch("story_sleep_end", curVersion);
        });
    }

    public void AddCameraAni(ConfigStoryLine command)
    {
        //0：动画列表
        string[] param = command.ActionParam.Split(',');
        if (param.Length == 0)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }

        if (m_storyCamera == null)
        {
            Logger.Error("StoryCamera is Null! id=" + command.ID);
            return;
        }

        // Each name is handed to StoryCamera; inside a wait block, OnCameraAniLoaded clears it
        // when "storycamera_ani_loaded" reports that name.
        foreach (string aniName in param)
        {
            if (m_waitCameraAni)
            {
                m_waitCameraAniSet.Add(aniName);
            }
            m_storyCamera.AddAni(aniName);
        }
    }

    public void PlayCameraAni(ConfigStoryLine command)
    {
        //0：动画列表 1：是否等待
        string[] param = command.ActionParam.Split(',');
        // Two fields: one animation name and a wait flag, where only 1 waits.
        if (param.Length !=2 )
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }

        if (m_storyCamera == null)
        {
            Logger.Error("StoryCamera is Null! id=" + command.ID);
            return;
        }
        int index = 0;
        string aniName = param[index++];
        int wait = 0;
        Int32.TryParse(param[index++], out wait);
        m_storyCamera.PlayAni(aniName);
        if (wait == 1)
        {
            // The pause lasts GetAniTime(aniName) seconds, then resumes with the captured version
            // as Sleep does.
            m_breakCommand = true;
            int curVersion = m_storyVer;
            float aniTime = m_storyCamera.GetAniTime(aniName);
            TimerManager.SetTimeOut(aniTime, () =>
            {
                GameDispatcher.Dispatch("story_sleep_end", curVersion);
            });
            
        }
    }

    public void SetOffset(ConfigStoryLine command)
    {
        //0：pos偏移，1：rot偏移
        string[] param = command.ActionParam.Split(',');
        if (param.Length != 2)
        {
            Logger.Error("StoryManager Command Length err! id=" + command.ID);
            return;
        }
        if (m_storyCamera == null)
        {
            Logger.Error("StoryCamera is Null! id=" + command.ID);
            return;
        }
        int index = 0;
        // The new offset is the parsed vector plus the old one, so offsets add up: old (1,0,0) and
        // "2#0#0" give (3,0,0), and an empty field keeps the old value.
        m_offsetPos = StoV(param[index++], m_offsetPos);
        m_offsetRot = StoV(param[index++], m_offsetRot);
    }

    /// <summary>
    /// Starts a story by id. CleanCommand runs first, so the previous story's models and effects
    /// are released and its version is bumped. Timers or loads still pending from that story then
    /// fail the version check in HandleWaitingEvent. If the config has no commands and a story was
    /// playing, cameras, UI and input are handed back before it returns.
    /// </summary>
    public void PlayStory(int storyID)
    {
        // Read before CleanCommand, which sets m_isPlaying to false.
        bool wasPlaying = m_isPlaying;
        CleanCommand();
        m_storyId = storyID;
        // The previous queue was already cleared by CleanCommand; this replaces it with the
        // config's commands for the new id.
        m_commandQueue = ConfigManager.GetConfig<ConfigStory>().GetStoryCommand(m_storyId);
        if (m_commandQueue == null || m_commandQueue.Count == 0)
        {
            if (wasPlaying) EndCommand();
            return;
        }

        // Camera and input takeover happens only when there are commands to run.
        m_storyCamera.enableCamera = true;
        m_isPlaying = true;
        if (SceneCamera.singleton != null)
        {
            m_storyCameraSlot.ResetLocal();
            m_storyCamera.Reset();
            // The story camera starts at the scene camera's pose; the slot and camera are reset
            // first so that pose is not added to an earlier story's offset.
            m_storyCamera.position = SceneCamera.singleton.position;
            m_storyCamera.eulerAngles = SceneCamera.singleton.eulerAngles;
            SceneCamera.singleton.enableCamera = false;
        }
        // Both camera flags are set only for a living main player; otherwise a watching spectator
        // gets just the main-camera flag.
        if (MainPlayer.singleton != null && MainPlayer.singleton.isAlive)
        {
            MainPlayer.singleton.ForbidMainCam = true;
            MainPlayer.singleton.ForbidSceneCam = true;
        }
        else if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
        {
            FPWatchPlayer.singleton.ForbidMainCam = true;
        }
        if (MainPlayerControlInputReceiver.singleton != null)
        {
            MainPlayerControlInputReceiver.singleton.enabled = false;
        }
        UIManager.m_uiCamera.enabled = false;
        // Runs commands in this call until one pauses, the story ends or the queue empties.
        Execute();
    }

    public void EndStoryForce()
    {
        EndCommand();
    }

    private void HandleWaitingEvent(int version)
    {
        // Ignored after destruction, for a version from another story, or when nothing is paused,
        // so a second event for the same pause does nothing.
        if (m_released || m_storyVer != version || !m_breakCommand) return;

        m_breakCommand = false;
        // With no commands left nothing runs; cameras and input stay with the story until
        // EndCommand is reached.
        if (m_commandQueue.Count > 0)
        {
            Execute();
        }
    }

    /// <summary>
    /// Each joined player clears its id. Once nothing is pending and WaitEnd has been reached, the
    /// listener is removed and a queue paused by the wait resumes.
    /// </summary>
    private void OnPlayerJoin(BasePlayer bp)
    {
        int id = bp.PlayerId;
        bool waited = m_waitModelSet.Contains(id);
        if (waited)
        {
            m_waitModelSet.Remove(id);
        }
        if (m_waitModelSet.Count == 0 && !m_waitModel)
        {
            GameDispatcher.RemoveEventListener<BasePlayer>("player_join", OnPlayerJoin);
            // Dispatches only if this join was awaited, so an unrelated player joining cannot
            // resume the queue.
            if (waited) GameDispatcher.Dispatch("story_sleep_end", m_storyVer);
        }
    }

    /// <summary>
    /// Dispatches only when the last awaited effect arrives after WaitEnd has paused the queue.
    /// </summary>
    private void OnEffectCreate(int id)
    {
        bool waited = m_waitEffectSet.Contains(id);
        if (waited)
        {
            m_waitEffectSet.Remove(id);
        }
        // A creation before WaitEnd only shrinks the set, and WaitEnd then finds it empty and does
        // not pause.
        if (waited && !m_waitEffect && m_waitEffectSet.Count == 0)
        {
            GameDispatcher.Dispatch("story_sleep_end", m_storyVer);
        }
    }

    private void OnCameraAniLoaded(string aniName)
    {
        bool waited = m_waitCameraAniSet.Contains(aniName);
        if (waited)
        {
            m_waitCameraAniSet.Remove(aniName);
        }
        // As in OnPlayerJoin, the listener stays until the block has ended and every awaited name
        // has loaded.
        if (m_waitCameraAniSet.Count == 0 && !m_waitCameraAni)
        {
            GameDispatcher.RemoveEventListener<string>("storycamera_ani_loaded", OnCameraAniLoaded);
            if (waited) GameDispatcher.Dispatch("story_sleep_end", m_storyVer);
        }
    }

    public void Execute()
    {
        while (m_commandQueue.Count > 0)
        {
            ConfigStoryLine command = m_commandQueue.Peek();
            // Removed before it runs, so a command that throws or pauses is not run again on
            // resume.
            m_commandQueue.Dequeue();
            try
            {
                ExcuteCommand(command);
            }
            catch(Exception ex)
            {
                //防止出现结束播放时，本地代码继续读取剧情数据的情况
                Logger.Error(ex.ToString());
                // Any handler exception ends the whole story and gives cameras and input back.
                EndCommand();
                break;
            }

            // A pause leaves the remaining commands in the queue for HandleWaitingEvent.
            if (m_breakCommand)
            {
                break;
            }
            //防止结束了当前剧情，然后重新播放了一段新的剧情，
            //新剧情的命令id通常比较小，防止本地代码继续读取了新的剧情Id,跳出当前循环。
            if (m_curCommandId > command.ID)
            {
                return;
            }
        }
    }

    private void ExcuteCommand(ConfigStoryLine command)
    {
        PrintCommand(command);
        // Set before the handler runs, so if the handler causes other commands to run, Execute
        // sees their ID instead.
        m_curCommandId = command.ID;
        string sound = command.Sound;
        if (!String.IsNullOrEmpty(sound))
        {
            // The sound plays even when the action turns out to be unknown.
            m_kSP.PlayOneShot(sound);
        }
        string action = command.Action;
        Action<ConfigStoryLine> handle;
        // An unknown action is logged and skipped rather than thrown, so the rest of the queue
        // still runs.
        if (m_commandHandle.TryGetValue(action, out handle))
        {
            if (handle != null)
            {
                handle(command);
            }
        }
        else
        {
            Logger.Error("ExcuteCommand err!! command id=" + command.ID + "  command action=" + action);
        }
    }

    private void CleanCommand()
    {
        if (m_commandQueue != null)
        {
            // The queue is null before the first story.
            m_commandQueue.Clear();
        }
        foreach (OtherPlayer player in m_otherPlayerDict.Values)
        {
            // Releases and forgets every story model and effect; cameras, UI and input are left to
            // EndCommand or PlayStory.
            player.Release(false);
        }
        foreach (EffectTimeout effect in m_effectDict.Values)
        {
            effect.Release();
        }
        m_otherPlayerDict.Clear();
        m_effectDict.Clear();

        m_storyId = -1;
        // Every clean gets a new version, so timers and loads started by earlier commands no
        // longer resume anything.
        m_storyVer++;
        m_isPlaying = false;
        m_breakCommand = false;

        m_waitModel = false;
        m_waitModelSet.Clear();
        m_waitEffect = false;
        m_waitEffectSet.Clear();
        m_waitCameraAni = false;
        m_waitCameraAniSet.Clear();
    }

    private void EndCommand()
    {
        CleanCommand();
        // Zero makes an Execute loop still running return after its current command.
        m_curCommandId = 0;

        // Drops a model wait listener left over from a block that never finished.
        GameDispatcher.RemoveEventListener<BasePlayer>("player_join", OnPlayerJoin);
        m_storyCamera.enableCamera = false;
        UIManager.m_uiCamera.enabled = true;
        if (SceneCamera.singleton != null)
        {
            SceneCamera.singleton.enableCamera = true;
        }
        // Unlike PlayStory, the flags are cleared for any main player, alive or not.
        if (MainPlayer.singleton != null)
        {
            MainPlayer.singleton.ForbidMainCam = false;
            MainPlayer.singleton.ForbidSceneCam = false;
        }
        else if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
        {
            FPWatchPlayer.singleton.ForbidMainCam = false;
        }
        if (MainPlayerControlInputReceiver.singleton != null)
        {
            MainPlayerControlInputReceiver.singleton.enabled = true;
        }
    }

    private void PrintCommand(ConfigStoryLine command)
    {
        Logger.Log("PrintCommand id=" + command.ID + " story=" + command.StoryID +
            " action=" + command.Action + "  param=" + command.ActionParam + "  sound=" + command.Sound);
    }

    /// <summary>
    /// Parses "x#y#z" and adds offset: "1#2#3" with offset (0,1,0) gives (1,3,3); an empty string
    /// or a count other than three parts gives just the offset, and a part that fails to parse
    /// counts as 0.
    /// </summary>
    private static Vector3 StoV(string s, Vector3 offset = default(Vector3))
    {
        Vector3 result = Vector3.zero;
        if (!String.IsNullOrEmpty(s))
        {
            string[] parts = s.Split('#');
            if (parts.Length == 3)
            {
                Single.TryParse(parts[0], out result.x);
                Single.TryParse(parts[1], out result.y);
                Single.TryParse(parts[2], out result.z);
            }
        }
        return result + offset;
    }
}
