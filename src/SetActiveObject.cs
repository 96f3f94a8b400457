/*
 * Deactivates its object two seconds after it becomes active. Update starts a new waiting
 * coroutine every frame until then.
 */
using System.Collections;
using UnityEngine;

public class SetActiveObject : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		StartCoroutine("SetGameObject");
	}

	private IEnumerator SetGameObject()
	{
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);
	}
}
