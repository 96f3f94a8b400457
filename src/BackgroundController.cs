/*
 * Scrolls the renderer's texture offset by speed per second and wraps after each full cycle. At
 * 0.1 the texture repeats every ten seconds.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
	public float speed = 0.1f;

	public Renderer rend;

	private void Start()
	{
		rend = GetComponent<Renderer>();
	}

	private void Update()
	{
		float offset = Mathf.Repeat(Time.time * speed, 1f);
		rend.material.mainTextureOffset = new Vector2(-offset, 0f);
	}
}
