using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: does the host's part. It builds the scene that the Unity scene file would hold, with the
/// values its inspector would set, and runs frames at 1/60 s: a number runs that many frames, "c" runs
/// one frame with C pressed, and with no arguments it runs 600 frames.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        SceneSetup sceneManager = BuildScene();
        int frame = 0;
        foreach (string arg in args.Length > 0 ? args : new[] { "600" })
        {
            int frames = arg == "c" ? 1 : int.Parse(arg);
            for (int i = 0; i < frames; i++, frame++)
            {
                Engine.Step(1 / 60f, arg == "c" ? KeyCode.C : null);
            }
            Camera active = sceneManager.cameras.Find(c => c.gameObject.activeSelf);
            SmoothFollow follow = active.GetComponent<SmoothFollow>();
            Console.WriteLine($"frame {frame}\n  {GUI.boxText.Replace("\n", "\n  ")}");
            Console.WriteLine($"  camera at {active.transform.position}"
                + (follow ? $", following {follow.target.name} at {follow.target.position}" : ""));
        }
    }

    public static SceneSetup BuildScene()
    {
        Engine.Clear();
        // Made first, so that its Start fills the oil list before the crawlers read it.
        SceneSetup setup = new GameObject("SceneManager").AddComponent<SceneSetup>();

        // Gentle hills 2 to 8 high, with a valley under the bubble machine in the middle.
        Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
        terrain.terrainData = new TerrainData { size = new Vector3(500, 100, 500), heights = new float[65, 65] };
        for (int row = 0; row < 65; row++)
        {
            for (int column = 0; column < 65; column++)
            {
                terrain.terrainData.heights[row, column] = 0.05f - 0.03f * MathF.Cos(column * MathF.PI / 16) * MathF.Cos(row * MathF.PI / 16);
            }
        }

        setup.flocker = GameObject.CreatePrefab("Flocker");
        setup.flocker.transform.localScale = new Vector3(2, 2, 2);
        FlockerMovement flocking = setup.flocker.AddComponent<FlockerMovement>();
        flocking.mass = 1;
        flocking.maxSpeed = 10;
        flocking.maxForce = 50;
        flocking.sight = 20;
        flocking.members = new List<GameObject>();
        setup.flocker.AddComponent<FlockerPosition>();
        setup.numberOfFlockers = 10;
        setup.numberOfSchools = 2;

        setup.target = GameObject.CreatePrefab("School Target");
        setup.target.transform.localScale = new Vector3(5, 5, 5);
        setup.target.AddComponent<TargetMovement>().flockers = new List<GameObject>();

        setup.obstacle = GameObject.CreatePrefab("Obstacle");
        setup.obstacle.transform.localScale = new Vector3(10, 10, 10);
        setup.obstacles = new List<GameObject>();
        setup.numberOfObstacles = 10;

        setup.oil = GameObject.CreatePrefab("Oil");
        setup.oil.transform.localScale = new Vector3(30, 2, 30);
        setup.oil.AddComponent<OilMovements>();
        setup.numberOfOil = 5;

        GameObject followCamera = GameObject.CreatePrefab("Follow Camera");
        setup.smoothCameraPrefab = followCamera.AddComponent<Camera>();
        SmoothFollow follow = followCamera.AddComponent<SmoothFollow>();
        follow.distance = 10;
        follow.height = 5;

        setup.cameras = new List<Camera> { new GameObject("Main Camera").AddComponent<Camera>() };
        setup.cameras[0].transform.position = new Vector3(250, 150, -100);
        setup.bubbleCamera = new GameObject("Bubble Camera").AddComponent<Camera>();
        setup.bubbleCamera.transform.position = new Vector3(250, 20, 200);

        AddCrawler("Crawler", 100, 100);
        AddCrawler("Crawler (1)", 380, 380);
        // On the first crawler's route, between its first two waypoints.
        GameObject stationaryOil = new GameObject("StationaryOil");
        stationaryOil.transform.position = OnGround(100, 115, 1);
        stationaryOil.transform.localScale = new Vector3(20, 2, 20);

        GameObject bubbleMachine = new GameObject("Bubble Machine");
        bubbleMachine.transform.position = new Vector3(250, 6, 250);
        bubbleMachine.transform.localScale = new Vector3(10, 4, 10);
        BubbleMachineScript machine = bubbleMachine.AddComponent<BubbleMachineScript>();
        machine.numberOfBubbles = 20;
        machine.bubble = GameObject.CreatePrefab("Bubble");
        BubbleMovement bubble = machine.bubble.AddComponent<BubbleMovement>();
        bubble.mass = 1;
        bubble.maxSpeed = 5;
        bubble.maxForce = 10;
        return setup;
    }

    // A crawler of height 2 and its looping route: a square of waypoints at the height it rests at, the first shown.
    static void AddCrawler(string name, float x, float z)
    {
        GameObject crawler = new GameObject(name);
        crawler.transform.position = OnGround(x, z, 1);
        crawler.transform.localScale = new Vector3(2, 2, 2);
        CrawlerMovement movement = crawler.AddComponent<CrawlerMovement>();
        movement.mass = 1;
        movement.maxSpeed = 10;
        movement.maxForce = 40;
        movement.sight = 20;
        movement.collisionRadius = 3;
        movement.targets = new List<GameObject>();
        crawler.AddComponent<CrawlerPosition>();
        foreach ((float dx, float dz) in new[] { (0, 30), (30, 30), (30, 0), (0, 0) })
        {
            GameObject waypoint = new GameObject(name + " Waypoint " + movement.targets.Count);
            waypoint.transform.position = OnGround(x + dx, z + dz, 1);
            waypoint.AddComponent<MeshRenderer>().enabled = movement.targets.Count == 0;
            movement.targets.Add(waypoint);
        }
    }

    static Vector3 OnGround(float x, float z, float lift) =>
        new Vector3(x, Terrain.activeTerrain.SampleHeight(new Vector3(x, 0, z)) + lift, z);
}
