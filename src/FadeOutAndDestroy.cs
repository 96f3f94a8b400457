/*
 * Lowers the sprite's alpha in a straight line to zero over fadeOutTimer seconds, then deactivates
 * the object.
 */
using UnityEngine;

public class FadeOutAndDestroy : MonoBehaviour
{
	public float fadeOutTimer;

	private SpriteRenderer renderer;

	private void Start()
	{
		renderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		Color color = renderer.color;
		// The step is the full alpha range divided by fadeOutTimer. With fadeOutTimer 2, alpha
		// drops 0.5 per second and reaches zero after two seconds.
		color.a = Mathf.MoveTowards(color.a, 0f, 1f / fadeOutTimer * Time.deltaTime);
		renderer.color = color;
		if (color.a <= 0f)
		{
			gameObject.SetActive(false);
		}
	}
}
