/*
 * A one-shot switch. When an object tagged Player enters, it sets moveSwitch on the
 * MoveResPlatform found at Awake and deactivates itself.
 */
using UnityEngine;

public class MoveResPlatformSwitch : MonoBehaviour
{
	private MoveResPlatform moveResPlatform;

	private void Awake()
	{
		moveResPlatform = FindObjectOfType<MoveResPlatform>();
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.transform.tag == "Player")
		{
			moveResPlatform.moveSwitch = true;
			gameObject.SetActive(false);
		}
	}
}
