using UnityEngine;

/// <summary>
/// Death and rebirth are run through Animator triggers; Reborn and Idle take no callers here and
/// are fit to be animation events.
/// </summary>
public class ManHealth : MonoBehaviour
{
    private Animator anim;
    public float RebornTime;
    public bool IsReborn;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The "Reborn" button kills the player on purpose, so the death animation leads into
        // respawn.
        if(Input.GetButtonDown("Reborn"))
        {
            Death();
        }
    }
    public void Death()
    {
        anim.SetTrigger("Death");
    }
    public void ReceiveDamage(float damage)
    {
        Death();
    }
    void Reborn()
    {
        IsReborn = true;
    }
    void Idle()
    {
        anim.SetTrigger("BorntoIdle");
    }
}
