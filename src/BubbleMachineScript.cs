/*
 * Spawns numberOfBubbles copies of the bubble prefab, gives each one this object as its creator,
 * and adds one more per frame whenever the list holds fewer than numberOfBubbles.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleMachineScript : MonoBehaviour
{
    public GameObject bubble;
    public int numberOfBubbles;

    private List<GameObject> bubbles;
    // Start is called before the first frame update
    void Start()
    {
        bubbles = new List<GameObject>();
        for(int i = 0; i < numberOfBubbles; i++)
        {
            bubbles.Add(Instantiate(bubble));
        }

        foreach(GameObject b in bubbles)
        {
            // creator is set in the same frame as Instantiate, before the bubble's own Start runs,
            // and its ResetPosition needs it.
            b.GetComponent<BubbleMovement>().creator = gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(bubbles.Count < numberOfBubbles)
        {
            bubbles.Add(Instantiate(bubble));
            bubbles[bubbles.Count - 1].GetComponent<BubbleMovement>().creator = gameObject;
        }
    }
}
