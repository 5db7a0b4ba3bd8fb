/*
 * Drives the runner's physics. While running, each frame it handles a drop below the screen,
 * updates the falling and apex state, probes for ground, then sets horizontal velocity to
 * moveSpeed. A jump is counted against maxJumps, switches to upGravity and adds jumpForce. Gravity
 * switches to downGravity at the apex, or to double that on DashDown. HasLanded, called from
 * GroundCheck or OnCloudCollision, resets the jump count and gravity. moveSpeed and jumpForce are
 * static, so stage settings apply to every instance. Animator parameters are updated as each state
 * changes.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour {

    static public CharacterMovement _instance;

    private Transform _transform;
    [SerializeField] private Collider2D _collider;
    private Character _character;
    private Animator _animator;
    private Rigidbody2D _rigidbody2D;
    private Transform _colliderTrans;

    float yFallHeightStart;

    public bool canDashDown;

    [Header("Locomotion")]
    static private float moveSpeed = 12.0f;
    static private float jumpForce = 500.0f;
    int maxJumps = 2;

    static public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }
        set
        {
            moveSpeed = value;
        }
    }

    static public float JumpForce
    {
        get
        {
            return jumpForce;
        }
        set
        {
            jumpForce = value;
        }
    }

    public bool isRunning;
    bool isGrounded;
    bool isFalling;
    float upGravity;
    float downGravity;
    bool isJumping;
    int jumpNo;

    [Header("Sound Effects")]
    public AudioClip sfx_jump;

    public bool IsGrounded
    {
        get
        {
            return isGrounded;
        }
        set
        {
            isGrounded = value;
        }
    }

    public bool IsFalling {
        get {
            return isFalling;
        }
        set {
            isFalling = value;
        }
    }

    public float UpGravity
    {
        get
        {
            return upGravity;
        }

        set
        {
            upGravity = value;
        }
    }

    public float DownGravity
    {
        get
        {
            return downGravity;
        }

        set
        {
            downGravity = value;
        }
    }

    public bool IsJumping {
        get {
            return isJumping;
        }
        set {
            isJumping = value;
        }
    }

    public int MaxJumps
    {
        get
        {
            return maxJumps;
        }

        set
        {
            maxJumps = value;
        }
    }

    [Header("Debug")]
    public bool isDebug;

    float colliderLength;
    bool hasReachedApex;
    bool isNowFalling;
    float fallDist;

    Ray2D ray;
    Vector2 backRay, frontRay;
    RaycastHit2D hit;
    public LayerMask groundMask;

    public bool canFallJump = true;

    Vector2 newVelocity = Vector2.zero;

    void Awake()
    {
        _instance = this;

        _rigidbody2D = GetComponent<Rigidbody2D>();

        _transform = transform;
        _character = GetComponent<Character>();
        _animator = GetComponentInChildren<Animator>();

        _colliderTrans = _collider.transform;

        // This is half the collider's height, measured once. It sets both the sideways offset of
        // the two ground rays and their base length.
        colliderLength = _collider.bounds.extents.y;
    }

    public void StartRunning()
    {
        isRunning = true;
    }

    void Update()
    {

        if (!isRunning)
        {
            return;
        }

        // Below the screen bottom the runner respawns if it has a second chance or the stage is
        // not yet ready; otherwise the game ends.
        if (_transform.position.y < Character.GetScreenBottom())
        {
            if (Character.hasSecondChance)
            {
                RespawnCharacter();
                
            }
            else
            {
                if (Character.isReady)
                    _character.EndGame();
                else
                    RespawnCharacter();
            }

        }

        CheckIfFalling();
        CheckForApex();

        CheckIfGrounded();

        Move();

    }

    void RespawnCharacter()
    {
        // A respawn uses up the second chance and puts the runner at the top edge with zero
        // velocity and a fresh jump count.
        Character.hasSecondChance = false;
        _transform.position = new Vector2(_transform.position.x, Camera.main.orthographicSize);

        ResetJumping();

        _rigidbody2D.gravityScale = upGravity;
        _rigidbody2D.velocity = Vector2.zero;

        _character.PlayFlash();

        UILogic._instance.ShowSecondChanceIcon(false);

    }

    public void SetGravity(float gravity)
    {
        UpGravity = gravity;
        DownGravity = gravity;
    }

    public float GetUpGravity()
    {
        return UpGravity;
    }

    public float GetDownGravity()
    {
        return DownGravity;
    }

    void Move()
    {
        newVelocity.x = moveSpeed;
        // The vertical velocity is kept from the rigidbody, so forcing the run speed here never
        // cancels a jump or a fall.
        newVelocity.y = _rigidbody2D.velocity.y;

        _rigidbody2D.velocity = newVelocity;
    }

    public void Jump()
    {

        // jumpNo counts jumps since the last landing. With maxJumps 2, a third press before
        // landing does nothing.
        if (jumpNo >= maxJumps)
        {
            return;
        }

        jumpNo += 1;

        IsGrounded = false;

        Jukebox._sfxPlayer.PlayOneShot(sfx_jump);

        _rigidbody2D.gravityScale = UpGravity;

        // Vertical velocity is zeroed before the force is added, so each jump, including a mid-air
        // one, starts from the same vertical state.
        _rigidbody2D.velocity = new Vector2(moveSpeed, 0);
        _rigidbody2D.AddForce(Vector2.up * jumpForce);
        _animator.SetTrigger("Jump");
        _animator.SetBool("Grounded", false);

        hasReachedApex = false;
        IsJumping = true;


        Character._instance.DoParticles(jumpNo);
        
        if (GameController._instance)
            GameController.endData.timesJumped += 1;
    }

    void CheckForApex()
    {
        if (!IsJumping ||
            IsGrounded)
        {
            return;
        }

        // The apex is the first frame of a jump with downward velocity. It records the fall start
        // height and switches to the heavier downGravity.
        if (_rigidbody2D.velocity.y < 0 && isJumping && !hasReachedApex)
        {
            hasReachedApex = true;
            yFallHeightStart = _transform.position.y;
            _animator.SetTrigger("ReachedApex");
            _rigidbody2D.gravityScale = downGravity;
        }
    }

    void CheckIfFalling()
    {
        // When falling begins, the start height is recorded, and fallDist measures the drop since
        // then. For example, a start of 3 and a current y of 1.5 give 1.5.
        isNowFalling = _rigidbody2D.velocity.y < 0;

        if (IsFalling != isNowFalling && isNowFalling)
        {
            _animator.SetBool("IsFalling", true);
            yFallHeightStart = _transform.position.y;
        }

        IsFalling = isNowFalling;



        if (IsFalling) {

            fallDist = yFallHeightStart - _transform.position.y;

            _animator.SetFloat("FallDist", fallDist);

            // Falling at least 1 unit without having reached an apex, such as walking off a ledge,
            // fires Falling once and marks the apex.
            if (!hasReachedApex && fallDist >= 1)
            {
                _animator.SetTrigger("Falling");
                hasReachedApex = true;
            }
        }
    }

    public void DashDown()
    {
        // Marking the apex stops CheckForApex from replacing the dash gravity. Upward velocity is
        // cut, and gravity doubles; for example, 3 becomes 6.
        hasReachedApex = true;

        if (_rigidbody2D.velocity.y > 0)
        {
            _rigidbody2D.velocity = new Vector2(moveSpeed, 0);
        }

        _rigidbody2D.gravityScale = DownGravity * 2;
        _animator.SetTrigger("DashDown");
    }

    public void HasLanded()
    {
        ResetJumping();
        _animator.SetBool("IsFalling", false);
        _animator.SetBool("Grounded", true);
        _animator.SetTrigger("HitGround");
        hasReachedApex = false;
        _rigidbody2D.gravityScale = upGravity;
        IsGrounded = true;
    }

    void ResetJumping()
    {
        jumpNo = 0;
        isJumping = false;

        Character._instance.DoParticles(0);
    }

    void CheckIfGrounded()
    {
        _animator.ResetTrigger("HitGround");
        _animator.ResetTrigger("Falling");

        GroundCheck();

        _animator.SetBool("Grounded", IsGrounded);
    }

    bool GroundCheck()
    {
        frontRay = (Vector2)_colliderTrans.position + new Vector2(colliderLength, 0);
        backRay = (Vector2)_colliderTrans.position + new Vector2(-colliderLength, 0);

        // While a jump is still rising, no rays are cast and IsGrounded is left unchanged, so
        // ground just under the takeoff point cannot count as a landing. CheckIfGrounded ignores
        // the returned value and reads IsGrounded instead.
        if (isJumping && !hasReachedApex)
        {
            return true;
        }

        // Rays start at the back and front edges and reach colliderLength + 0.5 down. A hit from
        // either ray lands the runner if it was not already grounded.
        hit = Physics2D.Raycast(backRay, Vector2.down, colliderLength + 0.5f, groundMask);
        if (hit.collider != null)
        {
            if (!IsGrounded) {
                HasLanded();
            }
 
            return true;
        }

        hit = Physics2D.Raycast(frontRay, Vector2.down, colliderLength + 0.5f, groundMask);
        if (hit.collider != null)
        {
            if (!IsGrounded)
            {
                HasLanded();
            }

            return true;
        }

        // Falling is triggered only on the frame the runner leaves the ground.
        if (IsGrounded)
        {
            _animator.SetTrigger("Falling");
        }

        IsGrounded = false;

        return false;

    }

    static public void SetStageSettings(DifficultyData data)
    {
        // This static wrapper relies on _instance, which Awake sets.
        _instance.SetStageSettingsLocal(data);
    }

    public void SetStageSettingsLocal(DifficultyData data)
    {
        SetGravity(data.gravity);
        moveSpeed = data.moveSpeed;
        jumpForce = data.jumpForce;
    }

    public void SetMovementData(float speed, float upForce, float gravity)
    {
        SetGravity(gravity);
        MoveSpeed = speed;
        JumpForce = upForce;
    }

    static public Vector2 GetVelocity()
    {
        return _instance._rigidbody2D.velocity;
    }

    void OnGUI()
    {
        if (!isDebug)
            return;

        GUILayout.BeginVertical("box");
        Label("Grounded: " + IsGrounded.ToString());
        Label("Falling: " + IsFalling.ToString());
        Label("Jumping: " + IsJumping.ToString());
        Label("Reached Apex: " + hasReachedApex.ToString());
        GUILayout.EndVertical();
    }

    void Label(string label)
    {
        GUILayout.Label(label);
    }

    void OnDrawGizmos()
    {
        if (!isDebug)
            return;

        if (!Application.isPlaying)
            return;

        Gizmos.DrawWireSphere(_colliderTrans.position, 1);

        Gizmos.color = Color.red;

        Gizmos.DrawRay((Vector2)_colliderTrans.position + new Vector2(colliderLength, 0), Vector2.down + new Vector2(0, -0.5f));
        Gizmos.DrawRay((Vector2)_colliderTrans.position + new Vector2(-colliderLength, 0), Vector2.down + new Vector2(0, -0.5f));

    }
}
