/*
 * Holds whether an InZoomObj is inside a trigger tagged DollyZoom.
 */
using UnityEngine;

public class DollyZoom : MonoBehaviour
{
	public bool inDollyZoomZone;
}
