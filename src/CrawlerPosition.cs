using UnityEngine;

/// <summary>
/// Snaps the object to the terrain surface each frame, lifted by half its height so it rests on
/// top.
/// </summary>
public class CrawlerPosition : MonoBehaviour
{
    float xPos;
    float yPos;
    float zPos;

    // Start is called before the first frame update
    void Start()
    {
        xPos = transform.position.x;
        zPos = transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        yPos = Terrain.activeTerrain.SampleHeight(new Vector3(transform.position.x, 0, transform.position.z));
        yPos += transform.localScale.y / 2;

        xPos = transform.position.x;
        zPos = transform.position.z;

        transform.position = new Vector3(xPos, yPos, zPos);
    }
}
