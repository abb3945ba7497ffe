using UnityEngine;

/// <summary>
/// Destroys its own GameObject 10 s after Start, by method name through Invoke.
/// </summary>
public class destroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("destroyObject", 10f);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void destroyObject()
    {
            Destroy(gameObject);
    }
}
