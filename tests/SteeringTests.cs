/*
 * Builds the scene and calls the steering methods of a spawned flocker and crawler directly, or
 * measures how far they move in one frame. The tests check sideways avoidance, that distant or
 * rear points are ignored, the one-third speed inside an oil patch, and that a flocker pulled
 * below the ground is held at its height above it. They reuse SceneTests' frame length and
 * helpers.
 */
using UnityEngine;
using Xunit;

public class SteeringTests
{
    const float Frame = SceneTests.Frame;

    [Fact]
    public void AvoidSteersSidewaysFromWhatIsAheadAndNearAndAvoidAndFleeIgnoreTheRest()
    {
        Program.BuildScene();
        Engine.Step(Frame);
        FlockerMovement flocker = SceneTests.All<FlockerMovement>()[0];
        // Facing +z makes the transform's right +x, since the cross product of up (0, 1, 0) and
        // (0, 0, 1) is (1, 0, 0).
        flocker.transform.forward = new Vector3(0, 0, 1);
        Vector3 at = flocker.transform.position;

        // A point 5 ahead and 1 to the right gives the full maxSpeed to the left. The next line is
        // the mirror case.
        Assert.Equal(new Vector3(-flocker.maxSpeed, 0, 0), flocker.Avoid(at + new Vector3(1, 0, 5)));
        Assert.Equal(new Vector3(flocker.maxSpeed, 0, 0), flocker.Avoid(at + new Vector3(-1, 0, 5)));
        Assert.Equal(Vector3.zero, flocker.Avoid(at + new Vector3(1, 0, -5)));
        // With sight 20 the reach straight ahead is 10, so a point at 10.1 is ignored, as is a
        // point behind.
        Assert.Equal(Vector3.zero, flocker.Avoid(at + new Vector3(0, 0, flocker.sight / 2 + 0.1f)));
        // Flee ignores a point just beyond sight, at 20.1.
        Assert.Equal(Vector3.zero, flocker.Flee(at + new Vector3(0, 0, flocker.sight + 0.1f)));
    }

    // Speed over one frame, along the ground only for a crawler, with the oil patch moved onto the mover or not.
    static float Speed(Transform mover, Transform oil, bool inOil)
    {
        if (inOil)
        {
            oil.position = mover.position;
        }
        Vector3 from = mover.position;
        Engine.Step(Frame);
        Vector3 moved = mover.position - from;
        // A crawler is measured along the ground only, since its height follows the terrain.
        return (mover.GetComponent<CrawlerMovement>() ? new Vector3(moved.x, 0, moved.z) : moved).magnitude / Frame;
    }

    [Fact]
    public void InsideAnOilPatchFlockersAndCrawlersMoveAtAThirdOfTheirSpeed()
    {
        Program.BuildScene();
        SceneTests.Run(5);
        Transform oil = GameObject.Find("StationaryOil").transform;
        CrawlerMovement crawler = GameObject.Find("Crawler").GetComponent<CrawlerMovement>();
        // The patch is 20 wide, so a centre 9.9 away along z counts as a hit and 10.1 away does
        // not.
        oil.position = crawler.transform.position + new Vector3(0, 0, oil.localScale.x / 2 - 0.1f);
        Assert.True(crawler.OilCollision());
        oil.position = crawler.transform.position + new Vector3(0, 0, oil.localScale.x / 2 + 0.1f);
        Assert.False(crawler.OilCollision());

        FlockerMovement flocker = SceneTests.All<FlockerMovement>()[0];
        foreach ((Transform mover, float speed, float steer) in new[] {
            (crawler.transform, crawler.maxSpeed, crawler.maxForce / crawler.mass * Frame + 0.01f),
            (flocker.transform, flocker.maxSpeed, flocker.maxForce / flocker.mass * Frame + 0.01f) })
        {
            Assert.InRange(Speed(mover, oil, false), speed - steer, speed + steer);
            // With the patch on the mover, a maxSpeed of 10 drops to about 3.33.
            Assert.InRange(Speed(mover, oil, true), speed / 3 - steer, speed / 3 + steer);
        }
    }

    [Fact]
    public void AFlockerSteeredIntoTheGroundIsPushedBackAboveIt()
    {
        Program.BuildScene();
        Engine.Step(Frame);
        TargetMovement target = SceneTests.All<TargetMovement>()[0];
        Transform flocker = target.flockers[0].transform;
        // Allows up to 1200 frames, which is 20 s.
        for (int frame = 0, pushed = 0; frame < 1200; frame++)
        {
            float ground = Terrain.activeTerrain.SampleHeight(flocker.position);
            // Held at its height above the ground for some frames in a row, not just passing by.
            pushed = flocker.position.y - ground - flocker.localScale.y is > -0.001f and < 0.001f ? pushed + 1 : 0;
            if (pushed == 5)
            {
                return;
            }
            Assert.True(flocker.position.y >= ground);
            // The target is placed 30 below the ground under the flocker each frame, so it keeps
            // steering downward.
            target.transform.position = new Vector3(flocker.position.x, ground - 30, flocker.position.z);
            Engine.Step(Frame);
        }
        Assert.Fail("the flocker never reached the ground");
    }
}
