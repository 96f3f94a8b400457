/*
 * Each physics step while CanFlip is set, this turns the object to face its horizontal velocity.
 * It records the facing in IsRight, which ManController reads to choose which side to probe.
 */
using UnityEngine;

public class Flip : MonoBehaviour
{
    private Rigidbody2D _rb;
    public bool CanFlip;
    public bool IsRight;
    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        IsRight = true;
    }

    private void FixedUpdate()
    {
        FLIP();
    }
    void FLIP()
    {
        if (CanFlip)
        {
            if (Mathf.Abs(_rb.velocity.x) > Mathf.Epsilon)
            {
                // Speeds between -0.1 and 0.1 leave the rotation and IsRight unchanged, so a
                // nearly still body keeps its last facing.
                if (_rb.velocity.x > +0.1f)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                    IsRight = true;
                }
                if (_rb.velocity.x < -0.1f)
                {
                    transform.localRotation = Quaternion.Euler(0, 180, 0);
                    IsRight = false;
                }
            }
        }
    }
}
