using UnityEngine;

/// <summary>
/// Detects a box resting on the player's head and makes it move sideways with the player.
/// </summary>
public class JackBox : MonoBehaviour
{
    public float JumpSpeedWithBox;
    public float BoxChaseSpeed;
    private float _boxSizeX;

    //将自己顶起的箱子
    GameObject HeavyBox;
    public bool IsJack;

    //把自己原本的Layer存下来
    int thisLayer;
    // Start is called before the first frame update
    void Start()
    {
        // Takes the first object tagged "Box"; a different box that is carried takes its place,
        // with its own width, so the box restored on release is the last one carried.
        HeavyBox = GameObject.FindGameObjectWithTag("Box");
        _boxSizeX = HeavyBox.GetComponent<BoxCollider2D>().size.x;
        thisLayer = gameObject.layer;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void FixedUpdate()
    {
        Jack();
    }
    void Jack()
    {
        float rayDistance = 0.1f;
        Vector3 rayStart = transform.position + new Vector3(0, 0.3f, 0);
        Vector3 rayDirection = new Vector3(0, 1, 0);
        
        // Two short rays 0.12 either side of centre, from 0.3 to 0.4 above the pivot, so a box
        // slightly off centre still counts.
        bool JackBox_L = Physics2D.Raycast(rayStart - new Vector3(0.12f, 0, 0), rayDirection, rayDistance, LayerMask.GetMask("Box"));
        bool JackBox_R = Physics2D.Raycast(rayStart + new Vector3(0.12f, 0, 0), rayDirection, rayDistance, LayerMask.GetMask("Box"));
        if (JackBox_L||JackBox_R)
        {
            IsJack = true;
            // Layer 14 replaces the player's own layer while carrying; the layer saved in Start is
            // put back when the box leaves.
            gameObject.layer = 14;
            // IsBox is cleared again at the end of every ManController.JumpRun, so it has to be
            // set here on every physics step.
            GetComponent<ManController>().IsBox = true;
            RaycastHit2D hit;
            if(JackBox_L)
            {
                hit = Physics2D.Raycast(rayStart - new Vector3(0.12f, 0, 0), rayDirection, rayDistance, LayerMask.GetMask("Box"));
            }
            else
            {
                hit = Physics2D.Raycast(rayStart + new Vector3(0.12f, 0, 0), rayDirection, rayDistance, LayerMask.GetMask("Box"));
            }
            // Averaging toward the player's x velocity each step lets the box trail smoothly; its
            // own vertical speed is left alone.
            Vector2 velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, hit.rigidbody.velocity.y);
            hit.rigidbody.velocity = Vector2.Lerp(hit.rigidbody.velocity, velocity, 0.5f);
            if (hit.collider.gameObject != HeavyBox)
            {
                HeavyBox = hit.collider.gameObject;
                _boxSizeX = HeavyBox.GetComponent<BoxCollider2D>().size.x;
            }
            // Narrows the carried box's collider width to 0.45 while it rides on the player.
            hit.collider.gameObject.GetComponent<BoxCollider2D>().size= new Vector2(0.45f, hit.collider.gameObject.GetComponent<BoxCollider2D>().size.y);
        }
        else
        {
            IsJack = false;
            gameObject.layer = thisLayer;
            HeavyBox.GetComponent<BoxCollider2D>().size = new Vector2(_boxSizeX, HeavyBox.GetComponent<BoxCollider2D>().size.y);
        }

    }
}
