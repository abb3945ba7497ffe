using UnityEngine;

public class PrintFps : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        // Shows the current frame's instant rate, so the value jumps from frame to frame.
        GUI.Label(new Rect(20f, 80f, 100f, 100f), (1 / Time.deltaTime).ToString());
    }
}
