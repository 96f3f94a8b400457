/*
 * Drives a platform that follows the player sideways. Each physics step it picks a target x
 * velocity toward _man, drops it to zero when the player is right beside it, and eases toward the
 * target. It then adds extra rise and fall gravity. _man is never looked up here, so it must be
 * assigned before the first physics step.
 */
using UnityEngine;

public class ChasePlat : MonoBehaviour
{
    // Start is called before the first frame update
    private Vector2 front = new Vector3(1, 0, 0);
    public float ChasePlatSpeed;
    public float PlatSpeedY;
    private Rigidbody2D ChasePlatRigidbody;
    private BoxCollider2D ChasePlatBoxCollider;
    public bool isFirstOnPlat = false;
    public GameObject _man;

    public float JumpScale;
    public float FallScale;
    void Start()
    {
        ChasePlatRigidbody = this.GetComponent<Rigidbody2D>();
        ChasePlatBoxCollider = this.GetComponent<BoxCollider2D>();
        isFirstOnPlat = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        Chase();
        JumpAddition();
    }
    private void Chase()
    {
        float length = 0.5f;
        Vector3 pos = this.transform.position;
        Vector3 pos_man = _man.transform.position;
        Vector2 vel_i;
        // Outside a 0.05 dead zone, the platform moves at full ChasePlatSpeed toward the player's
        // x position.
        if ((pos.x < pos_man.x) && Mathf.Abs(pos.x - pos_man.x) > 0.05)
        {
            vel_i = new Vector2(ChasePlatSpeed, ChasePlatRigidbody.velocity.y);
        }
        else if ((pos.x > pos_man.x) && Mathf.Abs(pos.x - pos_man.x) > 0.05)
        {
            vel_i = new Vector2(-ChasePlatSpeed, ChasePlatRigidbody.velocity.y);
        }
        else
        {
            // Inside the dead zone it copies the player's own x velocity, so it keeps pace once
            // lined up. The player object needs a Rigidbody2D.
            vel_i = new Vector2(_man.GetComponent<Rigidbody2D>().velocity.x, ChasePlatRigidbody.velocity.y);
        }
        
        Vector3 up = new Vector3(0, 0.2f, 0);
        Debug.DrawRay(pos + up, front * length, Color.green);
        Debug.DrawRay(pos + up, -front * length, Color.green);
        // Rays 0.5 long run to both sides from 0.2 above the centre. Man or ManwithBox there sets
        // the sideways target to zero, whatever the chase chose.
        if (Physics2D.Raycast(pos + up, front, length, LayerMask.GetMask("Man","ManwithBox")) || Physics2D.Raycast(pos + up, -front, length, LayerMask.GetMask("Man","ManwithBox")))
        {
            vel_i = new Vector2(0, ChasePlatRigidbody.velocity.y);
        }
        // A lerp of 0.1 closes a tenth of the gap each step. From rest toward speed 3 it gives
        // 0.3, then 0.57, which is much gentler than AutoPlat's 0.5.
        ChasePlatRigidbody.velocity = Vector2.Lerp(ChasePlatRigidbody.velocity, vel_i, 0.1f);

    }
    private void PushBox()
    {
        Vector3 pos = this.transform.position;
        float length = 0.4f;
        float k = 1;
        if (ChasePlatRigidbody.velocity.x > 0.1f)
        { 
            k = 1;
        }
        if (ChasePlatRigidbody.velocity.x < -0.1f)
        { 
            k = -1;
        }
        Debug.DrawRay(pos, k * front * length, Color.green);
        if (Physics2D.Raycast(pos, k * front, length, LayerMask.GetMask("Plat")))
        {
            RaycastHit2D hit = Physics2D.Raycast(pos, k*front, length, LayerMask.GetMask("Plat"));
            if(hit.collider.gameObject.tag == "ChasePlat")
            {
                Vector2 vel = new Vector2(ChasePlatRigidbody.velocity.x, hit.rigidbody.velocity.y);
                hit.rigidbody.velocity = vel;
            }
        }
    }
    private void JumpAddition()
    {
        if (ChasePlatRigidbody.velocity.y > 0)
        {
            // Same extra gravity as the boxes: JumpScale while rising, FallScale while falling.
            // Scales of 1 add nothing.
            ChasePlatRigidbody.velocity += Vector2.up * Physics2D.gravity.y * (JumpScale - 1) * Time.fixedDeltaTime;
        }
        if (ChasePlatRigidbody.velocity.y < 0)
        {
            ChasePlatRigidbody.velocity += Vector2.up * Physics2D.gravity.y * (FallScale - 1) * Time.fixedDeltaTime;
        }
    }
}
