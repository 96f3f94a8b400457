using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CameraAndBackgroundTests
{
    public CameraAndBackgroundTests() => Engine.Reset();

    [Fact]
    public void RotationalMovementSpinsAboutZ()
    {
        var spinner = new GameObject("saw").AddComponent<RotationalMovement>();
        spinner.rotSpeed = 90;
        Engine.RunFrames(50);
        Assert.Equal(90, spinner.transform.rotation.eulerAngles.z, 1);
    }
}
