/*
 * Moves a door along its downward axis once a ray up or down from its centre hits something on the
 * Man, Box or FakeBox layers within 500 units. The rays follow the up direction recorded at Start.
 * A hit sets IsDown after DelyTime seconds, and nothing here clears it.
 */
using UnityEngine;

public class AutoDoor : MonoBehaviour
{
	private Transform DoorTransform;

	private Rigidbody2D DoorRigidbody;

	private Vector3 front;

	public bool IsDown;

	public float speed;

	public float DelyTime;

	private void Start()
	{
		DoorTransform = GetComponent<Transform>();
		DoorRigidbody = GetComponent<Rigidbody2D>();
		front = DoorTransform.up;
	}

	private void FixedUpdate()
	{
		Survey();
		Down();
	}

	private void Down()
	{
		if (IsDown)
		{
			// Speed is multiplied by the fixed step, so speed 50 with a 0.02 step gives 1 unit per
			// second.
			Vector2 velocity = -speed * Time.fixedDeltaTime * DoorTransform.up;
			DoorRigidbody.velocity = velocity;
		}
	}

	private void Survey()
	{
		float distance = 500f;
		Vector3 position = transform.position;
		Debug.DrawRay(position, front * distance, Color.red);
		if (Physics2D.Raycast(position, front, distance, LayerMask.GetMask("Man", "Box", "FakeBox")) || Physics2D.Raycast(position, -front, distance, LayerMask.GetMask("Man", "Box", "FakeBox")))
		{
			Invoke("ISDOWN", DelyTime);
		}
	}

	private void ISDOWN()
	{
		IsDown = true;
	}
}
