/*
 * Runs the physics state of a carriable box. Each physics step it adds extra rise and fall gravity
 * unless the box is held, and turns gravity off while held. It then refreshes public flags from
 * raycasts: whether the box stands on Ground, which sides have a Fan within one unit, and whether
 * a Plat beside it is tagged ChasePlat. isHolding is read here but never written, so another
 * script or the inspector decides when the box counts as carried.
 */
using UnityEngine;

public class BoxController : MonoBehaviour
{
    // Start is called before the first frame update
    private Vector3 front = new Vector3(0, -0.8f, 0);
    public Rigidbody2D BoxRigidbody;
    public bool isHolding;
    public bool isGround;
    public bool IsBlowLeft;
    public bool IsBlowRight;
    public bool IsBlowUp;
    public bool IsBlowDown;
    public bool IsChasePlat;
    public float JumpScale;
    public float FallScale;
    /// <summary>
    /// Reach of the three ground probes.
    /// </summary>
    public float distance;
    public float BoxMass;
    /// <summary>
    /// When true, releasing the box leaves gravityScale untouched, so it stays 0 after a hold.
    /// </summary>
    public bool IsFake;
    public Vector3 CheckPosition;
    public GameObject _man;

    /// <summary>
    /// Start points for the ground probes, rewritten on every call.
    /// </summary>
    private Vector3 beg, begL, begR;
    private void Start()
    {
        BoxRigidbody = this.GetComponent<Rigidbody2D>();
        // Start overwrites any value set in the inspector and looks the player up by the exact
        // name man.
        _man = GameObject.Find("man");
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void FixedUpdate()
    {
        JumpAddition();

        BeHeld();
        IsGround();
        IsFan();
        IsPlat();
    }
    public void BeHeld()
    {
        // Zero gravity while held stops gravity pulling the box while it is carried.
        if (isHolding)
        {
            BoxRigidbody.gravityScale = 0;
            return;
        }
        if (!IsFake)
        {
            // Real boxes get gravity 1 back on every step they are not held, which overrides any
            // other gravityScale change.
            BoxRigidbody.gravityScale = 1;
        }
    }
    private void IsGround()
    {
        // All three probes start 0.1 below the centre: one at the centre and one 0.28 to each
        // side. The box still counts as grounded when only one edge rests on a ledge.
        beg = this.transform.position - new Vector3(0, 0.1f, 0);
        begL = this.transform.position - new Vector3(0.28f, 0.1f, 0);
        begR = this.transform.position - new Vector3(-0.28f, 0.1f, 0);
        Debug.DrawRay(begL, front * distance, Color.green);
        Debug.DrawRay(begR, front * distance, Color.green);
        Debug.DrawRay(beg, front * distance, Color.green);
        // Only the Ground layer counts, so resting on another box or a platform leaves isGround
        // false.
        if (Physics2D.Raycast(begL, front, distance, LayerMask.GetMask("Ground")) || Physics2D.Raycast(begR, front, distance, LayerMask.GetMask("Ground")) || Physics2D.Raycast(beg, front, distance, LayerMask.GetMask("Ground")))
        {
            isGround = true;
        }
        else
        {
            isGround = false;
        }
    }
    private void IsPlatBlow()
    {
        beg = this.transform.position - new Vector3(0, 0.1f, 0);
        begL = this.transform.position - new Vector3(0.28f, 0.1f, 0);
        begR = this.transform.position - new Vector3(-0.28f, 0.1f, 0);
        Debug.DrawRay(begL, front * distance, Color.green);
        Debug.DrawRay(begR, front * distance, Color.green);
        Debug.DrawRay(beg, front * distance, Color.green);
        if (Physics2D.Raycast(beg, front, distance, LayerMask.GetMask("Plat")))
        {
            RaycastHit2D hit = Physics2D.Raycast(beg, front, distance, LayerMask.GetMask("Plat"));
            BoxRigidbody.velocity = new Vector2(hit.collider.gameObject.GetComponent<Rigidbody2D>().velocity.x, BoxRigidbody.velocity.y);
        }
    }
    private void IsFan()
    {
        float length = 1f;
        Vector3 pos = this.transform.position;
        Vector3 pos_up =this.transform.position + new Vector3(0, 0.2f, 0);
        Vector3 pos_down = this.transform.position - new Vector3(0, 0.2f, 0);
        Vector3 right = new Vector3(1, 0, 0);
        Vector3 up = new Vector3(0, 1, 0);
        // IsBlowRight only means a Fan collider lies within 1 unit to the right. Two rays, 0.2
        // above and below the centre, catch a fan that sits slightly off level.
        if (Physics2D.Raycast(pos_up, right , length, LayerMask.GetMask("Fan")) || Physics2D.Raycast(pos_down, right,length, LayerMask.GetMask("Fan")))
        {
            IsBlowRight = true;
        }
        else
        {
            IsBlowRight = false;
        }
        if (Physics2D.Raycast(pos_up, -right, length, LayerMask.GetMask("Fan")) || Physics2D.Raycast(pos_down, -right, length, LayerMask.GetMask("Fan")))
        {
            IsBlowLeft = true;
        }
        else
        {
            IsBlowLeft = false;
        }
        // Vertical fan checks use a single ray from the centre.
        if (Physics2D.Raycast(pos, up, length, LayerMask.GetMask("Fan")))
        {
            IsBlowUp = true;
        }
        else
        {
            IsBlowUp = false;
        }
        if (Physics2D.Raycast(pos, -up, length, LayerMask.GetMask("Fan")))
        {
            IsBlowDown = true;
        }
        else
        {
            IsBlowDown = false;
        }
    }
    private void FanBlock()
    {

        Vector3 pos = this.transform.position;
        Vector3 pos_up = this.transform.position + new Vector3(0, 0.25f, 0);
        Vector3 pos_down = this.transform.position - new Vector3(0, 0.25f, 0);
        Vector3 right = new Vector3(1, 0, 0);
        float length = 0.5f;
        if (IsBlowRight && isGround)
        {
            if (Physics2D.Raycast(pos, right, length, LayerMask.GetMask("Man", "HeavyBoxCollider")))
            {
                _man.layer = 7;
            }
            else
            {
                _man.layer = 8;
            }
        }
        if (IsBlowLeft && isGround)
        {
            if (Physics2D.Raycast(pos, -right, length, LayerMask.GetMask("Man", "HeavyBoxCollider")))
            {
                _man.layer = 7;
            }
            else
            {
                _man.layer = 8;
            }
        }
    }
    private void JumpAddition()
    {
        // No extra gravity while held. Together with BeHeld's zero gravity scale, this leaves a
        // held box's vertical velocity to whatever moves it.
        if (!isHolding)
        {
            if (BoxRigidbody.velocity.y > 0)
            {
                // With gravity −9.81, JumpScale 3 and a 0.02 s step, velocity.y drops about 0.39
                // more per step while rising.
                BoxRigidbody.velocity += Vector2.up * Physics2D.gravity.y * (JumpScale - 1) * Time.fixedDeltaTime;
            }
            if (BoxRigidbody.velocity.y < 0)
            {
                // FallScale works the same way while falling. Values above 1 make the box drop
                // faster.
                BoxRigidbody.velocity += Vector2.up * Physics2D.gravity.y * (FallScale - 1) * Time.fixedDeltaTime;
            }
        }
        
    }
    private void IsPlat()
    {
        float length = 0.4f;
        Vector3 pos = this.transform.position;
        Vector3 pos_up = this.transform.position + new Vector3(0, 0.2f, 0);
        Vector3 pos_down = this.transform.position - new Vector3(0, 0.2f, 0);
        Vector3 right = new Vector3(1, 0, 0);
        // Four probes, each 0.4 long, run to both sides from 0.2 above and below the centre. If
        // none hits, IsChasePlat is cleared.
        if (Physics2D.Raycast(pos_up, right, length, LayerMask.GetMask("Plat")) || Physics2D.Raycast(pos_down, right, length, LayerMask.GetMask("Plat")) || Physics2D.Raycast(pos_up, -right, length, LayerMask.GetMask("Plat")) || Physics2D.Raycast(pos_down, -right, length, LayerMask.GetMask("Plat")))
        {
            RaycastHit2D hit;
            // The casts are repeated to take the first hit in the order up-right, down-right,
            // up-left, down-left. When platforms touch both sides, the right-hand one decides.
            if (Physics2D.Raycast(pos_up, right, length, LayerMask.GetMask("Plat")))
            {
                hit = Physics2D.Raycast(pos_up, right, length, LayerMask.GetMask("Plat"));
            }
            else if (Physics2D.Raycast(pos_down, right, length, LayerMask.GetMask("Plat")))
            {
                hit = Physics2D.Raycast(pos_down, right, length, LayerMask.GetMask("Plat"));
            }
            else if (Physics2D.Raycast(pos_up, -right, length, LayerMask.GetMask("Plat")))
            {
                hit = Physics2D.Raycast(pos_up, -right, length, LayerMask.GetMask("Plat"));
            }
            else
            {
                hit = Physics2D.Raycast(pos_down, -right, length, LayerMask.GetMask("Plat"));
            }
            // This checks the tag, not the layer, so a Plat-layer object without the ChasePlat tag
            // clears the flag.
            if(hit.collider.gameObject.tag == "ChasePlat")
            {
                IsChasePlat = true;
            }
            else
            {
                IsChasePlat = false;
            }
        }
        else
        {
            IsChasePlat = false;
        }
    }
}
