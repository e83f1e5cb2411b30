/*
 * Camera follow that, after all Update calls, eases toward a point distance units behind the
 * target and height above it, and turns to face the way the target faces.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 3.0f;
    public float height = 1.5f;
    public float heightDampening = 2.0f;
    public float positionDampening = 2.0f;
    public float rotationDampening = 2.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // LateUpdate is called once per frame after all Update calls
    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        float wantedHeight = target.position.y + height;
        float currentHeight = transform.position.y;

        // The lerp fraction is dampening times deltaTime: with 2.0 at 0.02 s per frame, each frame
        // closes 4% of the remaining gap.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDampening * Time.deltaTime);

        Vector3 wantedPosition = target.position - target.forward * distance;

        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * positionDampening);

        // Height is eased on its own and overrides the y produced by the position lerp.
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        transform.forward = Vector3.Lerp(transform.forward, target.forward, Time.deltaTime * rotationDampening);
    }
}
