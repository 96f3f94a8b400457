/*
 * Moves the platform object through the points array in order at moveSpeed units per second. After
 * the last point it loops back to the first.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
	public GameObject platform;

	public Transform currentPoint;

	public Transform[] points;

	public int pointSelection;

	[Range(0f, 20f)]
	public float moveSpeed = 3f;

	public Rigidbody2D rb;

	private void Awake()
	{
		currentPoint = points[pointSelection];
		rb = GetComponent<Rigidbody2D>();
	}

	private void Update()
	{
		MoveObj();
	}

	private void MoveObj()
	{
		rb.MovePosition(transform.position + transform.forward * Time.deltaTime);
		platform.transform.position = Vector2.MoveTowards(platform.transform.position, currentPoint.position, Time.deltaTime * moveSpeed);
		// MoveTowards stops exactly on the target, so this check fires on arrival. With three
		// points, the selection cycles 0, 1, 2, 0.
		if (platform.transform.position == currentPoint.position)
		{
			pointSelection++;
			if (pointSelection == points.Length)
			{
				pointSelection = 0;
			}
			currentPoint = points[pointSelection];
		}
	}
}
