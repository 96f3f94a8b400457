/*
 * Lets the man grab a box in front of him while HoldBox is held, carry it a fixed distance ahead,
 * and throw it on release. Update reads the button: press, held and release. FixedUpdate applies
 * the result through HoldBoxFix and then ISPUSH. State shared across frames includes _box, isHold,
 * isFirstHold and prebeg. The code writes into the Jump, Flip, ManController and ManSwitch
 * components on the parent and into the box's BoxController. Each physics step first restores the
 * not-holding setup, then holds again only if a box is still in reach.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManHold : MonoBehaviour
{
    /// <summary>
    /// These friction materials are swapped onto this object's own collider while it stands in for
    /// the held box, as chosen in HoldBoxFix.
    /// </summary>
    public PhysicsMaterial2D FrictionOn;
    public PhysicsMaterial2D FrictionOff;
    Transform ManTransform;
    GameObject _box;
    Animator _myAnim;
    public float holdDistance;
    /// <summary>
    /// This is the unit vector along +x; the facing direction is nom or -nom.
    /// </summary>
    Vector3 nom = new Vector3(1, 0, 0);
    /// <summary>
    /// This is the man's position at the previous physics step; together with beg it gives the
    /// per-step displacement used as the carried box's velocity.
    /// </summary>
    Vector3 prebeg;
    Vector3 beg;
    Vector3 boxbeg;
    Vector3 targetPosition;
    Vector3 front;
    bool isHold;
    bool isHoldDown;
    bool isHoldUp;
    /// <summary>
    /// A HoldBox press sets this, and the first step that actually grabs a box clears it. The
    /// momentum merge therefore runs once per press, even if the ray misses for a few steps first.
    /// </summary>
    bool isFirstHold;
    BoxCollider2D newcollider2D;
    Rigidbody2D ManRigidbody2D;
    public float JumpScaleWithBox;
    public float FallScaleWithBox;
    public float boxspeed;
    /// <summary>
    /// These values are read from Jump in Start and serve as the without-box defaults that each
    /// physics step restores.
    /// </summary>
    private float JumpScale;
    private float FallScale;
    private float JumpSpeed;
    public float JumpSpeedWithBox;
    public float ThrowingSpeed;
    public bool IsPush;


    // Start is called before the first frame update
    void Start()
    {
        ManTransform = transform.parent;
        ManRigidbody2D = ManTransform.gameObject.GetComponent<Rigidbody2D>();
        newcollider2D = GetComponent<BoxCollider2D>();
        // A box is needed from the start because HoldBoxFix dereferences _box before any ray has
        // hit one. Later grabs replace it with the box that was hit.
        _box = GameObject.Find("Heavy Box");
        prebeg = ManTransform.position;

        JumpScale = GetComponentInParent<Jump>().JumpScale;
        FallScale = GetComponentInParent<Jump>().FallScale;
        JumpSpeed = GetComponentInParent<Jump>().JumpSpeed;
        _myAnim = GetComponentInParent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {
        // Push is cleared every frame, so the true value set by DelayedExecution lasts only until
        // the next Update.
        _myAnim.SetBool("Push", false);
        isHoldDown = Input.GetButtonDown("HoldBox");
        if(isHoldDown){
            isFirstHold=true;
        }
        isHold = Input.GetButton("HoldBox");
        isHoldUp = Input.GetButtonUp("HoldBox");
        if(isHoldUp){
            isFirstHold=false;
            
            // ThrowBox must run before the flag below is cleared, because it only throws a box the
            // last physics step still marked as held.
            ThrowBox();
            
            
            _box.GetComponent<BoxController>().isHolding = false;
        }
        // ManSwitch raises IsSwitch in a physics step. Clearing it here suppresses holding only
        // for the physics steps before the next Update.
        GetComponentInParent<ManSwitch>().IsSwitch=false;
    }
    private void FixedUpdate() {
        // HoldBoxFix runs first, so ISPUSH's CanFlip=false overrides the reset that HoldBoxFix
        // makes at its start.
        HoldBoxFix();
        ISPUSH();
    }
    void Jumpspeedwithbox(){
        JumpSpeedWithBox=JumpSpeed/(_box.GetComponent<BoxController>().BoxMass+GetComponentInParent<ManController>().ManMass);
    }
    void HoldBox()
    {
        GetComponentInParent<Flip>().CanFlip=true;
        _box.GetComponent<Collider2D>().enabled=true;
        beg=ManTransform.position;

        GetComponentInParent<Jump>().JumpScale = JumpScale;
        GetComponentInParent<Jump>().FallScale = FallScale;
        GetComponentInParent<Jump>().JumpSpeed = JumpSpeed;
        if (isHold&&!GetComponentInParent<ManSwitch>().IsSwitch)
        {
            
            if (GetComponentInParent<Flip>().IsRight)
            {
                
                targetPosition = beg + new Vector3(holdDistance, 0, 0);
                front = nom;
                
            }
            else
            {
                targetPosition = beg + new Vector3(-holdDistance, 0, 0);
                front = -1 * nom;
            }
            Debug.DrawRay(beg+new Vector3(0,0.1f,0), front * holdDistance, Color.green);

            if (Physics2D.Raycast(beg+new Vector3(0,0.1f,0), front, holdDistance, LayerMask.GetMask("Box")))
            {
                RaycastHit2D r = Physics2D.Raycast(beg+new Vector3(0,0.1f,0), front, holdDistance, LayerMask.GetMask("Box"));
                _box = r.collider.gameObject;
                _box.GetComponent<BoxController>().isHolding = true;
                _myAnim.SetBool("Hold",true);
                newcollider2D.enabled=true;
                _box.GetComponent<BoxCollider2D>().enabled=false;

                if(GetComponentInParent<Jump>().CanJumpRun || _box.GetComponent<BoxController>().isGround){
                    newcollider2D.sharedMaterial=FrictionOn;
                }
                else{
                    newcollider2D.sharedMaterial=FrictionOff;
                }

                GetComponentInParent<Jump>().JumpScale = JumpScaleWithBox;
                GetComponentInParent<Jump>().FallScale = FallScaleWithBox;
                GetComponentInParent<Jump>().JumpSpeed = JumpSpeedWithBox;
                if(isFirstHold){
                    Vector2 newmanvelocity=(ManRigidbody2D.velocity*GetComponentInParent<ManController>().ManMass
                                            +_box.GetComponent<Rigidbody2D>().velocity*_box.GetComponent<BoxController>().BoxMass)
                                            /
                                            (GetComponentInParent<ManController>().ManMass
                                            +_box.GetComponent<BoxController>().BoxMass);
                    ManRigidbody2D.velocity=newmanvelocity;

                    isFirstHold=false;
                }
                boxbeg=_box.GetComponent<BoxController>().transform.position;
                _box.GetComponent<BoxController>().BoxRigidbody.gravityScale = 0;
                _box.GetComponent<BoxController>().transform.position = targetPosition;
                if(_box.GetComponent<BoxController>().isGround && !GetComponentInParent<Jump>().Jumpable){
                    GetComponentInParent<ManController>().Runable=false;
                    _box.GetComponent<BoxController>().BoxRigidbody.velocity=(beg-prebeg)/Time.deltaTime;
                }
                else{
                    _box.GetComponent<BoxController>().BoxRigidbody.velocity = ManRigidbody2D.velocity;
                }

                
                GetComponentInParent<Flip>().CanFlip=false;
            }
            else
            {
                _box.GetComponent<BoxController>().isHolding = false;
                newcollider2D.enabled=false;
                _myAnim.SetBool("Hold",false);
            }
        }
        else
        {
            _box.GetComponent<BoxController>().isHolding = false;
            newcollider2D.enabled=false;
            _myAnim.SetBool("Hold",false);
        }
        prebeg=beg;
    }

    void HoldBoxFix()
    {
        // Each step starts from the not-holding state: flipping is allowed, the box and man
        // colliders are on, the holder collider is off and jump values are back at their defaults.
        // The holding branch then undoes these, so releasing needs no cleanup of its own.
        GetComponentInParent<Flip>().CanFlip=true;
        // The box collider has to be re-enabled before the raycast below. The previous holding
        // step disabled it, and a disabled collider is not hit.
        _box.GetComponent<Collider2D>().enabled=true;
        ManTransform.gameObject.GetComponent<BoxCollider2D>().enabled=true;
        if((!ManTransform.gameObject.GetComponent<JackBox>().IsJack) && (!_box.GetComponent<BoxController>().isHolding)){
            // The man goes to layer 8 only when JackBox's IsJack is off and the box isn't held;
            // layer 15 is set while holding.
            ManTransform.gameObject.layer=8;
        }
        newcollider2D.enabled=false;
        beg=ManTransform.position;

        GetComponentInParent<Jump>().JumpScale = JumpScale;
        GetComponentInParent<Jump>().FallScale = FallScale;
        GetComponentInParent<Jump>().JumpSpeed = JumpSpeed;
        if (isHold&&!GetComponentInParent<ManSwitch>().IsSwitch)
        {
            // The target is holdDistance ahead on x in the facing direction. For example, at (2,1)
            // facing left with holdDistance 0.8, it is (1.2,1).
            if (GetComponentInParent<Flip>().IsRight)
            {
                targetPosition = beg + new Vector3(holdDistance, 0, 0);
                front = nom;
            }
            else
            {
                targetPosition = beg + new Vector3(-holdDistance, 0, 0);
                front = -1 * nom;
            }
            Debug.DrawRay(beg+new Vector3(0,0.1f,0), front * holdDistance, Color.green);

            // The ray starts 0.1 above the man and sees only the Box layer, so only a box within
            // holdDistance in front can be grabbed.
            if (Physics2D.Raycast(beg+new Vector3(0,0.1f,0), front, holdDistance, LayerMask.GetMask("Box")) )
            {
                RaycastHit2D r = Physics2D.Raycast(beg+new Vector3(0,0.1f,0), front, holdDistance, LayerMask.GetMask("Box"));
                _box = r.collider.gameObject;
                _box.GetComponent<BoxController>().isHolding = true;
                _myAnim.SetBool("Hold",true);
                // While holding, this collider takes over from the man's and the box's own
                // colliders, which are switched off.
                newcollider2D.enabled=true;

                ManTransform.gameObject.GetComponent<BoxCollider2D>().enabled=false;
                ManTransform.gameObject.layer=15;
                _box.GetComponent<BoxCollider2D>().enabled=false;



                // FrictionOn is used unless the man can jump-run while the box is off the ground.
                if(!GetComponentInParent<Jump>().CanJumpRun || _box.GetComponent<BoxController>().isGround){
                    newcollider2D.sharedMaterial=FrictionOn;
                }
                else{
                    newcollider2D.sharedMaterial=FrictionOff;
                }

                GetComponentInParent<Jump>().JumpScale = JumpScaleWithBox;
                GetComponentInParent<Jump>().FallScale = FallScaleWithBox;
                GetComponentInParent<Jump>().JumpSpeed = JumpSpeedWithBox;
                // On the first grab, the man takes the mass-weighted mean velocity. For example,
                // man mass 1 at (2,0) with box mass 3 at rest gives (0.5,0).
                if(isFirstHold){
                    Vector2 newmanvelocity=(ManRigidbody2D.velocity*GetComponentInParent<ManController>().ManMass
                                            +_box.GetComponent<Rigidbody2D>().velocity*_box.GetComponent<BoxController>().BoxMass)
                                            /
                                            (GetComponentInParent<ManController>().ManMass
                                            +_box.GetComponent<BoxController>().BoxMass);
                    ManRigidbody2D.velocity=newmanvelocity;

                    isFirstHold=false;
                }
                boxbeg=_box.GetComponent<BoxController>().transform.position;
                // With gravity off, the box is placed directly at the target point each step, so
                // it follows the man instead of falling.
                _box.GetComponent<BoxController>().BoxRigidbody.gravityScale = 0;
                _box.GetComponent<BoxController>().transform.position = targetPosition;
                // When the box is grounded and CanJumpRun is set, running is disabled and the box
                // gets the man's displacement since the last step divided by fixedDeltaTime. For
                // example, a move of 0.04 over 0.02 s gives 2. Otherwise the box copies the man's
                // velocity.
                if(_box.GetComponent<BoxController>().isGround && GetComponentInParent<Jump>().CanJumpRun){
                    GetComponentInParent<ManController>().Runable=false;
                    _box.GetComponent<BoxController>().BoxRigidbody.velocity=(beg-prebeg)/Time.fixedDeltaTime;
                }
                else{
                    _box.GetComponent<BoxController>().BoxRigidbody.velocity = ManRigidbody2D.velocity;
                }

                GetComponentInParent<Flip>().CanFlip=false;
            }
            else
            {
                _box.GetComponent<BoxController>().isHolding = false;
                newcollider2D.enabled=false;
                _myAnim.SetBool("Hold",false);
            }
        }
        else
        {
            _box.GetComponent<BoxController>().isHolding = false;
            newcollider2D.enabled=false;
            _myAnim.SetBool("Hold",false);
        }
        prebeg=beg;
        
    }
    void ThrowBox(){
        if(isHoldUp && _box.GetComponent<BoxController>().isHolding){
            // The recoil balances the throw's momentum: BoxMass/ManMass × ThrowingSpeed. For
            // example, box 2, man 1 and ThrowingSpeed 3 give a recoil of 6.
            float recoilSpeed=_box.GetComponent<BoxController>().BoxMass/GetComponentInParent<ManController>().ManMass*ThrowingSpeed;
                if(GetComponentInParent<Flip>().IsRight){
                    // When BoxController's IsBlowRight is set, the box gets no throw velocity, but
                    // the man still recoils.
                    if(!_box.GetComponent<BoxController>().IsBlowRight){
                        _box.GetComponent<BoxController>().BoxRigidbody.velocity+=ThrowingSpeed*Vector2.right;
                        ManRigidbody2D.velocity-=recoilSpeed*Vector2.right;
                    }
                    else{
                        ManRigidbody2D.velocity-=recoilSpeed*Vector2.right;
                    }
                    
                }
                else{
                    if(!_box.GetComponent<BoxController>().IsBlowLeft){
                        _box.GetComponent<BoxController>().BoxRigidbody.velocity-=ThrowingSpeed*Vector2.right;
                        ManRigidbody2D.velocity+=recoilSpeed*Vector2.right;
                    }
                    else{
                        ManRigidbody2D.velocity+=recoilSpeed*Vector2.right;
                    }
                }
            // This marks a throw, so ISPUSH blocks flipping and, once Jumpable, plays Push after a
            // delay.
            IsPush=true;
        }
        
    }
    void ISPUSH(){
        if(IsPush){
            GetComponentInParent<Flip>().CanFlip=false;
            if(GetComponentInParent<Jump>().Jumpable){
                // IsPush stays true during the 0.2 s wait, so every physics step in that time
                // keeps blocking flipping.
                StartCoroutine(DelayedExecution());
            }
        }
        
    }
    IEnumerator DelayedExecution()
    {
        // After the wait, IsPush is cleared and flipping is allowed again.
        yield return new WaitForSeconds(0.2f);
        IsPush=false;
        GetComponentInParent<Flip>().CanFlip=true;
        _myAnim.SetBool("Push",true);
    
    }
}
