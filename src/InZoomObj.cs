/*
 * Sets the zoom-zone flag on the scene's DollyZoom while this object overlaps a trigger tagged
 * DollyZoom, and clears the flag on exit.
 */
using UnityEngine;

public class InZoomObj : MonoBehaviour
{
	private DollyZoom dolly;

	private void Start()
	{
		dolly = FindObjectOfType<DollyZoom>();
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.transform.tag == "DollyZoom")
		{
			dolly.inDollyZoomZone = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.transform.tag == "DollyZoom")
		{
			dolly.inDollyZoomZone = false;
		}
	}
}
