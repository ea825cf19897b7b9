/*
 * Builds and drives a free-flying spectator body. LoadRes creates, once, a GameObject with a small
 * CharacterController, a FreeViewPlayerController, a pitch-carrying camera slot child and a center
 * child. Run moves the scene camera onto the slot without changing its view, splitting its
 * rotation into yaw on the root and pitch on the slot. The controller moves the body through Move,
 * and the two look methods rotate it with pitch kept within -90..90 degrees. Each constructed
 * instance replaces the static singleton.
 */
using UnityEngine;

public class FreeViewPlayer
{
    public static FreeViewPlayer singleton;

    GameObject m_go;
    CharacterController m_characterCtrler;
    FreeViewPlayerController m_playerController;
    Transform m_trans;
    Transform m_cameraSlot;
    Transform m_center;

    bool m_isRuning;

    public FreeViewPlayer()
    {
        singleton = this;
    }

    public void LoadRes()
    {
        // The objects are built only on the first call; later calls just reset the camera slot,
        // whose pitch AttachCamera then sets again.
        if (m_go == null)
        {
            m_go = new GameObject("FreeViewPlayer");
            m_trans = m_go.transform;
            m_cameraSlot = new GameObject("CameraSlot").transform;
            m_center = new GameObject("Center").transform;

            m_characterCtrler = m_go.AddMissingComponent<CharacterController>();
            // A tiny capsule lets the body pass through narrow gaps while still colliding.
            m_characterCtrler.height = 0.1f;
            m_characterCtrler.radius = 0.1f;

            m_playerController = m_go.AddMissingComponent<FreeViewPlayerController>();
            // Binding happens before Run, so the controller's Update has a player to move.
            m_playerController.BindPlayer(this);

            m_cameraSlot.SetParent(m_trans);
            m_cameraSlot.ResetLocal();

            m_center.SetParent(m_trans);
            m_center.ResetLocal();

            m_go.layer = GameSetting.LAYER_VALUE_FREEVIEW_PLAYER;
        }
        else
        {
            m_cameraSlot.ResetLocal();
        }
    }

    public void Run()
    {
        m_isRuning = true;
        // AttachCamera needs the transforms that LoadRes creates, so the order matters.
        LoadRes();
        AttachCamera();
        m_playerController.Run();
    }

    void AttachCamera()
    {
        // The camera's rotation is split between the two transforms: euler (20, 135, 0) puts (20,
        // 0, 0) on the slot and (0, 135, 0) on the root. SetParent with true keeps the camera's
        // world pose, so the view does not jump.
        m_trans.position = SceneCamera.singleton.position;
        m_cameraSlot.localEulerAngles = new Vector3(SceneCamera.singleton.eulerAngles.x, 0, 0);
        m_trans.localEulerAngles = new Vector3(0, SceneCamera.singleton.eulerAngles.y, 0);
        SceneCamera.singleton.SetParent(m_cameraSlot,true);
        GameDispatcher.Dispatch<bool>("ui_setcrosshairvisible", true);
    }

    public void Stop()
    {
        m_isRuning = false;
        // Stop only stops input handling; the camera stays parented to the slot.
        m_playerController.Stop();
    }

    public void Move(Vector3 vec3Move)
    {
        m_characterCtrler.Move(vec3Move);
    }

    public void TouchLookRotate(float pitch, float yaw)
    {
        Vector3 localEuler = m_cameraSlot.localEulerAngles;
        localEuler += new Vector3(pitch, 0);
        // localEulerAngles is read as 0..360, so for example 350 becomes -10 before clamping to
        // -90..90.
        if (localEuler.x > 180)
        {
            localEuler.x -= 360;
        }
        else if (localEuler.x < -180)
        {
            localEuler.x += 360;
        }
        localEuler.x = Mathf.Clamp(localEuler.x, -90, 90);
        m_cameraSlot.localEulerAngles = localEuler;
        // Yaw accumulates on the root without limit; Y and Z on the slot keep their previous
        // values.
        m_trans.localEulerAngles += new Vector3(0, yaw);
    }

    public void KeyboardLookRotate(float xDelta, float yDelta)
    {
        if (xDelta == 0 && yDelta == 0)
        {
            return;
        }
        Vector3 localEuler = m_cameraSlot.localEulerAngles;
        // yDelta is subtracted, so a positive value lowers the X angle, which tilts the view
        // upward.
        float nPitch = localEuler.x - yDelta;
        if (nPitch > 180)
        {
            nPitch -= 360;
        }
        else if(nPitch<-180)
        {
            nPitch += 360;
        }
        if (nPitch > 90)
        {
            nPitch = 90;
        }
        else if (nPitch < -90)
        {
            nPitch = -90;
        }
        // Y and Z are written as zero here, unlike TouchLookRotate, which keeps them.
        m_cameraSlot.localEulerAngles = new Vector3(nPitch,0);
        // Rotates about the root's local up axis; the root carries only yaw.
        m_trans.Rotate(Vector3.up, xDelta);
    }

    public bool isRuning
    {
        get
        {
            return m_isRuning;
        }
    }

    public Transform cameraSlot
    {
        get
        {
            return m_cameraSlot;
        }
        set
        {
            m_cameraSlot = value;
        }
    }

    public Transform center
    {
        get
        {
            return m_center;
        }
        set
        {
            m_center = value;
        }
    }

    public Transform transform
    {
        get
        {
            return m_trans;
        }
        set
        {
            m_trans = value;
        }
    }

    public GameObject gameObject
    {
        get
        {
            return m_go;
        }
        set
        {
            m_go = value;
        }
    }

    /// <summary>
    /// Assigning a controller here does not bind it; only the one created in LoadRes is bound.
    /// </summary>
    public FreeViewPlayerController playerController
    {
        get
        {
            return m_playerController;
        }
        set
        {
            m_playerController = value;
        }
    }
}
