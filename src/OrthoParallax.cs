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
			BGLayer[] bGLayers = BGLayers;
			for (int i = 0; i < bGLayers.Length; i++)
			{
				BGLayer bGLayer = bGLayers[i];
				// With a camera velocity of 4 and speedOverCam 0.5, each object in the layer moves
				// 2 units per second along x. Its y and z stay the same.
				float num = x * bGLayer.speedOverCam;
				GameObject[] bgs = bGLayer.bgs;
				foreach (GameObject gameObject in bgs)
				{
					float z = gameObject.transform.position.z;
					float y = gameObject.transform.position.y;
					float num2 = gameObject.transform.position.x;
					num2 += num * Time.deltaTime;
					Vector3 position = new Vector3(num2, y, z);
					gameObject.transform.position = position;
				}
			}
		}
	}
}
