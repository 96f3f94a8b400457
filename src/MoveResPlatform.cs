/*
 * Holds the flag that MoveResPlatformSwitch turns on.
 */
using UnityEngine;

public class MoveResPlatform : MonoBehaviour
{
	public bool moveSwitch;
}
