/*
 * Places bodies and static boxes with Level's helpers, runs frames and checks the velocities,
 * flags and positions that the box, platform and mover scripts produce. Box builds a half-unit box
 * with the BoxController settings that the three BoxController tests share. Expected numbers
 * follow from the 0.02 s step, in which unit gravity adds 9.81 × 0.02 = 0.1962 of downward speed
 * to a body.
 */
using UnityEngine;
using Xunit;
using static Level;

public class BoxAndPlatformTests : SceneTest
{
    static BoxController Box(float x, float y)
    {
        Rigidbody2D body = Actor("box", x, y, "Box", "Box");
        body.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        BoxController box = body.gameObject.AddComponent<BoxController>();
        box.JumpScale = 3;
        box.FallScale = 2;
        box.distance = 0.3f;
        return box;
    }

    [Fact]
    public void BoxControllerFallsFasterLandsAndDropsGravityWhileHeld()
    {
        Obj("ground", 0, -0.5f, "Ground", 10, 1);
        BoxController box = Box(0, 3);
        Run(3);
        // The expected -0.981 is five 0.1962 steps of unit gravity, more than gravityScale 1 alone
        // gives in three steps (-0.589), so the test expects FallScale to have raised the scale
        // while falling.
        Assert.Equal(-5 * 0.1962f, box.BoxRigidbody.velocity.y, 2);
        Assert.False(box.isGround);
        Run(60);
        Assert.True(box.isGround);
        // Holding is expected to zero gravityScale on the next frame. Releasing a real box
        // restores it to 1, while a box with IsFake set keeps 0 after release.
        box.isHolding = true;
        Run(1);
        Assert.Equal(0, box.BoxRigidbody.gravityScale);
        box.isHolding = false;
        Run(1);
        Assert.Equal(1, box.BoxRigidbody.gravityScale);
        box.IsFake = true;
        box.isHolding = true;
        Run(1);
        box.isHolding = false;
        Run(1);
        Assert.Equal(0, box.BoxRigidbody.gravityScale);
    }

    [Fact]
    public void BoxControllerFlagsAFanWithinOneOnEachSide()
    {
        BoxController box = Box(0, 0);
        // The box's centre is at the origin, so these fans lie 0.9 to its right and 0.9 below it,
        // inside one unit on those sides, with none to its left or above.
        Obj("fan", 0.9f, 0.2f, "Fan", 0.2f, 0.2f);
        Obj("fan below", 0, -0.9f, "Fan", 0.2f, 0.2f);
        Run(2);
        Assert.True(box.IsBlowRight);
        Assert.True(box.IsBlowDown);
        Assert.False(box.IsBlowLeft);
        Assert.False(box.IsBlowUp);
    }

    [Fact]
    public void BoxControllerFlagsAChasePlatBesideItAndClearsItAfter()
    {
        BoxController box = Box(0, 0);
        // The plat's left edge (0.35) sits 0.1 clear of the box's right edge (0.25), beyond
        // Physics2D's 0.001 touch tolerance, so the flag cannot come from contact.
        GameObject plat = Obj("plat", 0.5f, 0, "Plat", 0.3f, 0.5f);
        plat.tag = "ChasePlat";
        Run(2);
        Assert.True(box.IsChasePlat);
        plat.transform.position = new Vector3(5, 0, 0);
        Run(2);
        Assert.False(box.IsChasePlat);
    }

    [Fact]
    public void FakeBoxCopiesItsBoxAndAddsLiftWhenRising()
    {
        Rigidbody2D box = Actor("box", 0, 0, vx: 1, vy: 2);
        Rigidbody2D fake = Actor("fake", 2, 0);
        fake.gravityScale = 1;
        FakeBox copy = fake.gameObject.AddComponent<FakeBox>();
        copy.box = box.gameObject;
        copy.UpVelPlus = 0.5f;
        // The fake is expected to copy the box's velocity with UpVelPlus added to y (2 + 0.5) and
        // to drop its gravity to 0.
        Run(2);
        Assert.Equal(new Vector2(1, 2.5f), fake.velocity);
        Assert.Equal(0, fake.gravityScale);
        box.velocity = new Vector2(1, 0.5f);
        Run(1);
        Assert.Equal(new Vector2(1, 0.5f), fake.velocity);
    }

    [Fact]
    public void AutoPlatPatrolsAndTurnsAtAWall()
    {
        Rigidbody2D plat = Actor("plat", 0, 0, layer: "Plat");
        plat.gameObject.AddComponent<AutoPlat>().AutoPlatSpeed = 2;
        Obj("wall", 1.5f, 0, "Ground", 1, 1);
        Run(3);
        Assert.Equal(1.75f, plat.velocity.x, 2);
        Run(40);
        Assert.True(plat.velocity.x < -1.9f);
        Assert.True(plat.position().x < 0.8f);
    }

    [Fact]
    public void AutoPlatStopsWhileTheManIsBeside()
    {
        Rigidbody2D plat = Actor("plat", 0, 0, layer: "Plat", vx: 2);
        plat.gameObject.AddComponent<AutoPlat>().AutoPlatSpeed = 2;
        Actor("man", -0.4f, 0, layer: "Man");
        Run(10);
        Assert.Equal(0, plat.velocity.x, 2);
    }

    [Fact]
    public void ChasePlatEasesTowardsTheManAndMatchesHimWhenLinedUp()
    {
        Rigidbody2D man = Actor("man", 3, 2, layer: "Man", vx: 1);
        Rigidbody2D plat = Actor("plat", 0, 0, layer: "Plat");
        ChasePlat chase = plat.gameObject.AddComponent<ChasePlat>();
        chase.ChasePlatSpeed = 2;
        chase._man = man.gameObject;
        Run(1);
        Assert.Equal(0.2f, plat.velocity.x, 3);
        // The man is placed 2 above and 0.02 beside the plat, and the plat's velocity is zeroed,
        // so the next frame's value comes from the chase alone.
        man.transform.position = plat.transform.position + new Vector3(0.02f, 2, 0);
        plat.velocity = new Vector2(0, 0);
        Run(1);
        Assert.Equal(0.1f, plat.velocity.x, 3);
    }

    [Fact]
    public void ChasePlatStopsBesideTheMan()
    {
        Actor("man", 0.3f, 0.2f, layer: "Man");
        Rigidbody2D plat = Actor("plat", 0, 0, layer: "Plat", vx: 1);
        ChasePlat chase = plat.gameObject.AddComponent<ChasePlat>();
        chase.ChasePlatSpeed = 2;
        chase._man = GameObject.Find("man");
        Run(30);
        Assert.Equal(0, plat.velocity.x, 1);
    }

    [Fact]
    public void MovingPlatformVisitsItsPointsInALoop()
    {
        Rigidbody2D mover = Actor("mover", 0, 0);
        MovingPlatform moving = mover.gameObject.AddComponent<MovingPlatform>();
        moving.platform = Obj("platform", 0, 0);
        moving.points = new[] { Obj("a", 1, 0).transform, Obj("b", 1, 1).transform };
        moving.moveSpeed = 2;
        // Each leg is one unit long, and at moveSpeed 2 it covers 0.04 a frame, so 25 frames reach
        // a point. pointSelection then moves on and wraps from 1 back to 0.
        Run(25);
        Assert.Equal(new Vector3(1, 0, 0), moving.platform.transform.position);
        Assert.Equal(1, moving.pointSelection);
        Run(25);
        Assert.Equal(new Vector3(1, 1, 0), moving.platform.transform.position);
        Assert.Equal(0, moving.pointSelection);
    }
}
