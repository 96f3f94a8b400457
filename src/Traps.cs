/*
 * Kills a Man-tagged body on contact, but only if that body also lies on one of two vertical lines
 * at the trap's left and right edges.
 */
using UnityEngine;

public class Traps : MonoBehaviour {
    public float Width;
    public float Height;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
    private void OnCollisionEnter2D(Collision2D collision) {
        if(collision.collider.tag == "Man") {
            // Each ray starts 0.2 below centre at x ± Width/2 and runs Height upward, so Width and
            // Height must match the trap's size.
            if(Physics2D.Raycast(transform.position - new Vector3(Width / 2, 0.2f , 0), Vector3.up, Height, LayerMask.GetMask("Man"))
                || Physics2D.Raycast(transform.position + new Vector3(Width / 2,-0.2f, 0), Vector3.up, Height, LayerMask.GetMask("Man"))) {
                collision.gameObject.GetComponent<ManHealth>().Death();
            }
        }
        
    }
}
