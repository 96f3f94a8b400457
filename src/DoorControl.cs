/*
 * A door piece whose parent holds a Button. Each physics step it rises while the button's IsOpen
 * is true and sinks otherwise, moving along world up at speed times the step length.
 */
using UnityEngine;

public class DoorControl : MonoBehaviour
{
    // Start is called before the first frame update
    Transform DoorTransform;
    Rigidbody2D DoorRigidbody;
    public float speed;
    Vector3 front = new Vector3(0, 1, 0);
    void Start()
    {
        DoorTransform = this.GetComponent<Transform>();
        DoorRigidbody = this.GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        bool isOpen = DoorTransform.parent.gameObject.GetComponent<Button>().IsOpen;
        if (isOpen)
        {
            Up();
        }
        else
        {
            Down();
        }
    }
    void Down()
    {
        Vector2 vel = -speed * Time.fixedDeltaTime * front;
        DoorRigidbody.velocity = vel;
    }
    void Up()
    {
        Debug.DrawRay(DoorTransform.position, front * 0.1f, Color.green);
        // Rising stops while a 0.1 ray upward finds the Ignore Door layer. Sinking has no probe,
        // so only collisions stop it.
        if (Physics2D.Raycast(DoorTransform.position, front, 0.1f, LayerMask.GetMask("Ignore Door")))
        {
            DoorRigidbody.velocity = new Vector2(0, 0);
        }
        else
        {

            Vector2 vel = speed * Time.fixedDeltaTime * front;
            DoorRigidbody.velocity = vel;
        }
    }
}
