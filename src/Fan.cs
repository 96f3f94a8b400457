/*
 * Keeps a fan's trigger area in step with boxes that block it, and flags a "Man"-tagged object
 * while it stands inside. Each physics step BoxBlock casts along the fan's up axis and resizes the
 * BoxCollider2D height. A "Man" overlapping the trigger gets ManController.IsBlow set, and the
 * flag is cleared when it leaves.
 */
using UnityEngine;

public class Fan : MonoBehaviour
{
    private BoxCollider2D _collider;
    private float _distance;
    private AreaEffector2D _ef;
    private int mask;
    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<BoxCollider2D>();
        // The starting height is kept as the full reach. The ray length and the unblocked size
        // both come from it.
        _distance = _collider.size.y;
        _ef = GetComponent<AreaEffector2D>();
        mask = _ef.colliderMask;
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    private void FixedUpdate()
    {
        BoxBlock();
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Man")
        {
            collision.gameObject.GetComponent<ManController>().IsBlow = true;
            
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Man")
        {
            collision.gameObject.GetComponent<ManController>().IsBlow = false;
        }
    }
    void BoxBlock()
    {
        Vector3 raystart = transform.position;
        Vector3 rayDirection = transform.up;
        bool isBlock = Physics2D.Raycast(raystart, rayDirection, _distance, LayerMask.GetMask("Box", "HeavyBoxCollider"));
        if (isBlock)
        {
            RaycastHit2D hit = Physics2D.Raycast(raystart, rayDirection, _distance, LayerMask.GetMask("Box", "HeavyBoxCollider"));
            // This measures to the hit object's pivot, not to the hit point, and subtracts 1.5.
            // For example, a box pivot 4 units up gives 2.5, and the next step sets the height to
            // 5.
            float realDistance = (raystart - hit.transform.position).magnitude - 1.5f;
            Debug.DrawRay(raystart, rayDirection * realDistance, Color.green);
            _collider.size = new Vector2(_collider.size.x, realDistance * 2);
        }
        else
        {
            _collider.size = new Vector2(_collider.size.x, _distance);
        }
    }
}
