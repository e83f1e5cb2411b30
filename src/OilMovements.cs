/*
 * Drops an oil object straight down from a random spot above the terrain. It respawns once it
 * leaves a 50-unit margin around the terrain or sinks 50 below the ground.
 */
using UnityEngine;

public class OilMovements : MonoBehaviour
{
    //postition
    private float xPos;
    private float yPos;
    private float zPos;
    private Vector3 position;

    // velocity
    private float xVel;
    private float yVel;
    private float zVel;
    private Vector3 velocity;


    // Start is called before the first frame update
    void Start()
    {
        ResetPosition();
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is a per-frame step, not scaled by Time.deltaTime: at 0.1 per frame, a drop of
        // 300 takes 3000 frames.
        position += velocity;
        transform.position = position;

        if(position.x > Terrain.activeTerrain.terrainData.size.x + 50 || position.x < Terrain.activeTerrain.transform.position.x - 50 || position.z > Terrain.activeTerrain.terrainData.size.z + 50 || position.z < Terrain.activeTerrain.transform.position.z - 50 || position.y < Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)) - 50)
        {
            ResetPosition();
        }
    }

    //resets position when out of favorable boundries
    public void ResetPosition()
    {
        xPos = Random.Range(Terrain.activeTerrain.transform.position.x, Terrain.activeTerrain.terrainData.size.x);
        zPos = Random.Range(Terrain.activeTerrain.transform.position.z, Terrain.activeTerrain.terrainData.size.z);
        // The int overload of Random.Range excludes its upper bound, so the start height is 100 to
        // 499 above the ground.
        yPos = Terrain.activeTerrain.SampleHeight(new Vector3(xPos, 0, zPos)) + Random.Range(100, 500);

        position = new Vector3(xPos, yPos, zPos);

        xVel = 0;
        yVel = -0.1f;
        zVel = 0;

        velocity = new Vector3(xVel, yVel, zVel);
    }
}
