/*
 * Drives a built level frame by frame and checks the man's movement, jumping, flipping, box
 * holding, box riding, position switching, platform bouncing, health messages, footstep sounds and
 * velocity metering. Each test starts from the reset scene that the SceneTest constructor gives.
 * Level.Build lays out the man, the "Heavy Box", the ground and the other named objects that Find
 * looks up. Tests that need a second layout call Engine.Reset before building again, so no object
 * or input is left over from the first half.
 */
using UnityEngine;
using Xunit;
using static Level;

/// <summary>
/// Inherits Run, Press, Find and Actor from SceneTest, and the reset to an empty scene at time 0
/// before each test.
/// </summary>
public class ManTests : SceneTest
{
    /// <summary>
    /// Looked up again on each access, so it still finds the body after Engine.Reset and a fresh
    /// Build.
    /// </summary>
    static Rigidbody2D Man => Find<Rigidbody2D>("man");
    static Rigidbody2D Box => Find<Rigidbody2D>("Heavy Box");

    [Fact]
    public void ManControllerRunsEasedAndSlowsBesideABox()
    {
        Build();
        Input.SetAxis("Horizontal", 1);
        Run(3);
        // The speed eases toward the cap instead of jumping to it: 2.25 after 3 frames, against
        // the 3 reached by frame 23.
        Assert.Equal(2.25f, Man.velocity.x, 2);
        Run(20);
        Assert.Equal(3, Man.velocity.x, 2);
        Assert.True(Find<Animator>("man").GetBool("Run"));
        Engine.Reset();
        Build();
        // At x 2.56 the man stands next to the box, which is where the slower walking speed
        // applies.
        GameObject.Find("man").transform.position = new Vector3(2.56f, 0.3f, 0);
        Input.SetAxis("Horizontal", 1);
        Run(3);
        // Beside the box the same 3 frames give 1.125, half of the 2.25 seen in open ground, and
        // the animator switches to Walk instead of Run.
        Assert.Equal(1.125f, Man.velocity.x, 2);
        Assert.True(Find<Animator>("man").GetBool("Walk"));
    }

    [Fact]
    public void ManControllerIsBlockedByAPlatOnTheFacingSideOnly()
    {
        Build();
        // A thin plat just to the man's right stops rightward input entirely.
        Obj("plat", 0.3f, 0.25f, "Plat", 0.2f, 0.5f);
        Input.SetAxis("Horizontal", 1);
        Run(10);
        Assert.Equal(0, Man.velocity.x, 2);
        Input.SetAxis("Horizontal", -1);
        Run(20);
        // The same plat does not hold back movement away from it, so the speed reaches the full 3.
        Assert.Equal(-3, Man.velocity.x, 2);
    }

    [Fact]
    public void ManControllerAddsAirControlUpToTheCap()
    {
        Build();
        GameObject.Find("man").transform.position = new Vector3(0, 5, 0);
        Input.SetAxis("Horizontal", 1);
        Run(6);
        // In the air the added speed builds up more slowly, 1 after 6 frames, but still stops near
        // the ground cap of 3.
        Assert.Equal(1, Man.velocity.x, 2);
        Run(30);
        Assert.InRange(Man.velocity.x, 3, 3.2f);
    }

    [Fact]
    public void ManControllerRidesABoxThatChasesAPlatform()
    {
        Build();
        // Starting at height 1.5 over the box, the man drops and rests on its top, about 0.8 up.
        GameObject.Find("man").transform.position = new Vector3(3, 1.5f, 0);
        Run(30);
        Assert.InRange(Man.position().y, 0.77f, 0.83f);
        Box.velocity = new Vector2(1, 0);
        // The ChasePlat tag is what sets the box's IsChasePlat, and while it is set the rider
        // takes the box's velocity of 1.
        Obj("chase", 3.5f, 0.25f, "Plat", 0.3f, 0.5f).tag = "ChasePlat";
        Run(3);
        Assert.True(Find<BoxController>("Heavy Box").IsChasePlat);
        Assert.Equal(1, Man.velocity.x, 2);
    }

    [Fact]
    public void JumpLeavesTheGroundWithSoundsFlagsAndFriction()
    {
        Build();
        Run(2);
        Press("Jump");
        // One pressed frame sets the jump speed of 6 straight away, with the Jump animator flag
        // and the grass jump clip.
        Assert.Equal(6, Man.velocity.y, 2);
        Assert.True(Find<Animator>("man").GetBool("Jump"));
        Assert.Equal("GrassJump", Find<AudioSource>("man").clip.name);
        Run(10);
        // Friction is taken off while airborne, so the man slides along walls instead of sticking
        // to them. It is put back on landing, together with the fall clip and Idle.
        Assert.Same(Find<Jump>("man").FrictionOff, Man.sharedMaterial);
        Run(40);
        Assert.Equal("GrassFall", Find<AudioSource>("man").clip.name);
        Assert.Same(Find<Jump>("man").FrictionOn, Man.sharedMaterial);
        Assert.True(Find<Animator>("man").GetBool("Idle"));
    }

    [Fact]
    public void JumpBuffersAPressJustBeforeLanding()
    {
        Build();
        GameObject.Find("man").transform.position = new Vector3(0, 0.6f, 0);
        // From 0.6 up the man is still in the air when Jump is pressed for one frame. The jump
        // still fires once he lands within the next 15 frames.
        Press("Jump");
        Run(15);
        Assert.True(Man.velocity.y > 0);
    }

    [Fact]
    public void JumpRisesLowerWhenReleasedOrHeldPastTheLimitAndFallsFaster()
    {
        Build();
        Run(2);
        Press("Jump", 6);
        // While Jump is held, gravity takes 0.196 per frame: 5 frames after the take-off frame
        // leave 6 − 0.98.
        Assert.Equal(6 - 5 * 0.196f, Man.velocity.y, 2);
        Run(5);
        // After release, ordinary gravity goes on and an extra 0.392 pull is added on 4 of the 5
        // frames, so the rise is cut short.
        Assert.Equal(6 - 10 * 0.196f - 4 * 0.392f, Man.velocity.y, 2);
        Engine.Reset();
        Build();
        Run(2);
        Press("Jump", 16);
        // Holding for 16 frames brings the same 4 extra pulls as releasing, so a held jump still
        // tops out.
        Assert.Equal(6 - 15 * 0.196f - 4 * 0.392f, Man.velocity.y, 2);
        Engine.Reset();
        Build();
        GameObject.Find("man").transform.position = new Vector3(0, 5, 0);
        Run(5);
        // A plain fall also gets the extra pull: 5 frames give 9 gravity steps instead of 5.
        Assert.Equal(-9 * 0.1962f, Man.velocity.y, 2);
    }

    [Fact]
    public void FlipFacesTheSignOfTheVelocity()
    {
        Rigidbody2D body = Actor("man", 0, 0, vx: -1);
        Flip flip = body.gameObject.AddComponent<Flip>();
        flip.CanFlip = true;
        Run(2);
        Assert.False(flip.IsRight);
        // Facing left is a 180 degree turn about y, not a negative scale.
        Assert.Equal(180, body.transform.rotation.eulerAngles.y, 2);
        // A speed of 0.05 is too small to count, so the facing stays as it was.
        body.velocity = new Vector2(0.05f, 0);
        Run(1);
        Assert.False(flip.IsRight);
        body.velocity = new Vector2(1, 0);
        Run(1);
        Assert.True(flip.IsRight);
    }

    [Fact]
    public void ManHoldCarriesTheBoxAndThrowsIt()
    {
        Build();
        GameObject.Find("man").transform.position = new Vector3(2.4f, 0.3f, 0);
        Man.velocity = new Vector2(3, 0);
        Input.SetButton("HoldBox", true);
        Run(2);
        // Grabbing the box slows the man from 3 to 1.5 / 3.
        Assert.Equal(1.5f / 3, Man.velocity.x, 3);
        Run(1);
        Assert.True(Find<BoxController>("Heavy Box").isHolding);
        // While held, the box sits 0.5 ahead of the man. The man moves to layer 15, the box loses
        // its gravity and the jump speed drops from 6 to 4.
        Assert.Equal(Man.position().x + 0.5f, Box.position().x, 2);
        Assert.Equal(15, GameObject.Find("man").layer);
        Assert.Equal(0, Box.gravityScale);
        Assert.Equal(4, Find<Jump>("man").JumpSpeed);
        Input.SetButton("HoldBox", false);
        Run(1);
        // Releasing throws the box 12 faster than the man and pushes the man back at −8.
        Assert.Equal(4 + 8, Box.velocity.x - Man.velocity.x, 2);
        Assert.Equal(-8, Man.velocity.x, 0);
        Run(5);
        // Turning is locked for a while after the throw, so the recoil does not flip the man to
        // face backward. Turning and the jump speed of 6 come back within 20 frames.
        Assert.False(Find<Flip>("man").CanFlip);
        Assert.Equal(1, Box.gravityScale);
        Run(15);
        Assert.True(Find<Flip>("man").CanFlip);
        Assert.Equal(6, Find<Jump>("man").JumpSpeed);
    }

    [Fact]
    public void ManHoldOnlyRecoilsWhenAFanBlocksTheThrow()
    {
        Build();
        GameObject.Find("man").transform.position = new Vector3(2.4f, 0.3f, 0);
        // A fan just past the box blocks the throw. The box stays still, but the man still recoils
        // at −8.
        Obj("fan", 3.7f, 0.3f, "Fan", 0.2f, 0.6f);
        Input.SetButton("HoldBox", true);
        Run(3);
        Input.SetButton("HoldBox", false);
        Run(1);
        Assert.Equal(0, Box.velocity.x, 2);
        Assert.Equal(-8, Man.velocity.x, 2);
    }

    [Fact]
    public void JackBoxCarriesABoxDroppedOnTheHeadAlongWithTheMan()
    {
        Build();
        GameObject.Find("Heavy Box").transform.position = new Vector3(0, 1.5f, 0);
        Run(30);
        Assert.True(Find<JackBox>("man").IsJack);
        // A box that lands on the man's head puts him on layer 14 and narrows the box collider
        // from 0.5 to 0.45 while he carries it.
        Assert.Equal(14, GameObject.Find("man").layer);
        Assert.InRange(Box.position().y, 0.82f, 0.88f);
        Assert.Equal(0.45f, Find<BoxCollider2D>("Heavy Box").size.x, 3);
        Input.SetAxis("Horizontal", 1);
        Run(40);
        Assert.True(Find<JackBox>("man").IsJack);
        Assert.InRange(Box.position().x - Man.position().x, -0.1f, 0.1f);
        // Carrying caps the walk at 1.5, and the box keeps pace centred over him.
        Assert.Equal(1.5f, Box.velocity.x, 2);
        // Moving the box away ends the carry on the next frame, which puts back layer 8 and the
        // 0.5 width.
        GameObject.Find("Heavy Box").transform.position = new Vector3(5, 0.25f, 0);
        Run(1);
        Assert.False(Find<JackBox>("man").IsJack);
        Assert.Equal(8, GameObject.Find("man").layer);
        Assert.Equal(0.5f, Find<BoxCollider2D>("Heavy Box").size.x, 3);
    }

    [Fact]
    public void ManSwitchSwapsPlacesAndMomentumWithTheBox()
    {
        Build();
        Run(2);
        Box.velocity = new Vector2(0.5f, 0);
        Press("SwitchPosition");
        Run(1);
        // The man and the box trade places, the man to x 3 and the box to 0. The man leaves with a
        // velocity of 1 after the box was moving at 0.5.
        Assert.Equal(3, Man.position().x, 1);
        Assert.Equal(1, Man.velocity.x, 2);
        Assert.Equal(0, Box.position().x, 2);
    }

    [Fact]
    public void ManSwitchIsBlockedByAnAutoDoorBetween()
    {
        Build();
        Obj("auto door", 1.5f, 1, "AutoDoor", 0.3f, 2);
        Run(2);
        Press("SwitchPosition");
        Run(1);
        Assert.Equal(0, Man.position().x, 2);
        // With an auto door between them, the swap does not happen and CanSwitch stays false.
        Assert.False(Find<ManSwitch>("man").CanSwitch);
    }

    [Fact]
    public void PlatJumpBouncesOffAPlatRestingOnGround()
    {
        Build();
        Obj("plat", 0, 0.1f, "Plat", 1, 0.2f);
        GameObject.Find("man").transform.position = new Vector3(0, 2, 0);
        float fall = 0;
        // Steps until the man first moves upward, keeping the last falling speed seen. The
        // 60-frame limit stops the loop if no bounce ever comes.
        for (int i = 0; i < 60 && Man.velocity.y <= 0; i++)
        {
            fall = Man.velocity.y;
            Run(1);
        }
        Assert.True(fall < -3);
        // A grounded plat sends the man back up at his falling speed plus 0.3.
        Assert.Equal(-fall + 0.3f, Man.velocity.y, 2);
    }

    [Fact]
    public void PlatJumpExchangesVerticalVelocityWithAFreePlat()
    {
        Build();
        Rigidbody2D plat = Level.Obj("plat", 0, 1, "Plat", 1, 0.2f).AddComponent<Rigidbody2D>();
        plat.gravityScale = 0;
        GameObject.Find("man").transform.position = new Vector3(0, 3, 0);
        float fall = 0;
        // The plat has a body without gravity, so it stays still until the man hits it.
        for (int i = 0; i < 60 && plat.velocity.y == 0; i++)
        {
            fall = Man.velocity.y;
            Run(1);
        }
        // The free plat takes on the man's falling speed less one gravity step, and the man is
        // left with one step of fall, −0.196.
        Assert.Equal(fall - 0.196f, plat.velocity.y, 2);
        Assert.Equal(-0.196f, Man.velocity.y, 2);
    }

    [Fact]
    public void ManHealthDiesOnRebornOrDamageAndTakesTheAnimationEvents()
    {
        // Named "Player" and built without Build, so only the Animator and ManHealth components
        // take part.
        var man = new GameObject("Player");
        Animator animator = man.AddComponent<Animator>();
        ManHealth health = man.AddComponent<ManHealth>();
        Press("Reborn");
        Assert.True(animator.GetBool("Death"));
        // SendMessage stands in for the animation events that call Reborn and Idle.
        man.SendMessage("Reborn");
        Assert.True(health.IsReborn);
        man.SendMessage("Idle");
        Assert.True(animator.GetBool("BorntoIdle"));
    }

    [Fact]
    public void FootStepFxPicksEveryClipFromTheSurfaceBelow()
    {
        Build();
        // The surface tag under the man decides the clip family, so "Rock" makes every clip a Rock
        // one.
        GameObject.Find("grass").tag = "Rock";
        Run(2);
        FootStepFx fx = Find<FootStepFx>("man");
        AudioSource audio = Find<AudioSource>("man");
        fx.RunFx();
        Assert.Equal("RockRun", audio.clip.name);
        // Run steps play at a volume between 0.1 and 0.3.
        Assert.InRange(audio.volume, 0.1f, 0.3f);
        fx.FallFx();
        Assert.Equal("RockFall", audio.clip.name);
        fx.WalkFx();
        Assert.Equal("RockWalk", audio.clip.name);
        fx.JumpFx();
        Assert.Equal("RockJump", audio.clip.name);
    }

    [Fact]
    public void CurrentVelocityMeasuresTheMoveOverAStep()
    {
        CurrentVelocity meter = Actor("meter", 0, 0, vx: 5).gameObject.AddComponent<CurrentVelocity>();
        Run(3);
        // The actor moves at 5 with no gravity, so the distance moved over each step gives back 5.
        Assert.Equal(5, meter.Velocity.x, 2);
    }
}

/// <summary>
/// Reads the transform instead of the body, as a Vector3, so tests can compare x and y after the
/// frame has run.
/// </summary>
static class BodyExtensions
{
    public static Vector3 position(this Rigidbody2D body) => body.transform.position;
}
