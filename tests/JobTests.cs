using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene and the engine stand-in are static, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    const float Frame = 1 / 60f;

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Frame);
        }
    }

    static List<T> All<T>() where T : Component =>
        Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c).ToList();

    [Fact]
    public void SceneSetupSpawnsAndWiresSchoolsObstaclesOilAndCameras()
    {
        SceneSetup setup = Program.BuildScene();
        Run(1);

        List<TargetMovement> targets = All<TargetMovement>();
        List<FlockerMovement> flockers = All<FlockerMovement>();
        Assert.Equal(2, targets.Count);
        Assert.Equal(20, flockers.Count);
        foreach (TargetMovement target in targets)
        {
            Assert.Equal(10, target.flockers.Count);
            Assert.All(target.flockers, f => Assert.Same(target.gameObject, f.GetComponent<FlockerMovement>().target));
        }
        foreach (FlockerMovement flocker in flockers)
        {
            Assert.Equal(flockers.Select(f => f.gameObject), flocker.members);
            Assert.Same(setup.obstacles, flocker.obstacles);
            Assert.Same(setup.oilList, flocker.oilList);
        }
        Assert.Equal(10, setup.obstacles.Count);
        Assert.Equal(6, setup.oilList.Count);
        Assert.Equal("StationaryOil", setup.oilList[5].name);

        Assert.Equal(6, setup.cameras.Count);
        Assert.Equal(new[] { true, false, false, false, false, false }, setup.cameras.Select(c => c.gameObject.activeSelf));
        Transform[] followed = setup.cameras.Skip(1).Take(4).Select(c => c.GetComponent<SmoothFollow>().target).ToArray();
        Assert.Equal(new[] { targets[0].flockers[0].transform, targets[1].flockers[0].transform,
            GameObject.Find("Crawler").transform, GameObject.Find("Crawler (1)").transform }, followed);
        Assert.Same(setup.bubbleCamera, setup.cameras[5]);
    }
}
