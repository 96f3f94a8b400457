/*
 * Shifts background objects sideways as the camera on this object moves. Each layer moves at its
 * own fraction of the camera's x velocity. A negative fraction moves the layer against the camera.
 */
using UnityEngine;

public class OrthoParallax : MonoBehaviour
{
	[System.Serializable]
	public struct BGLayer
	{
		public GameObject[] bgs;

		[Range(-1f, 1f)]
		public float speedOverCam;
	}

	private Camera cam;

	public BGLayer[] BGLayers;

	private void Start()
	{
		cam = GetComponent<Camera>();
	}

	private void Update()
	{
		float x = cam.velocity.x;
		// When the camera is not moving sideways, no layer is touched.
		if (x != 0f)
		{
			foreach (BGLayer layer in BGLayers)
			{
				// With a camera velocity of 4 and speedOverCam 0.5, each object in the layer moves
				// 2 units per second along x. Its y and z stay the same.
				float layerSpeed = x * layer.speedOverCam;
				foreach (GameObject bg in layer.bgs)
				{
					float z = bg.transform.position.z;
					float y = bg.transform.position.y;
					float newX = bg.transform.position.x;
					newX += layerSpeed * Time.deltaTime;
					bg.transform.position = new Vector3(newX, y, z);
				}
			}
		}
	}
}
