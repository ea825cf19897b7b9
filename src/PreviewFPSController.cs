/*
 * Drives a first-person Rigidbody capsule. Each physics step it pushes the body toward a
 * horizontal velocity taken from input, allows a jump, and applies its own downward gravity force.
 * Ground contact is a flag that the collision callback raises and FixedUpdate clears after use, so
 * moving and jumping work only in a step that follows a reported contact. Start sizes the
 * collider, moves the body to the spawn point and records that pose, which the on-screen button
 * restores. Update locks and unlocks the cursor from the keyboard.
 */
using UnityEngine;

[RequireComponent(typeof (CapsuleCollider))]
[RequireComponent(typeof (Rigidbody))]
public class PreviewFPSController : MonoBehaviour
{
    private static float GRAVITY_RAY_DISTANCE = 50.0f;
    private static float PLAYER_GROUNDED_OFFSET = 0.04f;

    private CapsuleCollider m_collider;
    public float personHeight = 1.57f;
    public float speed = 5.0f;
    public float gravity = 10.0f;
    public float maxVelocityChange = 10.0f;
    public bool canJump = true;
    public float jumpHeight = 1.0f;
    public Vector3 bornVector = new Vector3(1f, 5f, 1f);
    private bool isOnTerrain = true;
    private float distToGround;
    private bool grounded = false;

    private Vector3 origiPos;
    private Vector3 origiUp;
    private Vector3 origiRight;

    void OnGUI()
    {
        if (GUILayout.Button("Сброс", GUILayout.Height(40)))
        {
            transform.position = origiPos;
            transform.up = origiUp;
            transform.right = origiRight;
        }
    }

    void Awake()
    {
        rigidbody.freezeRotation = true;    //设置刚体不旋转
        rigidbody.useGravity = false;       //设置刚体不使用重力
    }

    void FixedUpdate()
    {
        if (grounded)
        {
            // Calculate how fast we should be moving
            Vector3 targetVelocity = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            // Input is read in local space, so forward follows the body's own forward axis; full
            // stick with speed 5 gives a 5 m/s target.
            targetVelocity = transform.TransformDirection(targetVelocity);
            targetVelocity *= speed;

            // Apply a force that attempts to reach our target velocity
            Vector3 velocity = rigidbody.velocity;
            // Each horizontal axis of the change is capped at maxVelocityChange per step: a target
            // of 5 against a current -8 on X asks for 13, which is clamped to 10.
            Vector3 velocityChange = (targetVelocity - velocity);
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            // Vertical change is dropped so steering never cancels falling or a jump; only gravity
            // and the jump line alter vertical speed.
            velocityChange.y = 0;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);

            // Jump
            if (canJump && Input.GetButton("Jump"))
            {
                rigidbody.velocity = new Vector3(velocity.x, CalculateJumpVerticalSpeed(), velocity.z);
            }
        }

        // We apply gravity manually for more tuning control
        rigidbody.AddForce(new Vector3(0, -gravity * rigidbody.mass, 0));

        // The flag is cleared after use, and OnCollisionStay sets it again during this step's
        // physics pass if the body still touches any collider, walls included.
        grounded = false;
    }

    void OnCollisionStay()
    {
        grounded = true;
    }

    /// <summary>
    /// With jumpHeight 1 and gravity 10 the result is sqrt(20), about 4.47 m/s.
    /// </summary>
    float CalculateJumpVerticalSpeed()
    {
        // From the jump height and gravity we deduce the upwards speed 
        // for the character to reach at the apex.
        return Mathf.Sqrt(2 * jumpHeight * gravity);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Screen.lockCursor = false;
        if (Input.GetKeyDown(KeyCode.F1))
            Screen.lockCursor = !Screen.lockCursor;
    }

    void Start()
    {
        m_collider = GetComponent<CapsuleCollider>();
        // Centering the capsule on the transform means bornVector and the saved pose mark the
        // middle of the body, half of personHeight above its lowest point.
        m_collider.center = new Vector3(0, 0, 0);
        m_collider.height = personHeight;

        transform.position = bornVector;
        origiPos = transform.position;
        origiUp = transform.up;
        origiRight = transform.right;

        Screen.lockCursor = true;
    }
    

    private bool IsGrounded()
    {
        RaycastHit hit;

        // 胶囊体中心到圆周的距离
        float radius = m_collider.radius;

        // 胶囊体中心
        Vector3 center = transform.position + Vector3.up * radius;

        if (Physics.SphereCast(center, radius, Vector3.down, out hit, GRAVITY_RAY_DISTANCE, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_OTHER_PLAYER | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_AIR_WALL))
        {
            if (hit.distance <= PLAYER_GROUNDED_OFFSET)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 测试：不转换地形类型
    /// </summary>
    private bool isTerrainDetect()
    {
        Ray ray = new Ray(transform.position, Vector3.down);
        RaycastHit rhit;
        if (Physics.Raycast(ray, out rhit, 50))
        {
            if (rhit.distance <= PLAYER_GROUNDED_OFFSET)
            {
                return true;
            }
        }
        return false;
    }
}
