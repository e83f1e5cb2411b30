using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene and the engine stand-in are static, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    /// <summary>
    /// The same 1/60 s step that the host uses.
    /// </summary>
    internal const float Frame = 1 / 60f;

    /// <summary>
    /// Steps with no key pressed, so no camera switch can happen here.
    /// </summary>
    internal static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Frame);
        }
    }

    /// <summary>
    /// Gives one T per live object that has one, in the order the objects were made. Prefabs are
    /// never in the engine's list, so they never show up here, but inactive objects do, since
    /// GetComponent ignores activeSelf. The Where relies on the implicit bool to drop the nulls.
    /// </summary>
    internal static List<T> All<T>() where T : Component =>
        Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c).ToList();

    [Fact]
    public void SceneSetupSpawnsAndWiresSchoolsObstaclesOilAndCameras()
    {
        SceneSetup setup = Program.BuildScene();
        // The spawning happens in Start, so nothing below exists before this frame.
        Run(1);

        List<TargetMovement> targets = All<TargetMovement>();
        List<FlockerMovement> flockers = All<FlockerMovement>();
        Assert.Equal(2, targets.Count);
        // 20 is numberOfFlockers 10 times numberOfSchools 2.
        Assert.Equal(20, flockers.Count);
        foreach (TargetMovement target in targets)
        {
            Assert.Equal(10, target.flockers.Count);
            Assert.All(target.flockers, f => Assert.Same(target.gameObject, f.GetComponent<FlockerMovement>().target));
        }
        foreach (FlockerMovement flocker in flockers)
        {
            // Each flocker's members holds all 20 flockers of both schools, in creation order, not
            // just its own school's ten.
            Assert.Equal(flockers.Select(f => f.gameObject), flocker.members);
            // Assert.Same demands the very list that SceneSetup holds, not a copy.
            Assert.Same(setup.obstacles, flocker.obstacles);
            Assert.Same(setup.oilList, flocker.oilList);
        }
        Assert.Equal(10, setup.obstacles.Count);
        // The 5 spawned patches plus the scene's StationaryOil, which is expected last.
        Assert.Equal(6, setup.oilList.Count);
        Assert.Equal("StationaryOil", setup.oilList[5].name);

        // Expected order: the main camera, four follow cameras, then the bubble camera, with only
        // the main camera active at first.
        Assert.Equal(6, setup.cameras.Count);
        Assert.Equal(new[] { true, false, false, false, false, false }, setup.cameras.Select(c => c.gameObject.activeSelf));
        // The four follow cameras track the first flocker of each school, then the two crawlers,
        // in that order.
        Transform[] followed = setup.cameras.Skip(1).Take(4).Select(c => c.GetComponent<SmoothFollow>().target).ToArray();
        Assert.Equal(new[] { targets[0].flockers[0].transform, targets[1].flockers[0].transform,
            GameObject.Find("Crawler").transform, GameObject.Find("Crawler (1)").transform }, followed);
        Assert.Same(setup.bubbleCamera, setup.cameras[5]);
    }

    [Fact]
    public void PressingCSwitchesToTheNextCameraAndWrapsToTheFirst()
    {
        SceneSetup setup = Program.BuildScene();
        Run(1);
        for (int press = 1; press <= 6; press++)
        {
            Engine.Step(Frame, KeyCode.C);
            // The index wraps: press 1 selects cameras[1], and press 6 gives 6 % 6 = 0, back to
            // the main camera.
            Camera current = setup.cameras[press % 6];
            Assert.Equal(new[] { current }, setup.cameras.Where(c => c.gameObject.activeSelf));
            Assert.Equal("Press 'C' to change Cameras\nCurrent Camera:\n" + current.name, GUI.boxText);
        }
    }

    [Fact]
    public void FlockersCloseOnTheirSchoolTarget()
    {
        Program.BuildScene();
        Run(1);
        // Lifted out of every flocker's reach, so that no target jumps meanwhile.
        foreach (TargetMovement target in All<TargetMovement>())
        {
            // The terrain is at most 100 high, so y 200 puts each target far above every flocker.
            target.transform.position = new Vector3(target.transform.position.x, 200, target.transform.position.z);
        }
        List<FlockerMovement> flockers = All<FlockerMovement>();
        float Distance() => flockers.Average(f => (f.target.transform.position - f.transform.position).magnitude);
        float before = Distance();
        Run(120);
        // In 2 s at a top speed of 10, each closes by up to 20.
        Assert.True(Distance() < before - 10, $"{before} -> {Distance()}");
    }

    [Fact]
    public void ASchoolTargetJumpsOverTheTerrainOnlyWhenAFlockerTouchesIt()
    {
        Program.BuildScene();
        Run(1);
        TargetMovement target = All<TargetMovement>()[0];
        // At y 300 no flocker is near, so the target stays put for a frame.
        Vector3 away = new Vector3(250, 300, 250);
        target.transform.position = away;
        Run(1);
        Assert.Equal(away, target.transform.position);

        // Moving one flocker onto the target is enough to make it jump.
        target.flockers[3].transform.position = away;
        Run(1);
        Vector3 spot = target.transform.position;
        float ground = Terrain.activeTerrain.SampleHeight(spot);
        Assert.NotEqual(away, spot);
        Assert.InRange(spot.x, 0, 500);
        Assert.InRange(spot.z, 0, 500);
        // The new spot lies over the 500 by 500 terrain, no lower than the ground and at most 100
        // above it.
        Assert.InRange(spot.y, ground, ground + 100);
    }

    [Fact]
    public void ACrawlerLoopsItsWaypointsRestingOnTheTerrain()
    {
        Program.BuildScene();
        // Crawlers are placed in the scene directly, so this works before any frame has run.
        Transform crawler = GameObject.Find("Crawler").transform;
        List<GameObject> waypoints = crawler.GetComponent<CrawlerMovement>().targets;
        // Starts at 0 because AddCrawler leaves only the first waypoint's renderer enabled.
        List<int> shown = new List<int> { 0 };
        // Runs up to 3000 frames (50 s), stopping once four changes of the shown waypoint have
        // been seen.
        for (int frame = 0; frame < 3000 && shown.Count < 5; frame++)
        {
            Run(1);
            int[] visible = Enumerable.Range(0, 4).Where(i => waypoints[i].GetComponent<MeshRenderer>().enabled).ToArray();
            Assert.Single(visible);
            if (visible[0] != shown[^1])
            {
                shown.Add(visible[0]);
            }
            // The crawler stays 1 above the ground every frame, the same lift that AddCrawler
            // gives it.
            Assert.Equal(Terrain.activeTerrain.SampleHeight(crawler.position) + 1, crawler.position.y, 0.001);
        }
        // After the fourth waypoint the route loops back to the first.
        Assert.Equal(new[] { 0, 1, 2, 3, 0 }, shown);
    }

    [Fact]
    public void AnOilPatchSinksAndStartsAgainHighOverTheTerrain()
    {
        SceneSetup setup = Program.BuildScene();
        Run(1);
        Transform oil = setup.oilList[0].transform;
        Vector3 last = oil.position;
        // Allows up to 6000 frames, which is 100 s.
        for (int frame = 0; frame < 6000; frame++)
        {
            Run(1);
            Vector3 now = oil.position;
            // Only a restart can raise the patch, since it otherwise sinks every frame.
            if (now.y > last.y)
            {
                // Started again once more than 50 below the ground, and has sunk one frame since.
                Assert.True(last.y < Terrain.activeTerrain.SampleHeight(last) - 50);
                Assert.InRange(now.x, 0, 500);
                Assert.InRange(now.z, 0, 500);
                // Adding back the 0.1 of one frame's sinking gives the height at which it
                // restarted: 100 to 500 above the ground, less a little for float rounding.
                Assert.InRange(now.y + 0.1f - Terrain.activeTerrain.SampleHeight(now), 99.99, 500);
                return;
            }
            // Each frame the patch sinks by exactly 0.1, the same at the fixed 1/60 s step.
            Assert.Equal(last.y - 0.1f, now.y, 0.001);
            last = now;
        }
        Assert.Fail("the oil patch never started again");
    }

    [Fact]
    public void BubblesMoveAwayFromTheMachineInsideItsFootprintAndFallOutside()
    {
        Program.BuildScene();
        GameObject machine = GameObject.Find("Bubble Machine");
        Run(1);
        List<BubbleMovement> bubbles = All<BubbleMovement>();
        Assert.Equal(20, bubbles.Count);
        // Each bubble records the machine object that spawned it.
        Assert.All(bubbles, b => Assert.Same(machine, b.creator));
        float[] start = bubbles.Select(b => b.transform.position.y).ToArray();
        Run(30);
        // Bubbles drift straight in x/z, so one inside the footprint now has been inside all along.
        Vector3 centre = machine.transform.position, half = machine.transform.localScale / 2;
        for (int i = 0; i < bubbles.Count; i++)
        {
            Vector3 p = bubbles[i].transform.position;
            // With the machine at (250, 6, 250) scaled (10, 4, 10), inside means within 5 of 250
            // in both x and z.
            if (Math.Abs(p.x - centre.x) < half.x && Math.Abs(p.z - centre.z) < half.z)
            {
                // The bubble moves away from the machine's centre height. One that started above y
                // 6 rises, and one that started below falls.
                Assert.Equal(Math.Sign(start[i] - centre.y), Math.Sign(p.y - start[i]));
            }
        }
        for (int frame = 0; frame < 600; frame++)
        {
            Run(1);
            Assert.All(bubbles, b => Assert.True(b.transform.position.y < 152, "starts again above 150"));
        }

        // A machine with no footprint: every bubble is outside it.
        Program.BuildScene();
        // With a footprint of zero size, the strict comparisons above fail for every bubble.
        GameObject.Find("Bubble Machine").transform.localScale = new Vector3(0, 4, 0);
        Run(1);
        bubbles = All<BubbleMovement>();
        start = bubbles.Select(b => b.transform.position.y).ToArray();
        Run(30);
        Assert.All(bubbles.Select((b, i) => b.transform.position.y - start[i]), fall => Assert.True(fall < 0));
        for (int frame = 0; frame < 120; frame++)
        {
            Run(1);
            // A bubble never restarts more than 1 below the ground under it.
            Assert.All(bubbles, b => Assert.True(b.transform.position.y > Terrain.activeTerrain.SampleHeight(b.transform.position) - 1, "starts again below the ground"));
        }

        // Bubbles that rose inside the footprint are pulled down once outside it.
        Program.BuildScene();
        machine = GameObject.Find("Bubble Machine");
        // Ten frames inside a normal footprint come first, so the bubbles have started rising
        // before the footprint shrinks.
        Run(10);
        machine.transform.localScale = new Vector3(0, 4, 0);
        Run(30);
        bubbles = All<BubbleMovement>();
        start = bubbles.Select(b => b.transform.position.y).ToArray();
        Run(1);
        Assert.All(bubbles.Select((b, i) => b.transform.position.y - start[i]), fall => Assert.True(fall < 0));
    }

    [Fact]
    public void AFollowCameraEasesTowardsItsTargetAndStaysPutWithNone()
    {
        SceneSetup setup = Program.BuildScene();
        Run(1);
        // Three presses select cameras[3], which follows the first crawler.
        for (int press = 0; press < 3; press++)
        {
            Engine.Step(Frame, KeyCode.C);
        }
        SmoothFollow follow = setup.cameras[3].GetComponent<SmoothFollow>();
        // The distance from the camera to the point that lies distance behind its target and
        // height above it.
        float Gap() => (follow.target.position - follow.target.forward * follow.distance
            + new Vector3(0, follow.height, 0) - follow.transform.position).magnitude;
        float before = Gap();
        Run(60);
        // Within one second the camera covers more than half of that gap.
        Assert.True(Gap() < before / 2, $"{before} -> {Gap()}");

        // With no target, the camera must not move at all.
        follow.target = null;
        Vector3 still = follow.transform.position;
        Run(10);
        Assert.Equal(still, follow.transform.position);
    }
}
