/*
 * Drives the player's horizontal movement, collider friction and the Run, Walk and Stop animator
 * flags. FixedUpdate runs a fixed order: friction from IsBlow, clearing the side-block flags, side
 * rays that set them again or set IsBox, then ground running, air or box-top control, and matching
 * a moving box's speed. Run and JumpRun never both move the body in one step, because their
 * conditions on Jump.CanJumpRun, IsBlow and Jump.IsOnBox exclude each other. Both halve the speed
 * while pushing, holding or carrying a box.
 */
using UnityEngine;

public class ManController : MonoBehaviour
{
    private Rigidbody2D _rb;
    public PhysicsMaterial2D FrictionOn;
    public PhysicsMaterial2D FrictionOff;

    private Animator _myAnim;
    private BoxCollider2D _collider;
    //人物奔跑速度
    public float RunSpeed;
    //用于记录方向键输入
    private float _horizontal;
    //跳转阶段位移速度系数
    public float JumpRunForce;
    //人物奔跑情况判断
    public bool Runable;
    public bool IsPush;
    /// <summary>
    /// Fan triggers write IsBlow. While it is set, ground running is skipped, JumpRun's force-based
    /// control applies instead, and the collider's friction is off.
    /// </summary>
    public bool IsBlow;
    /// <summary>
    /// ReSet clears these each step before IsBlocked sets them, so they last one step. They stop
    /// motion only toward the blocked side.
    /// </summary>
    public bool _isRightBlock;
    public bool _isLeftBlock;
    public bool CanBlock;
    //不同状态下的质量
    public float ManMass;
    //平台移动速度
    public Vector3 ManVelocity;
    //方便Dash变身后回的检测点
    public Vector3 CheckPosition;

    //IsPush,IsBlow为试图卡入方块，所设。IsBlock为在自身轮廓外所设。

    //重力箱子
    GameObject HeavyBox;
    public bool IsBox;
    public bool IsWalk;
    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _myAnim = GetComponent<Animator>();
        _collider = GetComponent<BoxCollider2D>();
        // This uses the first object tagged "Box". Its BoxController.isHolding and IsChasePlat are
        // what Run, JumpRun and MoveWithBox consult.
        HeavyBox = GameObject.FindGameObjectWithTag("Box");
    }

    // Update is called once per frame
    void Update()
    {
        // GetAxis returns a smoothed value from -1 to 1, so speeds below scale with it.
        _horizontal = Input.GetAxis("Horizontal");
    }
    private void FixedUpdate()
    {
        // ReSet must come before IsBlocked so that this step's rays decide blocking. Both movement
        // methods read IsBox before JumpRun clears it.
        isBlow();
        ReSet();
        IsBlocked();
        Run();
        JumpRun();
        MoveWithBox();
    }
    void Run()
    {
        
        //控制跑步
        if (Runable)
        {
            if (!GetComponent<Jump>().CanJumpRun && !IsBlow && !GetComponent<Jump>().IsOnBox && !IsPush)
            {
                Vector2 velocity;
                // Speed is halved when IsBox is set, the tracked box is held, or JackBox carries a
                // box. For example, RunSpeed 6 with full input gives 3.
                if (IsBox || HeavyBox.GetComponent<BoxController>().isHolding || GetComponent<JackBox>().IsJack)
                {
                    velocity = new Vector2(RunSpeed * 0.5f * _horizontal, _rb.velocity.y);
                    IsWalk = true;
                }
                else
                {
                    velocity = new Vector2(RunSpeed * _horizontal, _rb.velocity.y);
                    IsWalk = false;
                }
                // Input toward a blocked side gives zero horizontal speed. Input away from it uses
                // the full RunSpeed, even when the half-speed case applied.
                if (_isRightBlock)
                {
                    if (_horizontal > 0)
                    {
                        velocity = new Vector2(0, _rb.velocity.y);
                    }
                    else
                    {
                        velocity = new Vector2(RunSpeed * _horizontal, _rb.velocity.y);
                    }
                }
                else if (_isLeftBlock)
                {
                    if (_horizontal < 0)
                    {
                        velocity = new Vector2(0, _rb.velocity.y);
                    }
                    else
                    {
                        velocity = new Vector2(RunSpeed * _horizontal, _rb.velocity.y);
                    }
                }
                // The speed blends halfway toward the target each physics step. From 0 toward 6 it
                // goes 3, 4.5, 5.25 and so on, so starts and stops ease over a few steps.
                _rb.velocity = Vector2.Lerp(_rb.velocity, velocity, 0.5f);
                // Above 0.1 the Walk or Run flag follows IsWalk; otherwise all three flags settle
                // on Stop.
                if (Mathf.Abs(_rb.velocity.x) > 0.1f)
                {
                    _myAnim.SetBool("Stop", false);
                    if (IsWalk)
                    {
                        _myAnim.SetBool("Walk", true);
                        _myAnim.SetBool("Run", false);
                    }
                    else
                    {
                        _myAnim.SetBool("Walk", false);
                        _myAnim.SetBool("Run", true);
                    }
                }
                else
                {
                    _myAnim.SetBool("Stop", true);
                    _myAnim.SetBool("Walk", false);
                    _myAnim.SetBool("Run", false);
                }
            }
        }
        // Runable is reset every step, and IsBox at the end of JumpRun, so other scripts must set
        // them again each time they want them.
        Runable = true;
    }
    void IsBlocked()
    {
        float distance = 0.2f;
        Vector3 rayDirection = new Vector3(1, 0, 0);
        Vector3 rayStart = transform.position - new Vector3(0, 0.25f, 0);
        // Only the facing side from Flip.IsRight is probed, 0.2 units out from a point 0.25 below
        // the pivot. A Plat blocks movement, while a Box only sets IsBox for half speed, and Plat
        // is checked first.
        if (GetComponent<Flip>().IsRight)
        {
            Debug.DrawRay(rayStart, rayDirection * distance, Color.blue);
            if (Physics2D.Raycast(rayStart, rayDirection, distance, LayerMask.GetMask("Plat")))
            {
                _isRightBlock = true;
            }
            else if (Physics2D.Raycast(rayStart, rayDirection, distance, LayerMask.GetMask("Box")))
            {
                IsBox = true;
            }
        }
        else
        {
            Debug.DrawRay(rayStart, -rayDirection * distance, Color.blue);
            if (Physics2D.Raycast(rayStart, -rayDirection, distance, LayerMask.GetMask("Plat")))
            {
                _isLeftBlock = true;
            }
            else if (Physics2D.Raycast(rayStart, -rayDirection, distance, LayerMask.GetMask("Box")))
            {
                IsBox = true;
            }
        }
    }
    void JumpRun()
    {
        // When airborne, blown by a fan or standing on a box, horizontal control adds force up to
        // a speed cap instead of setting the velocity directly.
        if (GetComponent<Jump>().CanJumpRun||IsBlow || GetComponent<Jump>().IsOnBox)
        {
            float jumpRunForce,realRunSpeed;
            if (GetComponent<Jump>().IsOnBox)
            {
                // On a box the push is 4.5 times JumpRunForce. The Run and Stop flags follow the
                // speed relative to the box beneath, so standing still on a moving box shows Stop.
                jumpRunForce = 4.5f * JumpRunForce;
                float rayDistance = 0.3f;
                Vector3 rayStart = transform.position - new Vector3(0, 0.1f, 0);
                Vector3 rayDirection = new Vector3(0, -1, 0);
                Vector3 rayRight = transform.position - new Vector3(0.15f, 0.1f, 0);
                Vector3 rayLeft = transform.position - new Vector3(-0.15f, 0.1f, 0);
                RaycastHit2D hit;
                // rayRight sits 0.15 to the left of the pivot and rayLeft 0.15 to the right. They
                // are tried in that order, then the center ray.
                if(Physics2D.Raycast(rayRight, rayDirection, rayDistance, LayerMask.GetMask("Box", "FakeBox")))
                {
                    hit = Physics2D.Raycast(rayRight, rayDirection, rayDistance, LayerMask.GetMask("Box", "FakeBox"));
                }
                else if(Physics2D.Raycast(rayLeft, rayDirection, rayDistance, LayerMask.GetMask("Box", "FakeBox")))
                {
                    hit = Physics2D.Raycast(rayLeft, rayDirection, rayDistance, LayerMask.GetMask("Box", "FakeBox"));
                }
                else
                {
                    hit = Physics2D.Raycast(rayStart, rayDirection, rayDistance, LayerMask.GetMask("Box", "FakeBox"));
                }
                // hit is false when none of the three rays touched a box, and the animator flags
                // are then left as they were.
                if(hit)
                {
                    if (Mathf.Abs(_rb.velocity.x - hit.rigidbody.velocity.x) > 0.1f)
                    {
                        _myAnim.SetBool("Stop", false);
                        _myAnim.SetBool("Walk", false);
                        _myAnim.SetBool("Run", true);
                    }
                    else
                    {
                        _myAnim.SetBool("Stop", true);
                        _myAnim.SetBool("Walk", false);
                        _myAnim.SetBool("Run", false);
                    }
                }
            }
            else
            {
                jumpRunForce = JumpRunForce;
            }
            realRunSpeed = RunSpeed;
            if(IsBox || HeavyBox.GetComponent<BoxController>().isHolding || GetComponent<JackBox>().IsJack)
            {
                realRunSpeed *= 0.5f;
            }
            // Force is added only while below the cap. For example, with realRunSpeed 6, a body
            // moving at 6.2 gets no more push but is not slowed either. A blocked side sets
            // horizontal speed to zero.
            if (_horizontal > 0)
            {
                if (!_isRightBlock)
                {
                    if (_rb.velocity.x < realRunSpeed)
                    {
                        _rb.AddForce(new Vector2(jumpRunForce, 0));
                    }
                }
                else
                {
                    _rb.velocity = new Vector2(0, _rb.velocity.y);
                }
            }
            if (_horizontal < 0)
            {
                if (!_isLeftBlock)
                {
                    if (_rb.velocity.x > -realRunSpeed)
                    {
                        _rb.AddForce(new Vector2(-jumpRunForce, 0));
                    }
                }
                else
                {
                    _rb.velocity = new Vector2(0, _rb.velocity.y);
                }
            }
            else
            {
                _rb.AddForce(new Vector2(0, 0));
            }
        }
        IsBox = false;
    }
    void isBlow()
    {
        // The material set here goes on the Collider2D, which in Unity takes precedence over the
        // Rigidbody2D material that Jump switches.
        if (IsBlow)
        {
            _collider.sharedMaterial = FrictionOff;
        }
        else
        {
            _collider.sharedMaterial = FrictionOn;
        }
    }
    void ReSet()
    {
        // These are cleared here before IsBlocked runs each step, and nothing else in this class
        // clears them.
        _isRightBlock = false;
        _isLeftBlock = false;
    }

    void MoveWithBox()
    {
        // On a box that is chasing a platform, horizontal speed is copied from the tracked box's
        // body. This overrides whatever Run or JumpRun set this step.
        if (GetComponent<Jump>().IsOnBox && HeavyBox.GetComponent<BoxController>().IsChasePlat)
        {
            _rb.velocity = new Vector2(HeavyBox.GetComponent<Rigidbody2D>().velocity.x, _rb.velocity.y);
        }
    }
    
}
