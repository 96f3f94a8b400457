/*
 * Swaps the man with the box on a SwitchPosition press, unless an AutoDoor lies between them.
 * Update latches the press. FixedUpdate checks the line of sight, swaps if allowed, then clears
 * the latch. IsSwitch is raised for ManHold.
 */
using UnityEngine;


public class ManSwitch : MonoBehaviour
{
    Rigidbody2D _rb;
    GameObject HeavyBox;
    Animator _myAnim;
    public bool IsSwitch;
    public bool CanSwitch;
    bool _isSwitch;
    void Awake()
    {
        HeavyBox=GameObject.FindGameObjectWithTag("Box");
    }



    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        _myAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Kept until the next physics step reads it, so a frame without one can't drop the press.
        _isSwitch|=Input.GetButtonDown("SwitchPosition");
        
    }
    private void FixedUpdate() {
        IsSwitchBlock();
        if(_isSwitch && CanSwitch){
            SwitchPositionWithBox();
        }
        _isSwitch=false;
    }

    void SwitchPositionWithBox()
    {
        Vector3 ThisBeg=transform.position;
        Vector2 ThisVel=_rb.velocity;

        transform.position=HeavyBox.transform.position;
        // Velocities trade momentum through the mass ratio. For example, box mass 2 at (1,0) gives
        // the man of mass 1 a velocity of (2,0), and the man's (3,0) gives the box (1.5,0).
        _rb.velocity=HeavyBox.GetComponent<Rigidbody2D>().velocity*HeavyBox.GetComponent<BoxController>().BoxMass/GetComponent<ManController>().ManMass;

        // The box lands 0.03 below the man's old position.
        HeavyBox.transform.position=ThisBeg-new Vector3(0,0.03f,0);
        HeavyBox.GetComponent<Rigidbody2D>().velocity=ThisVel*GetComponent<ManController>().ManMass/HeavyBox.GetComponent<BoxController>().BoxMass;


        IsSwitch=true;
        _isSwitch=false;
    }
    void IsSwitchBlock(){
        Vector3 selfbeg=transform.position;
        Vector3 targetbeg=HeavyBox.transform.position;

        Vector3 ToTarget=targetbeg-selfbeg;
        float length=Vector3.Distance(targetbeg,selfbeg);
        // The ray runs from the man to the box over exactly their distance and checks only the
        // AutoDoor layer.
        if(Physics2D.Raycast(selfbeg, ToTarget, length, LayerMask.GetMask("AutoDoor"))){
            CanSwitch=false;
        }
        else{
            CanSwitch=true;
        }
    }
}
