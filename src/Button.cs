/*
 * A pressure button. Each frame it casts three short rays along its up axis, from its centre and
 * 0.37 to each side. It counts as pressed while any ray hits a Box, HeavyBoxCollider or FakeBox
 * object. Pressing sets IsOpen, sets the ISPRESS animator bool and turns off the button's own
 * collider; release undoes all three. A door whose parent is this button reads IsOpen each physics
 * step.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    private Animator anim;
    private Transform ButtonTransform;
    private BoxCollider2D ButtonBoxCollider;
    private Vector3 front;
    public bool IsOpen;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        ButtonBoxCollider = GetComponent<BoxCollider2D>();
        ButtonTransform = GetComponent<Transform>();
        // front is taken once at Start, so rotating the button later does not turn the probes.
        front = ButtonTransform.up;

    }
    /// <summary>
    /// Sideways offset of the two outer probes.
    /// </summary>
    private Vector3 length = new Vector3(0.37f, 0, 0);
    // Update is called once per frame
    void Update()
    {
        isPress();
    }

    private void isPress()
    {
        float distance = 0.2f;
        Debug.DrawRay(ButtonTransform.position + length + new Vector3(0, 0.1f, 0), front * distance, Color.green);
        Debug.DrawRay(ButtonTransform.position + new Vector3(0, 0.1f, 0), front * distance, Color.green);
        Debug.DrawRay(ButtonTransform.position - length + new Vector3(0, 0.1f, 0), front * distance, Color.green);
        // Each ray travels only 0.2, so a box must sit right on the button to hold it down. It
        // opens again on the first frame nothing is in reach.
        if (Physics2D.Raycast(ButtonTransform.position + length, front, distance, LayerMask.GetMask("Box", "HeavyBoxCollider", "FakeBox")) || Physics2D.Raycast(ButtonTransform.position, front, distance, LayerMask.GetMask("Box", "HeavyBoxCollider", "FakeBox")) || Physics2D.Raycast(ButtonTransform.position - length, front, distance, LayerMask.GetMask("Box", "HeavyBoxCollider", "FakeBox")))
        {
            IsOpen = true;
            anim.SetBool("ISPRESS", true);
            ButtonBoxCollider.enabled = false;
        }
        else
        {
            IsOpen = false;
            anim.SetBool("ISPRESS", false);
            ButtonBoxCollider.enabled = true;
        }
    }
}
