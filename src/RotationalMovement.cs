/*
 * Spins the object about its z axis at rotSpeed degrees per second. Each frame it rebuilds the
 * rotation from the current z angle.
 */
using UnityEngine;

public class RotationalMovement : MonoBehaviour
{
	public float rotSpeed;

	private float angle;

	private void Start()
	{
	}

	private void Update()
	{
		MoveRotate();
	}

	private void MoveRotate()
	{
		angle = transform.rotation.eulerAngles.z;
		angle += rotSpeed * Time.deltaTime;
		transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
	}
}
