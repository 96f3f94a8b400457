/*
 * Copies the velocity of box onto this body every physics step, with gravity off, so the two move
 * together. When the box rises faster than 1 unit per second, UpVelPlus is added on top.
 */
using UnityEngine;

public class FakeBox : MonoBehaviour
{
    public GameObject box;
    public GameObject man;

    private Rigidbody2D _rd;
    private Rigidbody2D _boxrd;
    private bool _isFakeX;
    private bool _isFakeY;
    private Vector2 _preBoxVel;
    public float UpVelPlus;
    // Start is called before the first frame update
    void Start()
    {
        _preBoxVel = new Vector2(0, 0);
        _rd = GetComponent<Rigidbody2D>();
        _boxrd = box.GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        GetBoxSpeed();

        // Gravity is zeroed on every step, after the copy, so only the copied velocity moves this
        // body.
        _rd.gravityScale = 0;
    }
    void GetBoxSpeed()
    {
        _rd.velocity = _boxrd.velocity;

        if(_rd.velocity.y > 1)
        {
            _rd.velocity += new Vector2(0, UpVelPlus);
        }
    }
}
