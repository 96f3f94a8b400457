/*
 * When an object tagged Player enters, sets moveSwitch on the MoveResPlatformTwo found at Awake
 * and deactivates this switch so it fires once.
 */
using UnityEngine;

public class MoveResPlatformSwitchLeft : MonoBehaviour
{
	private MoveResPlatformTwo moveResPlatformTwo;

	private void Awake()
	{
		moveResPlatformTwo = FindObjectOfType<MoveResPlatformTwo>();
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.transform.tag == "Player")
		{
			moveResPlatformTwo.moveSwitch = true;
			gameObject.SetActive(false);
		}
	}
}
