/*
 * Moves a door piece down along its own up axis each physics step while the parent's AutoDoor
 * reports IsDown, at the speed read once from that parent when the piece starts.
 */
using UnityEngine;

public class AutoDoorChild : MonoBehaviour
{
    private Transform DoorTransform;
    private Rigidbody2D DoorRigidbody;
    private float speed;
    void Start()
    {
        DoorTransform = this.GetComponent<Transform>();
        DoorRigidbody = this.GetComponent<Rigidbody2D>();
        speed = DoorTransform.parent.gameObject.GetComponent<AutoDoor>().speed;

    }
    private void FixedUpdate()
    {
        Down();
    }
    private void Down()
    {
        if (DoorTransform.parent.gameObject.GetComponent<AutoDoor>().IsDown)
        {
            // The velocity is speed times the step length. For example, speed 50 with a 0.02 s
            // step gives 1 unit per second. While IsDown is false, this script sets no velocity.
            Vector2 vel = -speed * Time.fixedDeltaTime * DoorTransform.up;
            DoorRigidbody.velocity = vel;
        }
    }
}
