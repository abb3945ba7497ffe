/*
 * Destroys its GameObject, with its children, timeOut seconds after Awake, through an Invoke
 * scheduled once.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour
{
    
    public float timeOut = 1.0f;
    private bool detachChildren = false;

    // Use this for initialization
    void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    void DestroyNow()
    {
        if (detachChildren)
        {
            transform.DetachChildren();
        }
        DestroyObject(gameObject);
    }
}
