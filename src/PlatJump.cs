/*
 * Makes this body bounce on objects on the Plat layer. Each physics step, IsOnPlat casts three
 * downward rays. On the first step a plat appears below, it probes beneath that plat. If the plat
 * rests on ground, a door or a box, DropJump sends this body up; otherwise MomentalJump swaps
 * vertical velocities with the plat. IsFirstOnPlat decides whether the bounce speed is recomputed
 * or reused.
 */
using UnityEngine;
using UnityEngine.Rendering;
#pragma warning disable 0618
public class PlatJump : MonoBehaviour
{
    Rigidbody2D _rb;
    public float PlatJumpSpeed;
    public bool IsFirstEnter;
    /// <summary>
    /// When true, the next DropJump measures a fresh bounce speed from the fall; when false, it
    /// reuses PlatJumpSpeed.
    /// </summary>
    public bool IsFirstOnPlat;
    public bool IsWithBox;

    BoxCollider2D _boxCollider;
    public float RayDistance;
    float _currentDistance;
    public float RayWidth;
    private Animator _myAnim;
    Vector3 _front = new Vector3(0,-1,0);
    GameObject HeavyBox;

    int thisLayer;
    private GameObject collision;

    // Start is called before the first frame update
    void Start()
    {
        _rb=GetComponent<Rigidbody2D>();
        _myAnim = GetComponent<Animator>();
        HeavyBox=GameObject.Find("Heavy Box");
        IsFirstOnPlat=true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate() {

        IsOnPlat();


    }



    void DropJump()
    {

        // It bounces only when no box is held and the body is falling.
        if((!HeavyBox.GetComponent<BoxController>().isHolding)&& (_rb.velocity.y<0)){

            if(IsFirstOnPlat){
                // The bounce speed is the fall speed plus 0.3, so falling at -5 gives 5.3. Later
                // bounces reuse this value until it is reset.
                PlatJumpSpeed=-_rb.velocity.y+0.3f;
                if(_myAnim){
                    _myAnim.SetBool("Jump", true);
                }
                Vector2 newvel =new Vector2(_rb.velocity.x,PlatJumpSpeed);
                Debug.Log(newvel);
                _rb.velocity=newvel;
            }
            else{
                if(_myAnim){
                    _myAnim.SetBool("Jump", true);
                }
                Vector2 newvel =new Vector2(_rb.velocity.x,PlatJumpSpeed);
                _rb.velocity=newvel;
            
            }
            
        }
        

    }

    void MomentalJump(GameObject collision){
        // No velocity is exchanged while a box is held.
        if(!HeavyBox.GetComponent<BoxController>().isHolding){

            if(_myAnim){
                _myAnim.SetBool("Jump", true);
            }
            // Vertical velocities are exchanged with the platform and horizontal ones kept, e.g.
            // self (1,-4) and platform (3,0) become self (1,0), platform (3,-4).
            Vector2 targetvel=new Vector2(collision.GetComponent<Rigidbody2D>().velocity.x,_rb.velocity.y);
            Vector2 selfvel=new Vector2(_rb.velocity.x,collision.GetComponent<Rigidbody2D>().velocity.y);

            _rb.velocity=selfvel;
            collision.GetComponent<Rigidbody2D>().velocity=targetvel;
        }
    }


    void IsOnPlat(){
        // The ray length grows with vertical speed, so faster falls look further ahead. For
        // example, RayDistance 0.5 at a speed of -10 gives 0.56.
        _currentDistance=RayDistance+0.006f*Mathf.Abs(_rb.velocity.y);
        Vector3 beg=transform.position;
        // The side rays start RayWidth to the left and right of centre.
        Vector3 begleft=transform.position-new Vector3(RayWidth,0,0);
        Vector3 begright=transform.position-new Vector3(-RayWidth,0,0);
        Debug.DrawRay(begleft, _front*_currentDistance, Color.red);
        Debug.DrawRay(begright, _front*_currentDistance, Color.red);

        Debug.DrawRay(beg, _front*_currentDistance, Color.red);
          
        // This is an unmasked cast under the centre. If the object it hits is on neither layer 7
        // nor 8, it moves to layer 8 for the casts that follow and is put back at the end of the
        // method.
        RaycastHit2D hit=Physics2D.Raycast(beg, _front, _currentDistance);
        thisLayer=hit.collider.gameObject.layer;
        if(thisLayer!=8 && thisLayer != 7){
            hit.collider.gameObject.layer =8;
        }

        if(Physics2D.Raycast(beg, _front, _currentDistance, LayerMask.GetMask("Plat")) ||
           Physics2D.Raycast(begleft, _front, _currentDistance, LayerMask.GetMask("Plat")) ||
           Physics2D.Raycast(begright, _front, _currentDistance, LayerMask.GetMask("Plat"))){
            // IsFirstEnter is true only after a step with no plat below, so the response fires
            // once per arrival.
            if(IsFirstEnter){
                    RaycastHit2D r;
                // The centre hit is preferred, then the left, then the right.
                if(Physics2D.Raycast(beg, _front, _currentDistance, LayerMask.GetMask("Plat"))){
                    r=Physics2D.Raycast(beg, _front, _currentDistance, LayerMask.GetMask("Plat"));
                }
                else if(Physics2D.Raycast(begleft, _front, _currentDistance, LayerMask.GetMask("Plat"))){
                    r=Physics2D.Raycast(begleft, _front, _currentDistance, LayerMask.GetMask("Plat"));
                }
                else{
                    r=Physics2D.Raycast(begright, _front, _currentDistance, LayerMask.GetMask("Plat"));
                }
                
                collision=r.collider.gameObject;
                
                
                float upcurrent=0.3f;
                float x=0.1f;
                // The probes start 0.1 below the plat's centre and 0.1 to each side, and reach 0.3
                // down into the Ground, door or Box layers. A hit means the plat is resting on
                // something.
                Vector3 targetlocal=collision.gameObject.transform.position-new Vector3(0,0.1f,0);
                Vector3 targetlocalleft=collision.gameObject.transform.position-new Vector3(x,0.1f,0);
                Vector3 targetlocalright=collision.gameObject.transform.position-new Vector3(-x,0.1f,0);
                if(Physics2D.Raycast(targetlocal, _front, upcurrent, LayerMask.GetMask("Ground","door","Box"))||
                   Physics2D.Raycast(targetlocalleft, _front, upcurrent, LayerMask.GetMask("Ground","door","Box"))||
                   Physics2D.Raycast(targetlocalright, _front, upcurrent, LayerMask.GetMask("Ground","door","Box"))){
                       DropJump();
                       // After a bounce off a resting plat, the stored speed is reused next time,
                       // so the bounce is repeated at the same upward speed.
                       IsFirstEnter=false;
                       IsFirstOnPlat=false;
                   }
                else{
                    MomentalJump(collision);
                    IsFirstEnter=false;
                    IsFirstOnPlat=true;
                    // If the struck plat also has a PlatJump, it is told to measure its next
                    // bounce afresh.
                    if(collision.GetComponent<PlatJump>()){
                        collision.GetComponent<PlatJump>().IsFirstOnPlat=true;
                    }
                }
            }

        }
        else{
            IsFirstEnter=true;
        }
        // This uses the same layer test as above, so only an object that was moved gets restored.
        if(thisLayer!=8 && thisLayer !=7){
            hit.collider.gameObject.layer=thisLayer;
        }
    }

private void OnCollisionEnter2D(Collision2D coll) {

        // Six rays of length 0.4 go up and down from 0.1 below the centre and from 0.05 to each
        // side.
        float down=0.4f;
        Vector3 prelocal=transform.position-new Vector3(0,0.1f,0);
        Vector3 front=new Vector3(0,-1,0);
        Vector3 leftlocal=transform.position-new Vector3(0.05f,0.1f,0);
        Vector3 rightlocal=transform.position-new Vector3(-0.05f,0.1f,0);
        if(  (Physics2D.Raycast(leftlocal, front, down ,LayerMask.GetMask("Ground","Box","Plat","Ignore Door")))||
             (Physics2D.Raycast(rightlocal, front, down ,LayerMask.GetMask("Ground","Box","Plat","Ignore Door")))||
             (Physics2D.Raycast(prelocal, front, down ,LayerMask.GetMask("Ground","Box","Plat","Ignore Door")))||
             (Physics2D.Raycast(leftlocal, -front, down ,LayerMask.GetMask("Ground","Box","Plat","Ignore Door")))||
             (Physics2D.Raycast(rightlocal, -front, down ,LayerMask.GetMask("Ground","Box","Plat","Ignore Door")))||
             (Physics2D.Raycast(prelocal, -front, down ,LayerMask.GetMask("Ground","Box","Plat","Ignore Door")))
           ){
               // A contact near ground, a box, a plat or Ignore Door, with an object other than
               // the last recorded plat, resets the bounce speed. This is skipped before any plat
               // has been recorded.
               if(collision!= null && (coll.gameObject.name != collision.name)){
                    IsFirstOnPlat=true;
               }
            
            }
    }



}
