/*
 * Builds the scene at start. For each school it places a target at a random spot over the terrain
 * and scatters flockers within 50 units of it. It then places obstacles and oil, and hands every
 * flocker the shared obstacle and oil lists plus all flockers of all schools. Next it appends a
 * follow camera for each school's first flocker, two for the crawlers, and the bubble camera,
 * showing only the first. The C key cycles through the cameras.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneSetup : MonoBehaviour
{
    public GameObject flocker;
    List<GameObject> flockers;
    public float numberOfFlockers;

    public float numberOfSchools;

    List<GameObject> schoolTargets;
    List<List<GameObject>> schools;

    public GameObject oil;
    public List<GameObject> oilList;
    public float numberOfOil;

    public GameObject target;
    private GameObject schoolTarget;
    private List<GameObject> flockAverage;

    public GameObject obstacle;
    public List<GameObject> obstacles;
    public int numberOfObstacles;

    private float xPos;
    private float yPos;
    private float zPos;


    private Vector3 linePos = Vector3.zero;

    public List<Camera> cameras;
    private int currentCameraIndex;
    public Camera smoothCameraPrefab;

    public Camera bubbleCamera;

    void Start()
    {
        schoolTargets = new List<GameObject>();
        schools = new List<List<GameObject>>();
        

        //setup for flockersand their targets
        for (int i = 0; i < numberOfSchools; i++)
        {
            flockers = new List<GameObject>();
            xPos = Random.Range(Terrain.activeTerrain.transform.position.x, Terrain.activeTerrain.terrainData.size.x);
            zPos = Random.Range(Terrain.activeTerrain.transform.position.z, Terrain.activeTerrain.terrainData.size.z);
            yPos = Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)) + Random.Range(0, 100);
            // Each school target also gets its flockers registered below, so its TargetMovement
            // can move it when one of them reaches it.
            schoolTarget = Instantiate(target, new Vector3(xPos, yPos, zPos), Quaternion.identity);
            schoolTargets.Add(schoolTarget);
            for (int j = 0; j < numberOfFlockers; j++)
            {
                xPos = Random.Range(schoolTarget.transform.position.x - 50, schoolTarget.transform.position.x + 50);
                zPos = Random.Range(schoolTarget.transform.position.z - 50, schoolTarget.transform.position.z + 50);
                yPos = Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)) + Random.Range(0, 100);
                flockers.Add(Instantiate(flocker, new Vector3(xPos, yPos, zPos), Quaternion.identity));
                
                // flockers is the list just created for this school, so flockers[j] is the flocker
                // instantiated on the line above.
                schoolTarget.GetComponent<TargetMovement>().flockers.Add(flockers[j]);

                flockers[j].GetComponent<FlockerMovement>().target = schoolTarget;
            }
            schools.Add(flockers);
        }

        for(int i = 0; i < numberOfObstacles; i++)
        {
            xPos = Random.Range(Terrain.activeTerrain.transform.position.x, Terrain.activeTerrain.terrainData.size.x);
            zPos = Random.Range(Terrain.activeTerrain.transform.position.z, Terrain.activeTerrain.terrainData.size.z);
            yPos = Random.Range(Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)), Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)) + 100);
            obstacles.Add(Instantiate(obstacle, new Vector3(xPos, yPos, zPos), Quaternion.identity));
        }

        oilList = new List<GameObject>();
        for(int i = 0; i < numberOfOil; i++)
        {
            oilList.Add(Instantiate(oil));
        }

        // Adds a fixed oil object found by name; GameObject.Find returns null if no such active
        // object exists.
        oilList.Add(GameObject.Find("StationaryOil"));

        foreach (List<GameObject> s in schools)
        {
            foreach(GameObject g in s)
            {
                // Every flocker gets the same list instances, not copies, so later changes to
                // obstacles or oilList are seen by all of them.
                g.GetComponent<FlockerMovement>().obstacles = obstacles;
                g.GetComponent<FlockerMovement>().oilList = oilList;
                foreach (List<GameObject> os in schools)
                {
                    foreach (GameObject o in os)
                    {
                        // members ends up holding every flocker in the scene, including the
                        // flocker itself.
                        g.GetComponent<FlockerMovement>().members.Add(o);
                    }
                }
            }
        }

        // Starts at 1 because slot 0 is the camera already in the list; cameras[i] is the camera
        // just added only when the list starts with exactly one camera.
        for (int i = 1; i <= numberOfSchools; i++)
        {
            cameras.Add(Instantiate(smoothCameraPrefab));
            cameras[i].GetComponent<SmoothFollow>().target = schools[i-1][0].transform;
        }
        cameras.Add(Instantiate(smoothCameraPrefab));
        // With two schools, the crawler cameras land at indices 3 and 4 and the bubble camera at
        // 5.
        cameras[(int)numberOfSchools+1].GetComponent<SmoothFollow>().target = GameObject.Find("Crawler").transform;
        
        cameras.Add(Instantiate(smoothCameraPrefab));
        cameras[(int)numberOfSchools+2].GetComponent<SmoothFollow>().target = GameObject.Find("Crawler (1)").transform;
        cameras.Add(bubbleCamera);

        currentCameraIndex = 0;
        for(int i = 1; i < cameras.Count; i++)
        {
            cameras[i].gameObject.SetActive(false);
        }

        if(cameras.Count > 0)
        {
            cameras[0].gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            currentCameraIndex++;
            // With 4 cameras, a press at index 3 makes the index 4, which is not below Count, so
            // camera 3 is hidden and the index wraps to 0.
            if(currentCameraIndex < cameras.Count)
            {
                cameras[currentCameraIndex - 1].gameObject.SetActive(false);
                cameras[currentCameraIndex].gameObject.SetActive(true);
            }
            else
            {
                cameras[currentCameraIndex - 1].gameObject.SetActive(false);
                currentCameraIndex = 0;
                cameras[currentCameraIndex].gameObject.SetActive(true);
            }
            Debug.Log(currentCameraIndex);
        }
    }

    private void OnGUI()
    {
        // Shows the name of whichever camera is active.
        GUI.Box(new Rect(0, 0, 200, 75), "Press 'C' to change Cameras\nCurrent Camera:\n" + cameras[currentCameraIndex].name);
    }
}
