/*
 * Moves the main camera a whole screen at a time. When the player tagged Man leaves the band half
 * a screen above or below the camera centre, the camera shifts one full screen height that way.
 * The screen size comes from this object's BoxCollider2D, which is turned off after it is read.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    Camera mainCamera;
    Transform ManPos;
    private BoxCollider2D boxCol;
    private float cameraHalfWidth;
    private float cameraHalfHeight;
    void Awake()
    {
        mainCamera = Camera.main;
        ManPos = GameObject.FindGameObjectWithTag("Man").transform;
        boxCol = this.GetComponent<BoxCollider2D>();
        cameraHalfWidth = boxCol.size.x * 0.5f;
        cameraHalfHeight = boxCol.size.y * 0.5f;
        boxCol.enabled = false;
    }

    private void FixedUpdate()
    {
        CameraFollow(ManPos.position);
    }
    void CameraFollow(Vector3 targetPos)
    {
        float newPosY = mainCamera.transform.position.y;
        float newPosX = mainCamera.transform.position.x;
        if (targetPos.y > (newPosY + cameraHalfHeight))
        {
            // Example: collider height 10 gives a half height of 5. A camera at y 0 moves to 10
            // once the player rises above 5. X never changes, and there is at most one shift per
            // step in each direction.
            newPosY += 2 * cameraHalfHeight;
            mainCamera.transform.position = new Vector3(newPosX, newPosY, mainCamera.transform.position.z);
        }
        if (targetPos.y < (newPosY - cameraHalfHeight))
        {
            newPosY -= 2 * cameraHalfHeight;
            mainCamera.transform.position = new Vector3(newPosX, newPosY, mainCamera.transform.position.z);
        }
    }

}
