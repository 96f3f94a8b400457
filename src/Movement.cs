/*
 * Moves a saw along one axis at speed units per second. currentValue is the coordinate that moves:
 * x for onlyLeft and onlyRight, y for onlyDown and onlyUp. Each frame it is stepped and written back
 * to the position.
 */
using UnityEngine;

public enum MovementType
{
	onlyLeft,
	onlyRight,
	onlyDown,
	onlyUp
}

public class Movement : MonoBehaviour
{
	public MovementType movement;

	public float speed;

	public float currentValue;

	private void Update()
	{
		Vector3 position = transform.position;
		if (movement == MovementType.onlyLeft || movement == MovementType.onlyDown)
		{
			currentValue -= speed * Time.deltaTime;
		}
		else
		{
			currentValue += speed * Time.deltaTime;
		}
		if (movement == MovementType.onlyLeft || movement == MovementType.onlyRight)
		{
			position.x = currentValue;
		}
		else
		{
			position.y = currentValue;
		}
		transform.position = position;
	}
}
