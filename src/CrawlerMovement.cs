using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waypoint follower: seeks targets in order, hides the reached target's mesh and shows the next
/// one.
/// </summary>
public class CrawlerMovement : MonoBehaviour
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
    public float maxForce;

    //direction
    private Vector3 direction;

    public float sight;
    public float collisionRadius;

    private float reducedSpeed;

    public List<GameObject> targets;
    private int currentTarget;

    public List<GameObject> obstacles;
    public List<GameObject> oilList;

    // Start is called before the first frame update
    void Start()
    {
        position = transform.position;

        currentTarget = 0;

        // Requires an object named SceneManager with SceneSetup whose oilList is already filled,
        // so SceneSetup.Start must run first.
        oilList = GameObject.Find("SceneManager").GetComponent<SceneSetup>().oilList;
        reducedSpeed = maxSpeed / 3;
    }

    // Update is called once per frame
    void Update()
    {
        ultForce = Vector3.zero;

        ultForce += Seek(targets[currentTarget].transform.position);
        // Reaching within collisionRadius advances the waypoint; targets must be non-empty or
        // indexing throws.
        if (collisionRadius > (transform.position - targets[currentTarget].transform.position).magnitude)
        {
            targets[currentTarget].GetComponent<MeshRenderer>().enabled = false;
            currentTarget++;
            // Wraps back to the first waypoint so the route loops.
            if(currentTarget == targets.Count)
            {
                currentTarget = 0;
            }

            targets[currentTarget].GetComponent<MeshRenderer>().enabled = true;
        }

        // Uses last frame's velocity; a zero vector on the first frame yields no usable facing.
        transform.forward = velocity;
        Debug.DrawLine(transform.position, ((transform.forward * maxSpeed) + transform.position), Color.black);
        Debug.DrawLine(transform.position, ((transform.right * maxSpeed) + transform.position), Color.black);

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

        // Vertical speed is dropped so the crawler stays on the x/z plane; CrawlerPosition handles
        // height.
        velocity.y = 0;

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

    /// <summary>
    /// Returns a sideways steer of length maxSpeed for obstacles ahead and within half of sight,
    /// otherwise zero.
    /// </summary>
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
        if (vecToObstacle.magnitude > sight / 2)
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

    /// <summary>
    /// Inside a patch when closer than half its x scale, i.e. the patch is treated as a sphere of
    /// that diameter.
    /// </summary>
    public bool OilCollision()
    {
        foreach (GameObject g in oilList)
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
