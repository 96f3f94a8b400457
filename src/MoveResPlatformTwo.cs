/*
 * Holds the flag that MoveResPlatformSwitchLeft turns on.
 */
using UnityEngine;

public class MoveResPlatformTwo : MonoBehaviour
{
	public bool moveSwitch;
}
