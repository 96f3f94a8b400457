/*
 * Moves the camera each physics step smoothly toward the target's x and y while keeping the
 * camera's own depth.
 */
using UnityEngine;

namespace AlviTra.PixelScifiLandscape.Sample
{
	[AddComponentMenu("AlviTra/PixelScifiLandscape/Sample/Camera/CameraFollowTarget")]
	public class CameraFollowTarget : MonoBehaviour
	{
		public Transform target;
		public float smoothTime = 0.5f;

		/// <summary>
		/// SmoothDamp reads and updates this velocity every step, so it must persist between calls.
		/// </summary>
		private Vector3 m_f3FollowVelocity;

		private void FixedUpdate()
		{
			Vector3 f3CurrentPos = transform.position;
			Vector2 f2TargetPos = target.position;

			Vector3 f3NewPos = Vector3.SmoothDamp((Vector2)f3CurrentPos
				, f2TargetPos, ref m_f3FollowVelocity, smoothTime);

			f3NewPos.z = f3CurrentPos.z;

			transform.position = f3NewPos;
		}
	}
}
