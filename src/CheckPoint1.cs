/*
 * Turns on the checkpoint icon and effect objects when something tagged collideTag enters the
 * trigger. Nothing here turns them off again.
 */
using UnityEngine;

public class CheckPoint1 : MonoBehaviour
{
	public GameObject checkPointIcon;

	public GameObject checkPointEffect;

	public string collideTag = "Player";

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == collideTag)
		{
			checkPointEffect.SetActive(true);
			checkPointIcon.SetActive(true);
		}
	}
}
