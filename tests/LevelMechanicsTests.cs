/*
 * Builds small scenes with Level's helpers, runs frames and checks the level's mechanisms through
 * flags, velocities, animator values and whether objects are active or destroyed. PressureButton,
 * DoorUnderPressedButton and Door set up the shared button and door rigs. Timings count 0.02 s
 * frames, so a 0.1 s delay is 5 frames and a speed of 50 times one step is 1.
 */
using UnityEngine;
using Xunit;
using static Level;

public class LevelMechanicsTests : SceneTest
{
    static Button PressureButton()
    {
        GameObject button = Obj("button", 0, 0.05f, "Default", 1, 0.1f);
        button.AddComponent<Animator>();
        return button.AddComponent<Button>();
    }

    [Fact]
    public void ButtonOpensUnderABoxAndClosesWithout()
    {
        Button button = PressureButton();
        // The box sits above the button's top face at y 0.1. While it is there, the button is
        // expected to open, set ISPRESS and disable its own collider, and to undo all three once
        // the box is moved away.
        Rigidbody2D box = Actor("box", 0.3f, 0.35f, "Box", "FakeBox");
        Run(2);
        Assert.True(button.IsOpen);
        Assert.True(button.GetComponent<Animator>().GetBool("ISPRESS"));
        Assert.False(button.GetComponent<BoxCollider2D>().enabled);
        box.transform.position = new Vector3(5, 0, 0);
        Run(1);
        Assert.False(button.IsOpen);
        Assert.False(button.GetComponent<Animator>().GetBool("ISPRESS"));
        Assert.True(button.GetComponent<BoxCollider2D>().enabled);
    }

    /// <summary>A door piece under a button that a box holds down.</summary>
    static Rigidbody2D DoorUnderPressedButton()
    {
        Rigidbody2D door = Actor("door", -2, 1, layer: "door");
        door.transform.parent = PressureButton().transform;
        door.gameObject.AddComponent<DoorControl>().speed = 50;
        Actor("box", 0, 0.35f, "Box", "Box");
        return door;
    }

    [Fact]
    public void DoorControlRisesWhileItsButtonIsOpenAndSinksOtherwise()
    {
        Rigidbody2D door = DoorUnderPressedButton();
        Run(3);
        // The expected ±1 is speed 50 times the 0.02 s step. The door rises while the box holds
        // the button and sinks within two frames of the box leaving.
        Assert.Equal(1, door.velocity.y, 3);
        GameObject.Find("box").transform.position = new Vector3(5, 0, 0);
        Run(2);
        Assert.Equal(-1, door.velocity.y, 3);
    }

    [Fact]
    public void DoorControlStopsRisingAtIgnoreDoor()
    {
        Rigidbody2D door = DoorUnderPressedButton();
        // The Ignore Door zone sits just above the door at y 1.1, and reaching it is expected to
        // stop the rise.
        Zone("top", -2, 1.1f, 0.3f, 0.1f, "Ignore Door");
        Run(3);
        Assert.Equal(0, door.velocity.y, 3);
    }

    static AutoDoor Door()
    {
        Rigidbody2D door = Actor("auto door", 0, 3, layer: "AutoDoor");
        AutoDoor auto = door.gameObject.AddComponent<AutoDoor>();
        auto.speed = 50;
        auto.DelyTime = 0.1f;
        return auto;
    }

    [Fact]
    public void AutoDoorGoesDownAfterItsDelayOnceItSeesTheMan()
    {
        AutoDoor door = Door();
        Actor("man", 0, 0, layer: "Man");
        // DelyTime 0.1 s is five frames, so the door is expected not to be down after 4 frames but
        // to be down by 7.
        Run(4);
        Assert.False(door.IsDown);
        Run(3);
        Assert.True(door.IsDown);
        Run(1);
        Assert.Equal(-1, door.GetComponent<Rigidbody2D>().velocity.y, 3);
    }

    [Fact]
    public void AutoDoorChildMovesDownWithItsDoor()
    {
        AutoDoor door = Door();
        Rigidbody2D piece = Actor("piece", 0, 4);
        piece.transform.parent = door.transform;
        piece.gameObject.AddComponent<AutoDoorChild>();
        Run(2);
        Assert.Equal(0, piece.velocity.y);
        door.IsDown = true;
        Run(20);
        Assert.Equal(-1, piece.velocity.y, 3);
        // The piece starts 1 above the door and is expected to keep that gap while sinking at the
        // door's speed.
        Assert.Equal(1, piece.position().y - door.transform.position.y, 3);
    }

    [Fact]
    public void FanStopsItsStreamAtABoxAndBlowsTheMan()
    {
        Build();
        // The fan stream is 6 high and centred at y 1. The box in it is expected to cut the stream
        // to 4, and the man from Build() is expected to be blown until he is moved out to x 5.
        GameObject fan = Zone("fan", 0, 1, 1, 6);
        fan.AddComponent<AreaEffector2D>();
        fan.AddComponent<Fan>();
        Obj("box", 0, 4.5f, "Box", 0.5f, 0.5f);
        Run(2);
        Assert.Equal(4, fan.GetComponent<BoxCollider2D>().size.y, 3);
        Assert.True(Find<ManController>("man").IsBlow);
        GameObject.Find("man").transform.position = new Vector3(5, 0.3f, 0);
        Run(2);
        Assert.False(Find<ManController>("man").IsBlow);
    }

    [Fact]
    public void TrapsKillAManTouchingOneOfItsEdgeLines()
    {
        // Each pass resets the engine and rebuilds the scene. The trap is 1 wide, so x 0.45 lies
        // near its edge and is expected to kill, while the centre x 0 is not.
        foreach (float x in new[] { 0.45f, 0 })
        {
            Engine.Reset();
            Obj("trap", 0, 0, "Default", 1, 0.2f).AddComponent<Traps>().Height = 1;
            GameObject.Find("trap").GetComponent<Traps>().Width = 1;
            Rigidbody2D man = Actor("man", x, 0.5f, "Man", "Man");
            man.gravityScale = 1;
            Animator animator = man.gameObject.AddComponent<Animator>();
            man.gameObject.AddComponent<ManHealth>();
            Run(30);
            Assert.Equal(x > 0, animator.GetBool("Death"));
        }
    }

    [Fact]
    public void TrampolineLaunchesWhatHitsItWithItsForceThoughTheManCarriesTheBox()
    {
        foreach (bool holding in new[] { false, true })
        {
            Engine.Reset();
            Build();
            GameObject trampoline = Obj("trampoline", 2.4f, 1, "Default", 1, 0.2f);
            trampoline.AddComponent<Animator>();
            Serialize(trampoline.AddComponent<Trampoline>(), "propultionForce", 8f);
            GameObject.Find("man").transform.position = new Vector3(2.4f, 0.3f, 0);
            // The hold button is read from the next frame on, so three frames pass before the man
            // is lifted to y 2 to fall onto the trampoline.
            Input.SetButton("HoldBox", holding);
            Run(3);
            GameObject.Find("man").transform.position = new Vector3(2.4f, 2, 0);
            if (holding)
                GameObject.Find("Heavy Box").transform.position = new Vector3(2.9f, 2, 0);
            Rigidbody2D man = Find<Rigidbody2D>("man");
            // Steps one frame at a time, up to 40, until the man's vertical velocity turns upward.
            // It is then expected to equal propultionForce 8 whether or not he carries the box.
            for (int i = 0; i < 40 && man.velocity.y <= 0; i++)
                Run(1);
            Assert.Equal(holding, Find<BoxController>("Heavy Box").isHolding);
            Assert.Equal(8, man.velocity.y, 3);
            Assert.True(trampoline.GetComponent<Animator>().GetBool("boing"));
        }
    }

    [Fact]
    public void DoDamageOnTriggerHurtsThePlayerInside()
    {
        Serialize(Zone("spikes", 0, 0).AddComponent<DoDamageOnTrigger>(), "damageValue", 10f);
        Rigidbody2D player = Actor("Player", 0, 0);
        player.gameObject.AddComponent<Animator>();
        player.gameObject.AddComponent<ManHealth>();
        Run(2);
        Assert.True(player.GetComponent<Animator>().GetBool("Death"));
    }

    [Fact]
    public void FalseFloorCollapsesIntoParticlesOnce()
    {
        GameObject floor = Zone("floor", 0, 0);
        floor.AddComponent<FalseFloor>().particles = Obj("dust", 9, 9);
        Actor("Player", 0, 0.5f);
        Run(3);
        // The floor is expected to be gone once the Player lands, with its particles cloned at the
        // floor's origin rather than at the dust template's (9, 9).
        Assert.True(floor == null);
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("dust(Clone)").transform.position);
    }

    [Fact]
    public void SawSpawnerSendsPooledSawsOnStartAndEveryInterval()
    {
        GameObject saw = Obj("saw", 0, 0);
        saw.AddComponent<Movement>();
        saw.SetActive(false);
        ObjectPooling pool = Obj("pool", 0, 0).AddComponent<ObjectPooling>();
        pool.saw = saw;
        pool.poolSize = 2;
        SawSpawner spawner = Obj("spawner", 2, 1).AddComponent<SawSpawner>();
        spawner.spawnerType = SpawnerType.right;
        spawner.speed = 2;
        spawner.time = 1;
        Run(11);
        GameObject first = GameObject.Find("saw(Clone)");
        // Saws move 2 × 0.02 = 0.04 a frame, so x 2.4 is ten frames of travel from the spawner at
        // x 2. The second saw waits for the 1 s interval and is expected to be out by frame 51.
        Assert.Equal(2.4f, first.transform.position.x, 3);
        GameObject second = pool.GetSpawnedSaw();
        Assert.False(second.activeSelf);
        Run(40);
        Assert.True(second.activeSelf);
        Assert.Equal(2, second.transform.position.x, 1);
    }

    [Fact]
    public void MoveResPlatformSwitchesTurnOnTheirPlatformsOnce()
    {
        MoveResPlatform right = Obj("right", 0, 5).AddComponent<MoveResPlatform>();
        MoveResPlatformTwo left = Obj("left", 0, 6).AddComponent<MoveResPlatformTwo>();
        GameObject switchRight = Zone("switch", 0, 0);
        switchRight.AddComponent<MoveResPlatformSwitch>();
        GameObject switchLeft = Zone("switch left", 0, 0);
        switchLeft.AddComponent<MoveResPlatformSwitchLeft>();
        Actor("player", 0, 0, "Player");
        Run(2);
        // Both switches share the player's spot. Each is expected to set its platform's moveSwitch
        // and deactivate itself.
        Assert.True(right.moveSwitch && left.moveSwitch);
        Assert.False(switchRight.activeSelf || switchLeft.activeSelf);
    }

    [Fact]
    public void CheckPoint1ShowsItsIconAndEffect()
    {
        CheckPoint1 checkPoint = Zone("check", 0, 0).AddComponent<CheckPoint1>();
        checkPoint.checkPointIcon = Obj("icon", 0, 1);
        checkPoint.checkPointEffect = Obj("effect", 0, 1);
        checkPoint.checkPointIcon.SetActive(false);
        checkPoint.checkPointEffect.SetActive(false);
        // The player starts at x 3, outside the zone, so nothing is expected to show until it is
        // moved in.
        Actor("player", 3, 0, "Player");
        Run(2);
        Assert.False(checkPoint.checkPointIcon.activeSelf);
        GameObject.Find("player").transform.position = new Vector3(0, 0, 0);
        Run(2);
        Assert.True(checkPoint.checkPointIcon.activeSelf && checkPoint.checkPointEffect.activeSelf);
    }

    [Fact]
    public void InZoomObjFlagsTheDollyZoomZone()
    {
        DollyZoom dolly = Obj("camera", 0, 0).AddComponent<DollyZoom>();
        Zone("zone", 0, 0).tag = "DollyZoom";
        Rigidbody2D body = Actor("body", 0, 0);
        body.gameObject.AddComponent<InZoomObj>();
        Run(2);
        Assert.True(dolly.inDollyZoomZone);
        body.transform.position = new Vector3(5, 0, 0);
        Run(2);
        Assert.False(dolly.inDollyZoomZone);
    }

    [Fact]
    public void RotationalMovementSpinsAboutZ()
    {
        RotationalMovement spinner = Obj("saw", 0, 0).AddComponent<RotationalMovement>();
        spinner.rotSpeed = 90;
        Run(50);
        Assert.Equal(90, spinner.transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void SetActiveObjectHidesItsObjectAfterTwoSeconds()
    {
        GameObject o = Obj("flash", 0, 0);
        o.AddComponent<SetActiveObject>();
        // Two seconds are 100 frames, so the object is expected to be shown after 100 and hidden
        // one frame later.
        Run(100);
        Assert.True(o.activeSelf);
        Run(1);
        Assert.False(o.activeSelf);
    }

    [Fact]
    public void FadeOutAndDestroyFadesTheSpriteThenHidesIt()
    {
        GameObject o = Obj("ghost", 0, 0);
        SpriteRenderer sprite = o.AddComponent<SpriteRenderer>();
        o.AddComponent<FadeOutAndDestroy>().fadeOutTimer = 1;
        // With fadeOutTimer 1, 25 frames (0.5 s) are expected to halve the alpha, and by 51 frames
        // the object is expected to be hidden.
        Run(25);
        Assert.Equal(0.5f, sprite.color.a, 3);
        Assert.True(o.activeSelf);
        Run(26);
        Assert.False(o.activeSelf);
    }

    static GameObject Particles(string name, float x, bool loop)
    {
        GameObject o = Obj(name, x, 0);
        o.AddComponent<SpriteRenderer>();
        ParticleSystem particles = o.AddComponent<ParticleSystem>();
        particles.duration = 1;
        particles.loop = loop;
        o.AddComponent<DestroyFinishedParticles>();
        return o;
    }

    [Fact]
    public void DestroyFinishedParticlesRemovesParticlesThatEndOrLeaveTheView()
    {
        Obj("camera", 0, 0).AddComponent<Camera>().tag = "MainCamera";
        GameObject once = Particles("once", 0, false), looping = Particles("looping", 0, true), leaving = Particles("leaving", 1, true);
        // once stops playing when Time.time has advanced its duration of 1 past its creation,
        // which is 50 frames. It survives 49 frames and is expected gone by 51, while looping
        // keeps playing.
        Run(49);
        Assert.True(once != null);
        // Camera.Sees allows a half-width of 5 × 1920 / 1080 ≈ 8.9, so x 10 is out of view.
        leaving.transform.position = new Vector3(10, 0, 0);
        Run(1);
        Assert.True(leaving == null);
        Run(1);
        Assert.True(once == null);
        Assert.True(looping != null);
    }
}
