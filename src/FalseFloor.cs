/*
 * A floor that collapses. When an object named Player enters its trigger, or triggerFloor is
 * ticked in the inspector, the next Update spawns the particles prefab at the floor's position and
 * destroys the floor.
 */
using UnityEngine;

public class FalseFloor : MonoBehaviour
{
    [Tooltip("This is public just so you can test it out in the inspector, idealy some game system will change this once.")]
    public bool triggerFloor;

    public GameObject particles;

    private void Update()
    {
        if (triggerFloor)
        {
            TriggerFloor();
            // This clears the flag so the floor collapses only once, even if the destroy has not
            // yet taken effect.
            triggerFloor = false;
        }
    }

    private void TriggerFloor()
    {
        Instantiate(particles).transform.position = transform.position;
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player" && !triggerFloor)
        {
            triggerFloor = true;
        }
    }
}
