/*
 * Plays run, jump, landing and walk sounds from the clip sets for the surface under the object.
 * Start picks the four active sets from the type chosen in the inspector. Every frame, GroundRay
 * casts down onto the FootstepSound layer and, by the collider's tag, switches the type and sets
 * through SwitchGroundType. RunFx, JumpFx, FallFx and WalkFx each pick a random clip from the
 * active set and play it on the one AudioSource, so a new call replaces the clip already playing.
 */
using UnityEngine;

public class FootStepFx : MonoBehaviour
{
    public GroundType type;

    AudioSource audioSource;
    /// <summary>
    /// These active sets point at one group of the surface arrays below, and all four are replaced
    /// together.
    /// </summary>
    AudioClip[] Run;

    AudioClip[] Jump;
    AudioClip[] Fall;
    AudioClip[] Walk;

    //自定义音效
    public AudioClip[] GrassRun;
    public AudioClip[] GrassJump;
    public AudioClip[] GrassFall;
    public AudioClip[] GrassWalk;
    public AudioClip[] RockRun;
    public AudioClip[] RockJump;
    public AudioClip[] RockFall;
    public AudioClip[] RockWalk;
    public AudioClip[] SandRun;
    public AudioClip[] SandJump;
    public AudioClip[] SandFall;
    public AudioClip[] SandWalk;
    public AudioClip[] WoodRun;
    public AudioClip[] WoodJump;
    public AudioClip[] WoodFall;
    public AudioClip[] WoodWalk;
    // Start is called before the first frame update
    void Start()
    {
        //从组件获取音效
        audioSource = gameObject.GetComponent<AudioSource>();

        // If type matches none of the four cases, the active sets stay null until a later ground
        // switch assigns them.
        switch (type)
        {
            case GroundType.Grass:
                Run = GrassRun;
                Jump = GrassJump;
                Fall = GrassFall;
                Walk = GrassWalk;
                break;
            case GroundType.Rock:
                Run = RockRun;
                Jump = RockJump;
                Fall = RockFall;
                Walk = RockWalk;
                break;
            case GroundType.Sand:
                Run = SandRun;
                Jump = SandJump;
                Fall = SandFall;
                Walk = SandWalk;
                break;
            case GroundType.Wood:
                Run = WoodRun;
                Jump = WoodJump;
                Fall = WoodFall;
                Walk = WoodWalk;
                break;
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        GroundRay();
    }

    /// <summary>
    /// Swaps all four clip sets to the new surface, so landing sounds follow a change of ground too.
    /// </summary>
    public void SwitchGroundType(GroundType groundtype)
    {
        // This returns without work when the surface is unchanged, so the per-frame ground ray
        // reassigns the arrays only on an actual change.
        if(groundtype != type)
        {
            type = groundtype;
            switch (type)
            {
                case GroundType.Grass:
                    Run = GrassRun;
                    Jump = GrassJump;
                    Fall = GrassFall;
                    Walk = GrassWalk;
                    break;
                case GroundType.Rock:
                    Run = RockRun;
                    Jump = RockJump;
                    Fall = RockFall;
                    Walk = RockWalk;
                    break;
                case GroundType.Sand:
                    Run = SandRun;
                    Jump = SandJump;
                    Fall = SandFall;
                    Walk = SandWalk;
                    break;
                case GroundType.Wood:
                    Run = WoodRun;
                    Jump = WoodJump;
                    Fall = WoodFall;
                    Walk = WoodWalk;
                    break;
            }
        }
    }
    void GroundRay()
    {
        float rayDistance = 0.3f;
        // The ray starts 0.1 below the pivot and reaches 0.3 further, so it finds FootstepSound
        // colliders from 0.1 to 0.4 below the pivot.
        Vector3 rayStart = transform.position - new Vector3(0, 0.1f, 0);
        Vector3 rayDirection = new Vector3(0, -1, 0);
        RaycastHit2D hit = Physics2D.Raycast(rayStart, rayDirection, rayDistance, LayerMask.GetMask("FootstepSound"));
        // No hit, or a tag other than the four listed, keeps the current type, so the last surface
        // stays active until another is found.
        if (hit.collider != null)
        {
            if(hit.collider.tag == "Grass")
            {
                SwitchGroundType(GroundType.Grass);
            }
            else if(hit.collider.tag == "Sand")
            {
                SwitchGroundType(GroundType.Sand);
            }
            else if (hit.collider.tag == "Rock")
            {
                SwitchGroundType(GroundType.Rock);
            }
            else if (hit.collider.tag == "Wood")
            {
                SwitchGroundType(GroundType.Wood);
            }
        }
    }
    public void RunFx()
    {
        // Random.Range with int arguments excludes its upper bound, so every index from 0 to
        // Length - 1 can be chosen.
        audioSource.clip = Run[Random.Range(0, Run.Length)];
        // Volume is set only for running. Rock and Wood vary between 0.1 and 0.3, Sand between 0.1
        // and 0.15, and Grass or any other type between 0.2 and 1.
        if(type == GroundType.Rock)
        {
            audioSource.volume = Random.Range(0.1f, 0.3f);
        }
        else if (type == GroundType.Sand)
        {
            audioSource.volume = Random.Range(0.1f, 0.15f);
        }
        else if (type == GroundType.Wood)
        {
            audioSource.volume = Random.Range(0.1f, 0.3f);
        }
        else
        {
            audioSource.volume = Random.Range(0.2f, 1f);
        }
        audioSource.Play();
    }
    public void JumpFx()
    {
        // Jump, fall and walk clips keep whatever volume the last RunFx set, since only RunFx
        // changes it.
        audioSource.clip = Jump[Random.Range(0, Jump.Length)];
        audioSource.Play();
    }
    public void FallFx()
    {
        audioSource.clip = Fall[Random.Range(0, Fall.Length)];
        audioSource.Play();
    }
    public void WalkFx()
    {
        audioSource.clip = Walk[Random.Range(0, Walk.Length)];
        audioSource.Play();
    }
}
