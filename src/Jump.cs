/*
 * Handles jumping, variable jump height, falling and the related animator flags and friction.
 * Update reads the Jump button and caps how long a hold counts in HoldingLimit. JUMP then casts
 * short rays below the body to set IsOnPlat, IsOnBox, Jumpable and CanJumpRun, and applies the
 * launch velocity. FixedUpdate plays the landing sound, adds extra gravity for short hops and
 * falls, and settles the jump and idle bools. ManController reads CanJumpRun and IsOnBox to choose
 * between ground running and air control, and this class writes PlatJump.PlatJumpSpeed.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{
    private Rigidbody2D _rb;

    private BoxCollider2D _boxCollider;
    //判断跳跃
    private bool _isJump;
    /// <summary>
    /// HoldingLimit clears this once a hold lasts longer than HoldingTimeLimit, and JumpAddition
    /// then treats the button as released.
    /// </summary>
    private bool _isJumpHold;
    private bool _isJumpUp;
    /// <summary>
    /// This remembers a press made while ground was within JumpBufferDistance but not yet within
    /// jump reach. It stays set until the first frame Jumpable is true, and the jump fires then.
    /// </summary>
    private bool _isJumpInput;
    //公开跳跃力，跳跃增益系数和检测长度
    public float JumpSpeed;
    public float JumpScale;
    public float FallScale;
    public float HoldingTimeLimit;
    private float _holdingTime;
    public PhysicsMaterial2D FrictionOn;
    public PhysicsMaterial2D FrictionOff;
    public float JumpBufferDistance;
    public bool Jumpable;
    public bool CanJumpRun;
    public bool IsOnPlat;
    public bool IsOnBox;
    private Animator _myAnim;
    private bool _isFirstFall = false;
    FootStepFx fsFX;
    // Start is called before the first frame update
    void Start()
    {
        fsFX = GetComponent<FootStepFx>();
        _rb = GetComponent<Rigidbody2D>();
        _myAnim = GetComponent<Animator>();
        _rb.sharedMaterial = FrictionOn;
    }

    // Update is called once per frame
    void Update()
    {
        //调用判断输入
        _isJump = Input.GetButtonDown("Jump");
        _isJumpHold = Input.GetButton("Jump");
        _isJumpUp = Input.GetButtonUp("Jump");
        //调用跳跃延时函数
        HoldingLimit();
        //调用跳转函数
        JUMP();
    }
    private void FixedUpdate()
    {
        Fall();
        JumpAddition();
        SwitchAnimation();
    }
    void JUMP()
    {
        // The center ray starts 0.1 below the pivot, and the two side rays sit 0.05 either side of
        // it. All three are 0.35 long.
        float rayDistance = 0.35f;
        Vector3 rayStart = transform.position - new Vector3(0, 0.1f, 0);
        Vector3 rayDirection = new Vector3(0, -1, 0);
        Vector3 rayLeft = transform.position - new Vector3(0.05f, 0.1f, 0);
        Vector3 rayRight = transform.position - new Vector3(-0.05f, 0.1f, 0);

        Debug.DrawRay(rayLeft, rayDirection * rayDistance, Color.green);
        Debug.DrawRay(rayRight, rayDirection * rayDistance, Color.green);
        Debug.DrawRay(rayStart, rayDirection * rayDistance, Color.green);

        if ((Physics2D.Raycast(rayLeft, rayDirection, rayDistance, LayerMask.GetMask("Plat")))||
            (Physics2D.Raycast(rayRight, rayDirection, rayDistance, LayerMask.GetMask("Plat")))||
            (Physics2D.Raycast(rayStart, rayDirection, rayDistance, LayerMask.GetMask("Plat"))))
        {
            IsOnPlat = true;
        }
        else
        {
            IsOnPlat = false;
        }

        if(Physics2D.Raycast(rayStart, rayDirection, rayDistance, LayerMask.GetMask("Box","FakeBox")))
        {
            IsOnBox = true;
        }
        else
        {
            IsOnBox = false;
        }

        // Jumpable uses wider side rays, 0.2 either side of center, so a body standing near an
        // edge can still jump.
        if ((Physics2D.Raycast(rayLeft - new Vector3(0.15f, 0, 0), rayDirection, rayDistance, LayerMask.GetMask("Ground","Box","Ignore Door","AutoDoor","FakeBox")))||
            (Physics2D.Raycast(rayRight + new Vector3(0.15f, 0, 0), rayDirection, rayDistance, LayerMask.GetMask("Ground", "Box", "Ignore Door","AutoDoor", "FakeBox")))||
            (Physics2D.Raycast(rayStart, rayDirection, rayDistance, LayerMask.GetMask("Ground", "Box", "Ignore Door", "AutoDoor", "FakeBox"))))
        {
            Jumpable = true;
        }
        else
        {
            Jumpable = false;
        }
        if (Physics2D.Raycast(rayStart, rayDirection, rayDistance, LayerMask.GetMask("Ground", "Box", "Ignore Door", "AutoDoor", "FakeBox")))
        {
            // Solid ground under the center ray resets PlatJump.PlatJumpSpeed to JumpSpeed.
            GetComponent<PlatJump>().PlatJumpSpeed = JumpSpeed;
        }
        // A shorter 0.25 check decides whether the body counts as grounded for running. Within it,
        // friction goes on unless a fan is blowing and CanJumpRun is false. Otherwise friction is
        // off and CanJumpRun lets ManController use air control.
        if ((Physics2D.Raycast(rayLeft, rayDirection, 0.25f, LayerMask.GetMask("Ground", "Box", "Ignore Door","AutoDoor", "FakeBox"))) ||
            (Physics2D.Raycast(rayRight, rayDirection, 0.25f, LayerMask.GetMask("Ground", "Box", "Ignore Door","AutoDoor", "FakeBox"))) ||
            (Physics2D.Raycast(rayStart, rayDirection, 0.25f, LayerMask.GetMask("Ground", "Box", "Ignore Door","AutoDoor", "FakeBox"))))
        {
            if (!GetComponent<ManController>().IsBlow)
            {
                _rb.sharedMaterial = FrictionOn;
            }
            CanJumpRun = false;
        }
        else
        {
            _rb.sharedMaterial = FrictionOff;
            CanJumpRun = true;
        }
        if (_isJump)
        {
            // The buffer ray also counts Plat, and it may be longer than the jump reach, so a
            // press made just before landing is kept.
            if ((Physics2D.Raycast(rayStart, rayDirection, JumpBufferDistance, 
                LayerMask.GetMask("Ground", "Box", "Plat", "Ignore Door","AutoDoor", "FakeBox"))))
            {
                _isJumpInput = true;
            }
        }
        if(_isJumpInput && Jumpable)
        {
            _isJump = true;
            _isJumpInput = false;
        }
        if (_isJump)
        {
            // Friction is turned off on any press, even when no jump fires.
            _rb.sharedMaterial = FrictionOff;
            if ((Jumpable))
            {
                fsFX.JumpFx();
                _myAnim.SetBool("Jump", true);
                
                // On a Plat, if |JumpSpeed| exceeds |vertical speed|, JumpSpeed is stored in
                // PlatJumpSpeed and used. Otherwise the value already in PlatJumpSpeed is used;
                // for example, JumpSpeed 8 while moving at 10 takes that branch.
                if (IsOnPlat && GetComponent<PlatJump>()!=null)
                {
                    Vector2 velocity;
                    if(Mathf.Abs(JumpSpeed) > Mathf.Abs(_rb.velocity.y))
                    {
                        GetComponent<PlatJump>().PlatJumpSpeed = JumpSpeed;
                        velocity = new Vector2(_rb.velocity.x, JumpSpeed);
                    }
                    else
                    {
                        velocity = new Vector2(_rb.velocity.x, GetComponent<PlatJump>().PlatJumpSpeed);
                    }
                    _rb.velocity = velocity;
                }
                else
                {
                    Vector2 velocity = new Vector2(_rb.velocity.x, JumpSpeed);
                    _rb.velocity = velocity;
                }
            }
        }
        // Rising faster than 0.1 while airborne also sets Jump, so upward motion from any cause
        // shows the jump animation.
        if(_rb.velocity.y > 0.1f && CanJumpRun)
        {
            _myAnim.SetBool("Jump", true);
        }
    }
    void JumpAddition()
    {
        // Rising without the button counting as held adds (JumpScale - 1) times the world gravity,
        // which cuts the jump short. For example, gravity -9.81, JumpScale 3 and a 0.02 step
        // remove about 0.39 per step.
        if (_rb.velocity.y > 0.0f && !_isJumpHold)
        {
            _rb.velocity += Vector2.up * Physics2D.gravity.y * (JumpScale - 1) * Time.fixedDeltaTime;
        }
        // While falling, (FallScale - 1) times the world gravity is added on top of the body's own
        // gravity.
        if (_rb.velocity.y < 0)
        {
            _rb.velocity += Vector2.up * Physics2D.gravity.y * (FallScale - 1) * Time.fixedDeltaTime;
        }
    }
    void Fall()
    {
        // _isFirstFall marks that a fall was under way, so the landing clip plays once, on the
        // first step this condition stops holding.
        if(CanJumpRun && _rb.velocity.y < -0.1f)
        {
            _myAnim.SetBool("Fall", true);
            _isFirstFall = true;
        }
        else
        {
            _myAnim.SetBool("Fall", false);
            if (_isFirstFall)
            {
                fsFX.FallFx();
                _isFirstFall = false;
            }
        }
    }
    void SwitchAnimation()
    {
        // Idle is cleared every step and set again only when grounded with DoubleJump off.
        _myAnim.SetBool("Idle", false);
        // Jump ends as soon as vertical speed turns negative, which hands over to the Fall flag.
        if (_myAnim.GetBool("Jump") && _rb.velocity.y < 0)
        {
            _myAnim.SetBool("Jump", false);
        }
        if (_myAnim.GetBool("DoubleJump"))
        {
            if (_rb.velocity.y < 0)
            {
                _myAnim.SetBool("DoubleJump", false);
            }
        }
        else
        {
            if (!CanJumpRun)
            {
                _myAnim.SetBool("DoubleFall", false);
                _myAnim.SetBool("Idle", true);
            }
        }
        
    }
    void OnJumpInputDown(float force)
    {
        _rb.velocity = new Vector2(_rb.velocity.x, force);
    }
    void SetSwitchFalse()
    {
        _myAnim.SetBool("Switch", false);
    }
    void HoldingLimit()
    {
        if (_isJumpHold)
        {
            
            // A value of 0 means no hold has started. The first held frame records Time.time, and
            // release resets it to 0.
            if(_holdingTime == 0)
            {
                _holdingTime = Time.time;
            }
            
            // For example, with HoldingTimeLimit 0.2, a hold started at 5.0 stops counting after
            // 5.2, and JumpAddition then cuts the rise as if the button were released.
            if(Time.time - _holdingTime > HoldingTimeLimit)
            {
                _isJumpHold = false;
            }
        }
        if (_isJumpUp)
        {
            _holdingTime = 0;
        }
    }
}
