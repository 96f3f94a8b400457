/*
 * Mirrors flipTransform horizontally after the frame's updates, so it faces the sign of the
 * Horizontal input.
 */
using UnityEngine;

namespace AlviTra.PixelScifiLandscape.Sample
{
	[AddComponentMenu("AlviTra/PixelScifiLandscape/Sample/Character/Character_FlipController")]
	public class Character_FlipController : MonoBehaviour
	{
		public Transform flipTransform;
		public Character_Input characterInput;

		private void LateUpdate()
		{
			Vector3 f3FlipScale = flipTransform.localScale;

			float fInputHorizontal = characterInput.Horizontal;
			// Zero input changes nothing, so the character keeps its last facing when it stops.
			if (fInputHorizontal > 0.0f)
			{
				f3FlipScale.x = 1.0f;
			}
			else if (fInputHorizontal < 0.0f)
			{
				f3FlipScale.x = -1.0f;
			}

			flipTransform.localScale = f3FlipScale;
		}
	}
}
