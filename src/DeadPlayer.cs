/*
 * Keeps one corpse model for a dead player. After SetData supplies the data, Show loads the role
 * prefab for that model, places it on the ground under the death position facing the recorded
 * direction, and plays the death animation. Show compares the current data with the previous one,
 * so a model of the same name that has already loaded is moved and reused instead of loaded again.
 * A hidden model is parked under the scene's reclaim root rather than destroyed. doDying turns the
 * corpse into a rescue point with a trigger, a countdown tip and an effect, and HideRescue and
 * ShowDyingDrectionTip switch those parts off or between tip states.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DeadPlayer : Singleton<DeadPlayer>
{
    /// <summary>
    /// Seconds given to the countdown tip. doDying reads it from the game rule config on every
    /// call, so it stays zero until the first call.
    /// </summary>
    private int RESCUE_WAIT_TIME_SEC;

    private GameObject m_go;
    private Transform m_trans;
    private Animator m_kAnimator;
    protected Transform m_transSceneCameraSlot;

    /// <summary>
    /// m_kData describes the corpse to show. m_kDataPre holds whatever was current before the last
    /// SetData, and Show's reuse test reads it.
    /// </summary>
    private PlayerDeadCameraSwitchData m_kData;
    private PlayerDeadCameraSwitchData m_kDataPre;

    //dmm model
    private SphereCollider spCollider;
    private GameObject goDyingEffect;

    /// <summary>
    /// Child of the corpse that holds the rescue trigger collider, the PointTriggerEvent, the
    /// countdown tip and the help effect. It is switched on and off between deaths rather than
    /// rebuilt.
    /// </summary>
    private GameObject goDyingGameObject;
    private UIRescueTip uiDirectionTip;
    private UIThroughTheWall rescuingTip;

    //dmm model
    private Action funcCallBack;

    /// <summary>
    /// Whether the corpse should be visible. A prefab that finishes loading after Hide has set this
    /// to false is parked hidden instead of shown.
    /// </summary>
    private bool m_show;

    public DeadPlayer()
    {

    }

    /// <summary>
    /// Destroys the corpse and its help effect and drops the animator and any deferred doDying.
    /// m_kData is kept, so a later Show still knows which model to load.
    /// </summary>
    public void Release()
    {
        ResourceManager.Destroy(m_go);
        ResourceManager.Destroy(goDyingEffect);
        this.funcCallBack = null;
        this.goDyingEffect = null;
        this.m_go = null;
        this.m_kAnimator = null;
    }

    /// <summary>
    /// The current data moves into m_kDataPre before the new data is stored. Show's same-model test
    /// therefore always compares against the data from the call before the latest one.
    /// </summary>
    public void SetData(PlayerDeadCameraSwitchData data)
    {
        m_kDataPre = m_kData;
        m_kData = data;
    }

    /// <summary>
    /// Loads the OP model before any death, so that a later Show of that same model can skip the
    /// load. It runs only when the main player config asks for that model.
    /// </summary>
    public void PreInstantiate()
    {
        if(MainPlayer.singleton != null && MainPlayer.singleton.configData != null && MainPlayer.singleton.IsShowOPModel())
        {
            // The model name is captured now, so the callback can tell whether the configured
            // model changed while the prefab was loading.
            PlayerDeadCameraSwitchData data = new PlayerDeadCameraSwitchData();
            data.model = MainPlayer.singleton.configData.OPModel;
            string strPath = MainPlayer.singleton.GetMPOPPrefabPath();

            ResourceManager.LoadBattlePrefab(strPath, delegate (GameObject go, uint crc)
            {
                if (go == null)
                {
                    return;
                }

                // If death data arrived while this load was pending, that data owns the corpse
                // slot and the preloaded prefab is destroyed.
                if (m_kData != null)
                {
                    ResourceManager.Destroy(go);
                    return;
                }

                // The config is checked again because it can change during the asynchronous load.
                if(MainPlayer.singleton != null && MainPlayer.singleton.configData != null && MainPlayer.singleton.IsShowOPModel())
                {
                    data.isLoaded = true;
                    if (data.model == MainPlayer.singleton.configData.OPModel)
                    {
                        // On a match the preloaded model becomes the current data and is parked
                        // hidden. The next SetData then moves this data into m_kDataPre, where
                        // Show's same-model test can pick it up.
                        SetGO(go);
                        SetData(data);
                        Active(false);
                        return;
                    }
                    
                }
                else
                {
                    ResourceManager.Destroy(go);
                }
                
            }
            , EResType.Battle, false, false);
        }
    }

    /// <summary>
    /// Shows the corpse for m_kData and reports through funLoaded. On reuse funLoaded runs at once;
    /// otherwise it runs from the load callback. A failed load or a model mismatch returns without
    /// calling it.
    /// </summary>
    public void Show(Action<bool> funLoaded)
    {
        m_show = true;
        //Same Model
        if (m_go != null && m_kDataPre != null && String.Equals(m_kDataPre.model, m_kData.model) && m_kDataPre.isLoaded)
        {
            Active(true);
            m_go.transform.position = SceneManager.GetGroundPoint(m_kData.pos);
            m_go.transform.forward = m_kData.face;
            this.PlayDeadAni();

            if (funLoaded != null)
            {
                funLoaded(true);
            }
        }
        else
        {
            // The old model is destroyed before the load, so it can't stay on screen under the new
            // data.
            ResourceManager.Destroy(m_go);
            m_go = null;
            m_kAnimator = null;

            string strPath = PathHelper.GetRolePrefabPath(m_kData.model);
            
            ResourceManager.LoadBattlePrefab(strPath, delegate (GameObject go, uint crc)
            {
                if (go == null)
                {
                    Logger.Error("Load DeadPlayer strPath:" + strPath + "    fail");
                    return;
                }

                // SetData can replace m_kData while this load is pending, so a prefab whose name
                // no longer matches the current model is destroyed.
                string dieModle = GameObjectHelper.GetNameWithoutClone(go.name);
                if ( dieModle != m_kData.model)
                {
                    ResourceManager.Destroy(go);
                    return;
                }

                // isLoaded lets a later Show reuse this object once this data has become
                // m_kDataPre.
                m_kData.isLoaded = true;
                CallBack(go, crc, funLoaded);
            }
            , EResType.Battle, false, false);
        }
    }

    /// <summary>
    /// Adopts a loaded prefab as the corpse. It makes sure a camera slot child exists and disables
    /// any CharacterController so the body stops acting as one. It also turns off root motion, so
    /// the death animation can't move the body away from the position that was set.
    /// </summary>
    private void SetGO(GameObject go)
    {
        m_go = go;
        m_trans = go.transform;
        m_transSceneCameraSlot = GameObjectHelper.CreateChildIfNotExisted(go.transform, "Slot_SceneCamera").transform;

        CharacterController cc = go.GetComponent<CharacterController>();
        if (cc != null)
        {
            cc.enabled = false;
        }

        m_kAnimator = GameObjectHelper.GetComponent<Animator>(go);
        m_kAnimator.applyRootMotion = false;
    }

    /// <summary>
    /// Completes a load. The prefab is adopted even if Hide ran in the meantime, but in that case
    /// it is parked hidden and funLoaded is not called.
    /// </summary>
    private void CallBack(GameObject go, uint crc, Action<bool> funLoaded)
    {
        if (go == null && funLoaded != null)
        {
            funLoaded(false);
            return;
        }

        SetGO(go);
        if (m_show == false)
        {
            Active(false);
            return;
        }

        // The corpse snaps to the ground point below the recorded death position.
        m_trans.position = SceneManager.GetGroundPoint(m_kData.pos);
        m_trans.forward = m_kData.face;

        PlayDeadAni();
        if (funLoaded != null)
        {
            funLoaded(true);
        }
    }

    public void Hide()
    {
        m_show = false;
        Active(false);
    }

    /// <summary>
    /// Sets the weights of animator layers 1 and 2 to zero and restarts the death state from time 0
    /// on the default layer. If doDying was deferred because no model existed yet, it then runs
    /// once here.
    /// </summary>
    private void PlayDeadAni()
    {
        m_kAnimator.SetLayerWeight(1, 0f);
        m_kAnimator.SetLayerWeight(2, 0f);
        Logger.Log("model:" + m_kData.model + "    gameObject:" + m_go.name + "   m_kData.deadAni:" + m_kData.deadAni);
        m_kAnimator.Play(m_kData.deadAni, -1, 0f);

        if (funcCallBack != null)
        {
            funcCallBack();
            funcCallBack = null;
        }
    }

    /// <summary>
    /// Parks or releases the corpse. When hiding, it first asks the scene camera to drop its parent
    /// if the camera slot has exactly one child. It then moves the body under the reclaim root at
    /// local origin.
    /// </summary>
    private void Active(bool value)
    {
        if (m_go == null)
        {
            return;
        }

        if(value == false)
        {
            if((m_transSceneCameraSlot != null) && (m_transSceneCameraSlot.childCount == 1) )
            {
                SceneCamera.singleton.SetParent(null, false);
            }
            m_trans.SetParent(SceneManager.singleton.reclaimRoot);
            m_trans.localPosition = Vector3.zero;
        }
        else
        {
            m_trans.SetParent(null);
        }
        // The animator runs only while the corpse is shown.
        m_kAnimator.enabled = value;
    }

    /// <summary>
    /// True when the body is parked under the reclaim root, which is the hidden state. False when
    /// no model exists.
    /// </summary>
    public bool isActive
    {
        get
        {
            if (m_trans == null)
            {
                return false;
            }

            return m_trans.parent == SceneManager.singleton.reclaimRoot;
        }
    }

    public Transform sceneCameraSlot
    {
        get
        {
            return m_transSceneCameraSlot;
        }
    }

    public Vector3 diePos
    {
        get
        {
            return m_kData.pos;
        }
    }

    public Vector3 dirForward
    {
        get
        {
            return m_kData.face;
        }
    }

    public GameObject gameObject
    {
        get
        {
            return m_go;
        }
    }

    /// <summary>
    /// Needs a model to be in place. Without one, the call stores itself in funcCallBack and
    /// PlayDeadAni runs it after the death animation starts.
    /// </summary>
    public void doDying()
    {
        if (this.m_go == null)
        {
            this.funcCallBack = doDying;
            return;
        }

        ConfigGameRule configGameRule = ConfigManager.GetConfig<ConfigGameRule>();
        ConfigGameRuleLine configGameRuleLine = configGameRule.GetLine(WorldManager.singleton.gameRule);
        this.RESCUE_WAIT_TIME_SEC = configGameRuleLine.RescueWaitTime;

        // The child is first looked up by name, so a model reused from an earlier death doesn't
        // get a second copy.
        if (goDyingGameObject == null)
        {
            Transform t = this.m_trans.Find("goDyingGameObject");
            if (t == null)
            {
                this.goDyingGameObject = new GameObject("goDyingGameObject");
                this.goDyingGameObject.transform.SetParent(m_trans, false);    
            }
            else
            {
                goDyingGameObject = t.gameObject;
            }
        }
        else
        {
            ExtendFuncHelper.TrySetActive(goDyingGameObject, true);
        }
        if (this.uiDirectionTip != null)
        {
            this.uiDirectionTip.enabled = true;

            uiDirectionTip.ForceHide(false);
            uiDirectionTip.ShowDownTimer(RESCUE_WAIT_TIME_SEC);
        }
        else
        {
            // The tip is built only after the sprite has loaded. The callback quits if the corpse
            // or its dying child has gone away in the meantime.
            ResourceManager.LoadSprite("Battle", "plus", delegate (Sprite sp)
            {
                if (m_go == null || this.goDyingGameObject == null)
                {
                    return;
                }
                this.uiDirectionTip = ExtendFuncHelper.AddMissingComponent<UIRescueTip>(this.goDyingGameObject);
                this.uiDirectionTip.SetTipSprite(sp, true, null);
                this.uiDirectionTip.SetPosAndScale(new Vector3(0f, 100f, 0f), new Vector3(1.5f, 1.5f, 1f), new Vector3(0, 1.5f, 0));
                this.uiDirectionTip.SetPosAndScale2(new Vector3(-28f, 420f, 0), new Vector3(48f, 420f, 0), new Vector3(6f, 6f, 1f));
                uiDirectionTip.ShowDownTimer(RESCUE_WAIT_TIME_SEC);
            });
        }

        // An existing effect means this setup already ran on an earlier death, so only the effect
        // is switched back on.
        if (this.goDyingEffect != null)
        {
            ExtendFuncHelper.TrySetActive(goDyingEffect, true);
        }
        else
        {
            this.spCollider = ExtendFuncHelper.AddMissingComponent<SphereCollider>(this.goDyingGameObject);
            // A trigger sphere of radius 1, centred 0.5 above the child, senses overlap around the
            // body without blocking movement.
            spCollider.center = new Vector3(0, 0.5f, 0);
            spCollider.radius = 1.0f;
            spCollider.isTrigger = true;

            PointTriggerEvent pointTriggerEvent = ExtendFuncHelper.AddMissingComponent<PointTriggerEvent>(this.goDyingGameObject);
            pointTriggerEvent.type = "Rescue";
            string strPath = "Effect/help";
            ResourceManager.LoadBattlePrefab(strPath, delegate (GameObject go, uint crc) {

                if (go == null || m_go == null)
                {
                    return;
                }
                this.goDyingEffect = go;
                go.transform.SetParent(this.goDyingGameObject.transform, false);
            }
            , EResType.Battle, false, false);
        }
    }

    /// <summary>
    /// False stops an existing rescuing tip. True creates the tip on first use and plays the
    /// rescuing sprite 1.2 above the dying child at four times its scale.
    /// </summary>
    private void playRescuingTip(bool isShow)
    {
        if (!isShow)
        {
            if (rescuingTip != null)
            {
                rescuingTip.stop();
            }
            return;
        }
        else
        {
            if (rescuingTip == null)
            {
                rescuingTip = UIThroughTheWall.createUI();
            }
            ThroughTheWallProp prop = new ThroughTheWallProp();
            prop.isTweenPos = true;
            prop.imgProp = new RectTransformProp();
            prop.imgProp.scale = new Vector3(4f, 4f, 1f);
            rescuingTip.play("Battle", "rescuing", this.goDyingGameObject.transform, new Vector3(0, 1.2f, 0), prop);
        }
    }

    /// <summary>
    /// Ends the rescue state. It disables the countdown tip, stops the rescuing tip, deactivates
    /// the effect and the dying child, and parks the corpse. It does nothing when no model exists.
    /// </summary>
    public void HideRescue()
    {
        if(this.m_go == null)
        {
            return;
        }
        if (this.uiDirectionTip != null)
        {
            this.uiDirectionTip.enabled = false;
        }
        playRescuingTip(false);

        if (this.goDyingEffect != null)
        {
            ExtendFuncHelper.TrySetActive(goDyingEffect, false);
        }
        if (this.goDyingGameObject != null)
        {
            ExtendFuncHelper.TrySetActive(goDyingGameObject, false);
        }
        Active(false);
    }

    /// <summary>
    /// Switches between the two tips. When isShow is true, the countdown tip is shown with sec
    /// seconds and the rescuing tip is stopped. When false, the countdown tip is hidden with a
    /// timer of sec and the rescuing tip plays instead.
    /// </summary>
    public void ShowDyingDrectionTip(bool isShow, int sec = 0)
    {
        if (this.m_go == null)
        {
            return;
        }

        if (this.uiDirectionTip != null)
        {
            uiDirectionTip.ForceHide(!isShow);
            uiDirectionTip.ShowSprites(isShow);
            uiDirectionTip.ShowDownTimer(sec);
        }

        playRescuingTip(!isShow);
    }

}
