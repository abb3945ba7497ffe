using UnityEngine;

public class SoldierDestroy : MonoBehaviour
{
    public GameObject deathAnimation;

    private HealthController hc;

    private bool cheack;
    // Use this for initialization
    void Start()
    {
        hc = gameObject.GetComponent<HealthController>();

        // The handler subscribes once in Start; objects that die earlier are never removed.
        hc.onDeath += playDeathAnim;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void playDeathAnim()
    {
        // The 3 second delay leaves time for the death animation before removal.
        Invoke("destroyObject", 3);
    }

    void destroyObject()
    {
        Destroy(hc.gameObject);
    }
}
