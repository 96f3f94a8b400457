/*
 * On any collision, tells the colliding object to jump with propultionForce and plays the boing
 * animation trigger.
 */
using UnityEngine;

public class Trampoline : MonoBehaviour
{
	[SerializeField]
	private float propultionForce;

	private Animator animator;

	private void Start()
	{
		animator = GetComponent<Animator>();
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		collision.gameObject.SendMessage("OnJumpInputDown", propultionForce);
		animator.SetTrigger("boing");
	}
}
