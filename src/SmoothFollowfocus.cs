using UnityEngine;

public class SmoothFollowfocus : MonoBehaviour {
	
	public Transform target;
	public float distance ;
	public float height ;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	private int lerpSpeed = 8;
    public float localHeight = 8f;
    public int minFactor = 10;


    // Use this for initialization
    void Start () {
		// Start overwrites any inspector values for these four fields.
		distance = 10;	
		height = 0;
        minFactor = 1;
        localHeight = 0;
    }
	
	// Update is called once per frame
	void Update () {
        // Pushes the CameraRotation.y value up to the floor localHeight / minFactor when it falls
        // below it.
        if (CameraRotation.y <= localHeight / minFactor)
        {
            CameraRotation.y = localHeight / minFactor;
        }
        // Eases toward the target height. At 60 fps, t = deltaTime * 8 ≈ 0.13, so about 13% of the
        // gap closes per frame.
        height = Mathf.Lerp(height, CameraRotation.y, Time.deltaTime * lerpSpeed);

        // Keeps height within [localHeight / minFactor, localHeight].
        if (height < localHeight / minFactor)
        {
            height = localHeight / minFactor;
        }

        if (height > localHeight)
        {
            height = localHeight;
        }
    }

	
	/// <summary>
	/// Runs after Update so the camera reads the target's pose after it has moved this frame.
	/// </summary>
	void LateUpdate () {

		//No target, just return..
		if (!target)
			return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Backs off along the damped yaw only, so the target's pitch and roll never move the
		// camera.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		if (!float.IsNaN (currentHeight)) { 
			transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		}
		
		// Always look at the target
		transform.LookAt (target);
	}
}
