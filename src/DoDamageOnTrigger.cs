/*
 * Sends damageValue to an object named Player on every physics step that it stays inside this
 * trigger.
 */
using UnityEngine;

public class DoDamageOnTrigger : MonoBehaviour
{
	[SerializeField]
	private float damageValue;

	private void OnTriggerStay2D(Collider2D collision)
	{
		if (collision.gameObject.name == "Player")
		{
			collision.gameObject.SendMessage("ReceiveDamage", damageValue);
		}
	}
}
