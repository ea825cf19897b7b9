/*
 * Turns Unity mouse and keyboard input into movement flags, look rotation and dispatched game
 * events each frame. Update first handles the case with no main player, where clicks and camera
 * dragging still work. It then reads the configurable WASD bindings plus the arrow keys and raises
 * INPUT_KEY_MOVE only when moving starts or stops. It also manages cursor lock, and while the
 * cursor is locked it turns mouse buttons into fire and aim events and mouse motion into rotation.
 * Sensitivities are static, so every instance shares the values set from battle settings.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 人物控制的输入接受
/// </summary>
public class MainPlayerControlInputReceiver : MonoBehaviour
{
    public static MainPlayerControlInputReceiver singleton;
    public const float MOUSE_MOVE_SENSITIVITY_INIT = 2.5f;//初始灵敏度
    public const float MOUSE_MOVE_SENSITIVITY_STEP = 7.5f;//移动一步增加的灵敏度
    public const float MOUSE_MOVE_SENSITIVITY_SNIPER_STEP = 2f;//移动一步增加的灵敏度
    public const float MOUSE_MOVE_SENSITIVITY_SNIPER_INIT = 0.75f;//初始灵敏度
    /// <summary>
    /// Runtime look multiplier; starts at 5 and is replaced by OnPlayerChangeBattleParamSetting
    /// when AimSensity changes.
    /// </summary>
    public static float MOUSE_MOVE_SENSITIVITY = 5;//鼠标移动灵敏度
    /// <summary>
    /// Used instead of the normal multiplier while a zoomed gun with config Class 6 is held; starts
    /// at 1 until AimAccTimes changes.
    /// </summary>
    public static float MOUSE_MOVE_SENSITIVITY_SNIPER = 1;//鼠标移动灵敏度

    private MainPlayer m_kMP;
    /// <summary>
    /// Moving state last dispatched, so INPUT_KEY_MOVE is sent only on a change and not every
    /// frame.
    /// </summary>
    private bool m_bLastMoveFlg = false;

    private bool m_bMoveForward;
    private bool m_bMoveBack;
    private bool m_bMoveLeft;
    private bool m_bMoveRight;

    public bool moveForward
    {
        set { m_bMoveForward = value; }
        get { return m_bMoveForward; }
    }

    public bool moveBack
    {
        set { m_bMoveBack = value; }
        get { return m_bMoveBack; }
    }

    public bool moveLeft
    {
        set { m_bMoveLeft = value; }
        get { return m_bMoveLeft; }
    }

    public bool moveRight
    {
        set { m_bMoveRight = value; }
        get { return m_bMoveRight; }
    }

    public static List<string> KeyList;

    void onPcKeyChangeHandler()
    {
    }


    /// <summary>
    /// Maps a slider value linearly onto a sensitivity; any other parameter name is ignored.
    /// </summary>
    private void OnPlayerChangeBattleParamSetting(string paramName, float newValue)
    {
        if (paramName == "AimSensity")
        {
            // Example: 0.2 gives 2.5, and 0.6 gives 2.5 + 7.5 * 0.4 = 5.5.
            MOUSE_MOVE_SENSITIVITY = MOUSE_MOVE_SENSITIVITY_INIT + MOUSE_MOVE_SENSITIVITY_STEP * (newValue - 0.2f);
        }
        else if (paramName == "AimAccTimes")
        {
            // Example: 0.3 gives 0.75, and 0.8 gives 0.75 + 2 * 0.5 = 1.75.
            MOUSE_MOVE_SENSITIVITY_SNIPER = MOUSE_MOVE_SENSITIVITY_SNIPER_INIT + MOUSE_MOVE_SENSITIVITY_SNIPER_STEP * (newValue - 0.3f);
        }

    }

    void OnDestroy()
    {
        // Detaches the handler from the shared settings event so it is not invoked on a destroyed
        // component.
        GlobalBattleParams.singleton.NotifyEvent -= this.OnPlayerChangeBattleParamSetting;
    }

    public UnityEngine.KeyCode[] KEYPAD = new [] { (UnityEngine.KeyCode)256, (UnityEngine.KeyCode)257, (UnityEngine.KeyCode)258, (UnityEngine.KeyCode)259, (UnityEngine.KeyCode)260, (UnityEngine.KeyCode)261, (UnityEngine.KeyCode)262, (UnityEngine.KeyCode)263, (UnityEngine.KeyCode)264, (UnityEngine.KeyCode)265 };
    public UnityEngine.KeyCode[] ALPHA = new [] { (UnityEngine.KeyCode)48, (UnityEngine.KeyCode)49, (UnityEngine.KeyCode)50, (UnityEngine.KeyCode)51, (UnityEngine.KeyCode)52, (UnityEngine.KeyCode)53, (UnityEngine.KeyCode)54, (UnityEngine.KeyCode)55, (UnityEngine.KeyCode)56, (UnityEngine.KeyCode)57 };

    /// <summary>
    /// Forward beats back and left beats right when both are held; diagonals are not normalized, so
    /// forward plus right has length about 1.41.
    /// </summary>
    public Vector3 GetMoveDir()
    {
        Vector3 moveDir = Vector3.zero;
        moveDir += m_bMoveForward ? Vector3.forward : m_bMoveBack ? Vector3.back : Vector3.zero;
        moveDir += m_bMoveLeft ? Vector3.left : m_bMoveRight ? Vector3.right : Vector3.zero;
        return moveDir;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed each frame because lookOtherPersonDeal reads m_kMP later in the same frame.
        m_kMP = MainPlayer.singleton;
        if (m_kMP == null || m_kMP.gameObject == null)
        {
            // With no main player and no running free view, only clicks and camera input are
            // handled before returning; if free view is running, execution falls through to the
            // normal path below.
            if (FreeViewPlayer.singleton == null || FreeViewPlayer.singleton.isRuning == false)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    GameDispatcher.Dispatch("input_mouseleft_action");
                }

                if (Input.GetMouseButtonDown(1))
                {
                    GameDispatcher.Dispatch("input_mouseright_action", true);
                }

                // Mouse look is applied only in the input control mode, and not while first-person
                // watching.
                if (Driver.singleton != null && Driver.singleton.controlMode == "input")
                {
                    if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
                    {
                        return;
                    }
                    else if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning)
                    {
                        float mouse_x = Input.GetAxis("Mouse X");
                        float mouse_y = Input.GetAxis("Mouse Y");
                        float new_mouse_x = mouse_x * MOUSE_MOVE_SENSITIVITY;
                        float new_mouse_y = mouse_y * MOUSE_MOVE_SENSITIVITY;
                        FreeViewPlayer.singleton.playerController.LookRotate(new_mouse_x, new_mouse_y);
                    }
                    else if (SceneCameraController.singleton != null)
                    {
                        float mouse_x = Input.GetAxis("Mouse X");
                        float mouse_y = Input.GetAxis("Mouse Y");
                        float new_mouse_x = mouse_x * MOUSE_MOVE_SENSITIVITY;
                        float new_mouse_y = mouse_y * MOUSE_MOVE_SENSITIVITY;
                        SceneCameraController.singleton.OnDrag(new_mouse_x, new_mouse_y);
                    }
                }
                return;
            }
        }

        bool isMoving = false;
        // Key flags are recomputed only while some key is held; with no key down isMoving stays
        // false.
        if (Input.anyKey)
        {
            if (MainPlayer.singleton != null)
            {
                MainPlayer.singleton.SetLastAction(ActionType.INPUT_KEY);
            }
            
            // An empty binding disables that direction, arrow key included. A non-empty binding
            // must be a KeyCode member name, because Enum.Parse throws for any other text.
            string key = GlobalBattleParams.singleton.GetPcKeyParam("INPUT_KEY_W_DOWN");
            if (key != "")
            {
                m_bMoveForward = Input.GetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), key)) || Input.GetKey(KeyCode.UpArrow);
            }
            else
            {
                m_bMoveForward = false;
            }

            key = GlobalBattleParams.singleton.GetPcKeyParam("INPUT_KEY_S_DOWN");
            if (key != "")
            {
                m_bMoveBack = Input.GetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), key)) || Input.GetKey(KeyCode.DownArrow);
            }
            else
            {
                m_bMoveBack = false;
            }

            key = GlobalBattleParams.singleton.GetPcKeyParam("INPUT_KEY_A_DOWN");
            if (key != "")
            {
                m_bMoveLeft = Input.GetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), key)) || Input.GetKey(KeyCode.LeftArrow);
            }
            else
            {
                m_bMoveLeft = false;
            }

            key = GlobalBattleParams.singleton.GetPcKeyParam("INPUT_KEY_D_DOWN");
            if (key != "")
            {
                m_bMoveRight = Input.GetKey((KeyCode)System.Enum.Parse(typeof(KeyCode), key)) || Input.GetKey(KeyCode.RightArrow);
            }
            else
            {
                m_bMoveRight = false;
            }

            isMoving = m_bMoveForward || m_bMoveBack || m_bMoveLeft || m_bMoveRight;
        }
        // Edge-triggered: dispatches true once when movement starts and false once when it stops.
        if (isMoving != m_bLastMoveFlg)
        {
            m_bLastMoveFlg = isMoving;
            GameDispatcher.Dispatch("INPUT_KEY_MOVE", m_bLastMoveFlg);
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            Screen.lockCursor = !Screen.lockCursor;
        }

        // While the cursor is free, no fire, aim or look input is processed this frame.
        if (!Screen.lockCursor)
        {
            if (!Driver.isMobilePlatform)
            {
                // With the fight direction panel open the cursor stays unlocked; otherwise, on
                // desktop, a left click locks it again.
                if (UIManager.GetPanel<PanelBattle>() != null && UIManager.GetPanel<PanelBattle>().FightDirectionPanel != null && UIManager.GetPanel<PanelBattle>().FightDirectionPanel.activeSelf)
                {
                    PanelBattleCursorManager.lockCursor(false);
                    return;
                }

                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    PanelBattleCursorManager.lockCursor(true);
                }
            }

            return;
        }

        // Pressing fire raises three events in order: the generic left-click action, fire start,
        // then aim off; releasing only ends firing.
        if (Input.GetMouseButtonDown(0))
        {
            PanelBattle.IsShootDown = true;
            GameDispatcher.Dispatch("input_mouseleft_action");
            GameDispatcher.Dispatch("input_fire_start", true);
            GameDispatcher.Dispatch("input_mouseright_action", false); //开火的时候收回准星
        }
        else if (Input.GetMouseButtonUp(0))
        {
            PanelBattle.IsShootDown = false;
            GameDispatcher.Dispatch("input_fire_start", false);
        }

        if (Input.GetMouseButtonDown(1))
        {
            GameDispatcher.Dispatch("input_mouseright_action", true);
        }
        else if (Input.GetMouseButtonUp(1))
        {
            GameDispatcher.Dispatch("input_mouseright_action", false);
        }
        // Watch mode takes priority and skips rotation, then free view, then the main player's own
        // look handling.
        if (Driver.singleton != null && Driver.singleton.controlMode == "input")
        {
            if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
            {
                return;
            }
            else if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning)
            {
                float mouse_x = Input.GetAxis("Mouse X");
                float mouse_y = Input.GetAxis("Mouse Y");
                float new_mouse_x = mouse_x * MOUSE_MOVE_SENSITIVITY;
                float new_mouse_y = mouse_y * MOUSE_MOVE_SENSITIVITY;
                FreeViewPlayer.singleton.playerController.LookRotate(new_mouse_x, new_mouse_y);
            }
            else
            {
                lookOtherPersonDeal();
            }
        }
    }
    /// <summary>
    /// Applies mouse look for the main player; Update only calls it once m_kMP holds a non-null
    /// MainPlayer.singleton for this frame.
    /// </summary>
    void lookOtherPersonDeal()
    {
        float mouse_x = Input.GetAxis("Mouse X");
        float mouse_y = Input.GetAxis("Mouse Y");

        // Any mouse motion is recorded as the player's last action.
        if (mouse_x != 0 || mouse_y != 0)
        {
            MainPlayer.singleton.SetLastAction(ActionType.MOVE_MOUSE);
        }

        float new_mouse_x = mouse_x * MOUSE_MOVE_SENSITIVITY;
        float new_mouse_y = mouse_y * MOUSE_MOVE_SENSITIVITY;
        // When sceneCameraSlot has children, rotation goes to the player controller; with an empty
        // slot the scene camera is dragged instead.
        if (MainPlayer.singleton.sceneCameraSlot.childCount > 0)
        {
            // ForbidLookAround sends the drag to the scene camera and skips player rotation.
            if (MainPlayer.singleton.ForbidLookAround)
            {
                SceneCameraController.singleton.OnDrag(new_mouse_x, new_mouse_y);
                return;
            }

            // A zoomed WeaponGun whose config Class is 6 swaps in the separate sniper multiplier,
            // recomputed from the raw axes.
            if (MainPlayer.singleton.curWeapon is WeaponGun && MainPlayer.singleton.curWeapon.weaponConfigLine.Class == 6 &&
                ((WeaponGun) MainPlayer.singleton.curWeapon).isZoom)
            {
                    new_mouse_x = mouse_x * MOUSE_MOVE_SENSITIVITY_SNIPER;
                    new_mouse_y = mouse_y * MOUSE_MOVE_SENSITIVITY_SNIPER;
            }

            m_kMP.mainplayerController.LookRotate(new_mouse_x, new_mouse_y);
        }
        else
        {
            SceneCameraController.singleton.OnDrag(new_mouse_x, new_mouse_y);
        }
    }
}
