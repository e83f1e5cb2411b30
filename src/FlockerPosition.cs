/*
 * Keeps a flocker from ending up under the terrain, lifting it only when it is below the ground
 * height sampled under its x/z.
 */
using UnityEngine;

public class FlockerPosition : MonoBehaviour
{
    //postition
    private float xPos;
    private float yPos;
    private float zPos;

    // Start is called before the first frame update
    void Start()
    {
        xPos = transform.position.x;
        zPos = transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z)))
        {
            yPos = Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z));
            // Lifts by the full localScale.y; for example, ground at 20 and a scale of 2 puts it
            // at 22.
            yPos += transform.localScale.y;

            xPos = transform.position.x;
            zPos = transform.position.z;

            transform.position = new Vector3(xPos, yPos, zPos);
        }
    }
}
