/*
 * Reads the Horizontal input axis each frame for the character's other sample scripts.
 */
using UnityEngine;

namespace AlviTra.PixelScifiLandscape.Sample
{
	[AddComponentMenu("AlviTra/PixelScifiLandscape/Sample/Character/Character_Input")]
	public class Character_Input : MonoBehaviour
	{
		public float Horizontal;

		private void Update()
		{
			Horizontal = Input.GetAxis("Horizontal");
		}
	}
}
