using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flocking agent: seeks its school target, flees nearby members, avoids obstacles and the terrain
/// under it, and slows in oil.
/// </summary>
public class FlockerMovement : MonoBehaviour
{
    //postition
    private float xPos;
    private float yPos;
    private float zPos;

    // Movements
    public float mass;
    private Vector3 velocity;
    private Vector3 position;
    private Vector3 acceleration;
    private Vector3 ultForce;

    // speeds
    public float maxSpeed;
    private float reducedSpeed;
    public float maxForce;

    //direction
    private Vector3 direction;

    public float sight;

    public List<GameObject> members;
    public GameObject target;

    public List<GameObject> obstacles;
    public List<GameObject> oilList;

    // Start is called before the first frame update
    void Start()
    {
        position = transform.position;
        reducedSpeed = maxSpeed / 3;
    }

    // Update is called once per frame
    void Update()
    {
        ultForce = Vector3.zero;

        ultForce += Seek(target.transform.position);
        foreach(GameObject g in members)
        {
            // Skips itself by exact position match, since members includes every flocker including
            // this one.
            if(g.transform.position != transform.position)
            {
                float dis = (g.transform.position - transform.position).magnitude;
                // Only members closer than the sum of both x scales are fled from; Flee then also
                // drops any beyond sight.
                if(dis < g.transform.localScale.x + transform.localScale.x)
                {
                    ultForce += Flee(g.transform.position);
                }
            }
        }

        foreach(GameObject g in obstacles)
        {
            // Obstacle avoidance is weighted by 300 so it dominates seek and separation before
            // normalisation.
            ultForce += Avoid(g.transform.position) * 300;
        }

        // Samples the terrain in a grid as wide as the agent's x and z scale, in all four
        // quadrants, treating each ground point as an obstacle. With scale 2, i and j take 0 and
        // 1, so 16 samples per frame.
        for(int i = 0; i < transform.localScale.x; i++)
        {
            for(int j = 0; j < transform.localScale.z; j++)
            {
                ultForce += Avoid(new Vector3(transform.position.x + i,  Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x + i, 0, transform.position.z + j)), transform.position.z + j));
                ultForce += Avoid(new Vector3(transform.position.x + i,  Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x + i, 0, transform.position.z - j)), transform.position.z - j));
                ultForce += Avoid(new Vector3(transform.position.x - i,  Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x - i, 0, transform.position.z - j)), transform.position.z - j));
                ultForce += Avoid(new Vector3(transform.position.x - i,  Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x - i, 0, transform.position.z + j)), transform.position.z + j));
            }
        }

        transform.forward = velocity;
        Debug.DrawLine(transform.position, ((transform.forward * maxSpeed) + transform.position), Color.black);
        Debug.DrawLine(transform.position, ((transform.right * maxSpeed) + transform.position), Color.black);
        
        // Normalising makes the final force maxForce long whichever terms were added.
        ultForce.Normalize();
        ultForce *= maxForce;

        ApplyForce(ultForce);

        //Normalising the velocity vector so the rat doesnt move faster in the direction he's seeking
        velocity.Normalize();

        if (OilCollision())
        {
            velocity *= reducedSpeed;
        }
        else
        {
            velocity *= maxSpeed;
        }

        velocity += acceleration * Time.deltaTime;

        position += velocity * Time.deltaTime;

        direction = velocity.normalized;

        acceleration = Vector3.zero;


        transform.position = position;
    }


    void ApplyForce(Vector3 force)
    {
        acceleration += force / mass;
    }
    public Vector3 Seek(Vector3 targetPos)
    {
        Vector3 desired = targetPos - position;
        desired.Normalize();
        desired *= maxSpeed;

        Vector3 steer = desired - velocity;

        
        return steer;
    }
    
    // Flee method 
    public Vector3 Flee(Vector3 targetPos)
    {
        Vector3 diff = targetPos - transform.position;

        if(diff.magnitude > sight)
        {
            return Vector3.zero;
        }
        Vector3 desired = position - targetPos;
        desired.Normalize();
        desired *= maxSpeed;

        Vector3 steer = desired - velocity;


        return steer;
    }

    public Vector3 Avoid(Vector3 obstaclePos)
    {
        //find vector between the obstacle and this Boid
        Vector3 vecToObstacle = obstaclePos - transform.position;

        /*dot product to find if were facing the obstacle or to the side of it*/
        float dotForward = Vector3.Dot(vecToObstacle, transform.forward);
        if (dotForward <= 0) // if its behind current vector then ignore
        {
            return Vector3.zero;
        }

        //only on objects within sight is what we are using this for so if its too far away ignore as well
        if (vecToObstacle.magnitude > sight/2)
        {
            return Vector3.zero;
        }
        //to decide which way to go around the obstacle we find which side the obstacle was on using the dot product
        float dotRight = Vector3.Dot(vecToObstacle, transform.right);
        Vector3 desiredDir = transform.right;
        if (dotRight > 0) //then we need to turn away from the right of the Boid
        {
            desiredDir = -transform.right;
        }
        //complete the stear function using a desired
        desiredDir.Normalize();
        desiredDir *= maxSpeed;
        return desiredDir;
    }

    public bool OilCollision()
    {
        foreach(GameObject g in oilList)
        {
            Vector3 vecToObs = transform.position - g.transform.position;
            if (vecToObs.magnitude < g.transform.localScale.x / 2)
            {
                return true;
            }
        }
        return false;
    }
}
