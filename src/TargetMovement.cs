using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// School target that jumps to a random spot whenever any of its flockers touches it.
/// </summary>
public class TargetMovement : MonoBehaviour
{
    public List<GameObject> flockers;

    private float xPos;
    private float yPos;
    private float zPos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject g in flockers)
        {
            if (CheckCollision(g))
            {
                // Several flockers touching in one frame each trigger a move; later checks use the
                // new position.
                NewPosition();
            }
        }
    }

    //checks if is inside target area
    public bool CheckCollision(GameObject obj)
    {
        Vector3 dis = obj.transform.position - transform.position;
        // Touching means closer than the sum of both x scales.
        return dis.magnitude < obj.transform.localScale.x + transform.localScale.x;
    }

    //activates if a flocker is inside the area
    //position is randomly reset
    public void NewPosition()
    {
        xPos = Random.Range(Terrain.activeTerrain.transform.position.x, Terrain.activeTerrain.terrainData.size.x);
        zPos = Random.Range(Terrain.activeTerrain.transform.position.z, Terrain.activeTerrain.terrainData.size.z);
        // New height is up to 100 units above the ground at the new x/z.
        yPos = Random.Range(Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)), Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)) + 100);
        transform.position = new Vector3(xPos, yPos, zPos);
    }
}
