/*
 * Measures this object's velocity from how far its transform moved over the last physics step. For
 * example, moving 0.1 in a 0.02 s step gives 5 per second.
 */
using UnityEngine;

public class CurrentVelocity : MonoBehaviour
{
    // Start is called before the first frame update
    public Vector3 Velocity;

    private Vector3 preposition;
    void Start()
    {
        // Seeding with the start position makes the first reading zero, unless the object moved
        // before its first physics step.
        preposition = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        CURRENT_VELOCITY();
    }
    void CURRENT_VELOCITY()
    {
        Vector3 pos = this.transform.position;//测量主物体在本帧的位置
        Velocity = (pos - preposition) / Time.fixedDeltaTime;//计算位移（两帧的位置差）
        preposition = pos;//储存主物体在上一帧的位置
    }
}
