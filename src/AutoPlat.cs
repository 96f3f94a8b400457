/*
 * Drives a patrolling platform. Each physics step it walks sideways and turns back when a short
 * ray ahead meets a solid layer. It stops moving sideways while the player is right beside it. It
 * then adds extra gravity while rising or falling, shaped by JumpScale and FallScale.
 */
using UnityEngine;

public class AutoPlat : MonoBehaviour
{
    // Start is called before the first frame update
    private Vector2 _front = new Vector3(1, 0, 0);
    public float AutoPlatSpeed;
    public float PlatSpeedY;
    public bool isFirstOnPlat = false;

    public float JumpScale;
    public float FallScale;
    private Rigidbody2D _rb;
    void Start()
    {
        _rb = this.GetComponent<Rigidbody2D>();
        isFirstOnPlat = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        Run();
        JumpAddition();
    }
    private void Run()
    {
        float length = 0.35f;
        Vector3 beg = this.transform.position;

        // The 0.35 probe flips _front in place, so the new direction holds on later steps until
        // another obstacle is met.
        if (Physics2D.Raycast(beg, _front, length, LayerMask.GetMask("Ground", "Box", "door", "ChasePlat", "AutoPlat")))
        {
            _front = -_front;
        }
        Vector2 vel_i;
        float man_length = 0.4f;
        Debug.DrawRay(beg, _front * man_length, Color.green);
        Debug.DrawRay(beg, -_front * man_length, Color.green);
        // Probes run both ways, so a player on either side stops the platform.
        if (Physics2D.Raycast(beg, _front, man_length, LayerMask.GetMask("Man")) || Physics2D.Raycast(beg, -_front, man_length, LayerMask.GetMask("Man")))
        {
            vel_i = new Vector2(0, _rb.velocity.y);
        }
        else
        {
            vel_i = new Vector2((AutoPlatSpeed) * _front.x, _rb.velocity.y);
        }
        // A lerp of 0.5 closes half the gap each step. Heading toward speed 2 from rest gives 1,
        // then 1.5, then 1.75.
        _rb.velocity = Vector2.Lerp(_rb.velocity, vel_i, 0.5f);
    }
    private void JumpAddition()
    {
        if (_rb.velocity.y > 0)
        {
            // A scale of 1 adds nothing. JumpScale 2 adds one more gravity step while rising, so
            // the pull is doubled.
            _rb.velocity += Vector2.up * Physics2D.gravity.y * (JumpScale - 1) * Time.fixedDeltaTime;
        }
        if (_rb.velocity.y < 0)
        {
            _rb.velocity += Vector2.up * Physics2D.gravity.y * (FallScale - 1) * Time.fixedDeltaTime;
        }
    }
}
