/*
 * Runs frames against a camera tagged MainCamera at depth -10, which Camera.main finds by that
 * tag, and checks the camera, flip, parallax and scrolling scripts. It compares positions, scales
 * and texture offsets with values worked from the 0.02 s frame.
 */
using AlviTra.PixelScifiLandscape.Sample;
using UnityEngine;
using Xunit;
using static Level;

public class CameraAndBackgroundTests : SceneTest
{
    static GameObject MainCamera()
    {
        GameObject camera = Obj("camera", 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    [Fact]
    public void CameraControlShiftsAScreenUpOrDownWhenTheManLeavesTheBand()
    {
        GameObject camera = MainCamera();
        // The screen is 10 high, so the man at y 6 is above its top edge at 5. The camera is
        // expected to move up one screen height to 10 and to return once he is at -1.
        Obj("screen", 0, 0, "Default", 16, 10).AddComponent<CameraControl>();
        Transform man = Actor("man", 0, 6, "Man").transform;
        Run(2);
        Assert.Equal(new Vector3(0, 10, -10), camera.transform.position);
        man.position = new Vector3(0, -1, 0);
        Run(1);
        Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
    }

    [Fact]
    public void CameraFollowTargetEasesTowardsTheTargetKeepingDepth()
    {
        GameObject camera = MainCamera();
        CameraFollowTarget follow = camera.AddComponent<CameraFollowTarget>();
        follow.target = Obj("target", 4, 2).transform;
        Run(1);
        Assert.InRange(camera.transform.position.x, 0.01f, 1);
        Run(200);
        Assert.True(camera.transform.position == new Vector3(4, 2, -10));
    }

    [Fact]
    public void CharacterFlipControllerFacesTheHorizontalInput()
    {
        GameObject character = Obj("character", 0, 0);
        Character_FlipController flip = character.AddComponent<Character_FlipController>();
        flip.characterInput = character.AddComponent<Character_Input>();
        flip.flipTransform = Obj("sprite", 0, 0).transform;
        Input.SetAxis("Horizontal", -1);
        Run(1);
        Assert.Equal(-1, flip.flipTransform.localScale.x);
        // A zero axis is expected to keep the last facing rather than reset it.
        Input.SetAxis("Horizontal", 0);
        Run(1);
        Assert.Equal(-1, flip.flipTransform.localScale.x);
        Input.SetAxis("Horizontal", 0.5f);
        Run(1);
        Assert.Equal(1, flip.flipTransform.localScale.x);
    }

    [Fact]
    public void OrthoParallaxMovesEachLayerByItsShareOfTheCamera()
    {
        GameObject camera = MainCamera();
        camera.AddComponent<Rigidbody2D>().gravityScale = 0;
        camera.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 0);
        GameObject far = Obj("far", 0, 3);
        camera.AddComponent<OrthoParallax>().BGLayers = new[] { new OrthoParallax.BGLayer { bgs = new[] { far }, speedOverCam = 0.5f } };
        // The camera moves 4 × 0.02 = 0.08 a frame, and 0.36 is half of nine frames of that.
        // Camera.velocity reads zero on its first Track, which has no last position yet.
        Run(11);
        Assert.Equal(0.36f, far.transform.position.x, 3);
        Assert.Equal(3, far.transform.position.y);
    }

    [Fact]
    public void BackgroundControllerScrollsTheTextureAndWraps()
    {
        GameObject background = Obj("background", 0, 0);
        background.AddComponent<SpriteRenderer>();
        BackgroundController scroll = background.AddComponent<BackgroundController>();
        scroll.speed = 0.5f;
        // At 0.5 per second, 60 frames (1.2 s) give -0.6. 140 frames (2.8 s) give -1.4, which is
        // expected to wrap to -0.4.
        Run(60);
        Assert.Equal(-0.6f, scroll.rend.material.mainTextureOffset.x, 3);
        Run(80);
        Assert.Equal(-0.4f, scroll.rend.material.mainTextureOffset.x, 3);
    }
}
