/*
 * Turns movement input into CharacterController moves for the free-view body. Run subscribes to
 * "input_move" events, which store a pressed flag, and Update moves the body each frame while that
 * flag is true. Direction comes from the keyboard receiver, relative to the camera slot and root.
 * When that gives nothing, it comes from the battle panel's stick. GetSpeed supplies the speed.
 * Look input is passed straight to FreeViewPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeViewPlayerController : MonoBehaviour
{
    FreeViewPlayer m_kPlayer;

    /// <summary>
    /// Flags keyed by event name; only "input_move" is used in this class.
    /// </summary>
    protected Dictionary<string, bool> m_dicCtrlMark = new Dictionary<string, bool>();

    float m_moveSpeed;

    public void BindPlayer(FreeViewPlayer player)
    {
        m_kPlayer = player;
    }

    public void Run()
    {
        GameDispatcher.AddEventListener<bool>("input_move",OnMoveKey);
    }

    public void Stop()
    {
        // Unsubscribing leaves the stored flag at its last value.
        GameDispatcher.RemoveEventListener<bool>("input_move", OnMoveKey);
    }

    public void Release()
    {
        GameDispatcher.RemoveEventListener<bool>("input_move", OnMoveKey);
    }

    private void SetCtrlMark(string strType, bool bValue)
    {
        if (!m_dicCtrlMark.ContainsKey(strType))
            m_dicCtrlMark.Add(strType, bValue);
        else
            m_dicCtrlMark[strType] = bValue;
    }

    private bool GetCtrlMark(string strType)
    {
        // A missing key is inserted as false, so unknown flags read as not pressed.
        if (!m_dicCtrlMark.ContainsKey(strType))
        {
            m_dicCtrlMark.Add(strType, false);
        }
        return m_dicCtrlMark[strType];
    }

    public Vector3 GetMoveDir()
    {
        if (m_kPlayer == null || m_kPlayer.transform == null)
        {
            return Vector3.zero;
        }
        Vector3 dir = Vector3.zero;

        Transform trans = m_kPlayer.transform;
        if (MainPlayerControlInputReceiver.singleton != null && MainPlayerControlInputReceiver.singleton.enabled)
        {
            // Forward and back follow the slot's full forward vector, including its vertical part,
            // so looking up while pressing forward climbs. Forward wins over back, and left wins
            // over right. Strafing uses the root's axes.
            dir += MainPlayerControlInputReceiver.singleton.moveForward ?
                m_kPlayer.cameraSlot.forward
                : MainPlayerControlInputReceiver.singleton.moveBack ?
                -m_kPlayer.cameraSlot.forward : Vector3.zero;
            dir += MainPlayerControlInputReceiver.singleton.moveLeft ?
                trans.localToWorldMatrix.MultiplyVector(Vector3.left)
                : MainPlayerControlInputReceiver.singleton.moveRight ?
                trans.localToWorldMatrix.MultiplyVector(Vector3.right) : Vector3.zero;
        }
        // The stick is used only when the keys produce no direction. Its vector is turned by the
        // root's rotation, and its forward component is scaled by the slot's vertical look. For
        // example, stick (0, 0, 1) with slot forward.y 0.5 adds 0.5 upward.
        if (dir == Vector3.zero && UIManager.HasPanel<PanelBattle>())
        {
            Vector3 stickDir = UIManager.GetPanel<PanelBattle>().GetMoveDir();
            dir = trans.localToWorldMatrix.MultiplyVector(stickDir);
            dir += new Vector3(0, m_kPlayer.cameraSlot.forward.y * stickDir.z, 0);
        }
        // Normalizing keeps diagonal and climbing moves at the same speed; a zero vector stays
        // zero.
        dir.Normalize();
        return dir;
    }
    private float GetSpeed(Vector3 vec3MoveDir)
    {
        float speed = 0f;
        // Each named direction gives 6 units per second; any other result from GetDir gives 0, so
        // the body does not move.
        string strDir = VectorHelper.GetDir(m_kPlayer.transform.forward, Vector3.Normalize(vec3MoveDir));
		switch (strDir)
		{
		case "forward":
			speed = 6;
			break;
		case "back":
			speed = 6;
			break;
		case "left":
		case "right":
			speed = 6;
			break;
		}
        m_moveSpeed = speed;
        return speed;
    }
    void Update()
    {
        if (m_kPlayer != null)
        {
            OnMoveKeyPressUpdate();
        }
    }

    private void OnMoveKey(bool keyDown)
    {
        if (m_kPlayer != null)
        {
            SetCtrlMark("input_move", keyDown);
        }
    }

    private void OnMoveKeyPressUpdate()
    {
        bool bMove = GetCtrlMark("input_move");
        if (!bMove)
        {
            // No movement until an "input_move" event with true arrives; it continues until one
            // with false arrives.
            return; ;
        }
        Vector3 vecMoveDir = GetMoveDir();
        float speedRate = 1f;
        float fspeed = 0f;
        fspeed = GetSpeed(vecMoveDir) * speedRate;
        // Distance per frame is speed times smoothDeltaTime; for example, 6 × 0.02 s = 0.12 units.
        float fDistance = fspeed * Time.smoothDeltaTime;
        Vector3 vecDelta = fDistance * vecMoveDir;
        m_kPlayer.Move(vecDelta);

    }

    public void LookRotate(float xDelta, float yDelta)
    {
        m_kPlayer.KeyboardLookRotate(xDelta, yDelta);
    }

    public void TouchLookRotate(float pitch, float yaw)
    {
        m_kPlayer.TouchLookRotate(pitch, yaw);
    }
}
