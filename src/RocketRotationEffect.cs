using UnityEngine;

public class RocketRotationEffect : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // Turns 6 degrees about local Z every frame, so spin speed rises with frame rate.
        transform.Rotate(0, 0, 6);
    }
}
