/*
 * Moves one bubble vertically above the object that spawned it. While the bubble is over the
 * creator's x/z footprint, it is pushed away from the creator's centre; anywhere else, it is
 * pulled down. Every force here is vertical, so the random horizontal speed set on reset never
 * changes. The bubble respawns over the creator when it drops below the terrain or rises above
 * 150.
 */
using UnityEngine;

public class BubbleMovement : MonoBehaviour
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

    /// <summary>
    /// Must be assigned before Start, since ResetPosition reads its transform.
    /// </summary>
    public GameObject creator;

    // Start is called before the first frame update
    void Start()
    {
        ResetPosition();
    }

    // Update is called once per frame
    void Update()
    {
        ultForce = Vector3.zero;

        // Axis-aligned test against the creator's footprint: x and z must each lie within half of
        // localScale on either side of its centre, and height is ignored.
        if(transform.position.x < creator.transform.position.x + creator.transform.localScale.x / 2 && transform.position.x > creator.transform.position.x - creator.transform.localScale.x / 2 && transform.position.z < creator.transform.position.z + creator.transform.localScale.z / 2 && transform.position.z > creator.transform.position.z - creator.transform.localScale.z / 2)
        {
            ultForce += Flee(creator.transform.position);
        }
        else
        {
            ultForce += Vector3.down;
        }

        Debug.DrawLine(transform.position, ((transform.forward * maxSpeed) + transform.position), Color.black);
        Debug.DrawLine(transform.position, ((transform.right * maxSpeed) + transform.position), Color.black);

        
        // Normalizing sets the summed force to length 1, so any nonzero sum ends up exactly
        // maxForce long, whichever branch ran.
        ultForce.Normalize();
        ultForce *= maxForce;

        ApplyForce(ultForce);

        velocity += acceleration * Time.deltaTime;

        position += velocity * Time.deltaTime;

        direction = velocity.normalized;

        acceleration = Vector3.zero;


        // Tests the position drawn last frame, before the new one is written, against the terrain
        // height under the bubble and a fixed ceiling of 150.
        if(transform.position.y < Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z)) || transform.position.y > 150)
        {
            ResetPosition();
        }

        transform.position = position;
    }

    void ApplyForce(Vector3 force)
    {
        acceleration += force / mass;
    }

    // Flee method 
    public Vector3 Flee(Vector3 targetPos)
    {
        Vector3 desired = position - targetPos;
        desired.Normalize();
        desired *= maxSpeed;

        Vector3 steer = desired - velocity;
        
        // Dropping x and z keeps only the vertical part of the steering, so fleeing never alters
        // the horizontal drift.
        steer.x = 0;
        steer.z = 0;

        return steer;
    }


    // resets position to a random point above the creator
    private void ResetPosition()
    {
        // x and z span the creator's footprint; y lies between the creator's position plus its
        // full height and 5 units above that.
        xPos = Random.Range(creator.transform.position.x - creator.transform.localScale.x / 2, creator.transform.position.x + creator.transform.localScale.x / 2);
        yPos = Random.Range(creator.transform.position.y + creator.transform.localScale.y, creator.transform.position.y + creator.transform.localScale.y + 5);
        zPos = Random.Range(creator.transform.position.z - creator.transform.localScale.z / 2, creator.transform.position.z + creator.transform.localScale.z / 2);
        position = new Vector3(xPos, yPos, zPos);
        transform.position = position;
        
        velocity.x = Random.Range(-1.0f, 1.0f);
        velocity.y = 0;
        velocity.z = Random.Range(-1.0f, 1.0f);
    }
}
