/*
 * Scripts a one-off tutorial cutscene that starts once the enemy tank's health falls below zero.
 * Combat buttons are hidden, the helicopter hidden at start is shown at a fixed spot, the camera
 * glides to it and a tutorial text is typed out. The helicopter then starts moving, the camera
 * returns, and the buttons come back with a pulsing hand. All timing comes from chained Invoke
 * delays, and the check flag keeps the sequence from being scheduled twice.
 */
using UnityEngine;
using System.Collections;

public class HelicopterTutorial : MonoBehaviour {


    public Camera cam;
    public GameObject hand;
    string str;
    public TextMesh textmesh;
    public GameObject tutorialText;
    public GameObject enemyTank;
    public GameObject heli;
    public GameObject aim;
    public GameObject cameraResetPosition;
    public GameObject zoomButton;
    public GameObject fireButton;
    public GameObject rocketButton;
    public GameObject autoAimButton;
    public GameObject gObject;

    CameraEffects cameraEffect;
   
    
    /// <summary>
    /// Cleared the first time the sequence is scheduled; after that, Update only parks the aim
    /// marker.
    /// </summary>
    public bool check = true;
    

	// Use this for initialization
	void Start () {
        cameraEffect = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>();
        hand.SetActive(false);
        tutorialText.SetActive(false);
        // Hides the helicopter one second in so that setCamera can reveal it later.
        Invoke("Delay", 1f);
	}
    void Delay()
    {
        heli.gameObject.SetActive(false);
    }
    void ButtonsOff()
    {

        fireButton.SetActive(false);
        rocketButton.SetActive(false);
        zoomButton.SetActive(false);
    }

    void ButtonsOn()
    {
        hand.SetActive(true);
        
        autoAimButton.SetActive(true);
        fireButton.SetActive(true);
        rocketButton.SetActive(true);
        zoomButton.SetActive(true);
    }

	// Update is called once per frame
	void Update () {
        if (enemyTank != null)
        {
            // The test is strictly below zero, so a tank at exactly 0 health does not start the
            // tutorial.
            if ((enemyTank.GetComponent<HealthController>().health < 0))
            {
                if (check && !(cameraEffect.isZoomed))
                {
                    check = false;
                    ButtonsOff();
                    Invoke("setCamera", 2f);


                }
                else if (check && cameraEffect.isZoomed)
                {
                    check = false;
                    // When zoomed, the zoom is undone first, adding one second before the same
                    // two-second wait before setCamera.
                    Invoke("ZoonOut", 1f);
                }
                else
                {
                    aim.transform.position = new Vector3(1000, 1000, 100);
                }
            }
        }
	}

    void ZoonOut()
    {
        cameraEffect.changeZoom();
        check = false;
        ButtonsOff();
        Invoke("setCamera", 2f);
    }
    void setCamera()
    {
        heli.SetActive(true);
        heli.transform.position = new Vector3(172.5f, 65.2f, 227.7f);
        // Timeline from this call: typing starts at 2s, helicopter movement and the camera return
        // come at 5s, and the buttons come back at 6.5s.
        Invoke("enableCopterMovement", 5f);
        // LookAt runs before the move starts, so the camera aims at the helicopter from its old
        // spot and keeps that rotation while iTween slides it.
        cam.gameObject.transform.LookAt(heli.transform);
        iTween.MoveTo(cam.gameObject, iTween.Hash("position", new Vector3(202.2f, 65.8f, 248.4f), "time", 2));
        Invoke("setTutorialPosition", 2f);
        Invoke("setOriginalPosition", 5f);
    }
    void doNothing()
    {

    }

    void enableCopterMovement()
    {
        heli.GetComponent<HelicpoterMoving>().enabled = true;
    }

    void EnableTutorialButtons()
    {
        hand.SetActive(true);
        autoAimButton.SetActive(true);
    }

    void setOriginalPosition()
    {
        LeanTween.scale(hand, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
        cam.gameObject.transform.localRotation = Quaternion.EulerAngles(0, 0, 0);
        iTween.MoveTo(cam.gameObject, iTween.Hash("position", cameraResetPosition.transform.position, "time", 2));
        // Hides the text at 5s. Typing starts at 2s at 0.03s per character, so a 100-character
        // text only just finishes.
        tutorialText.SetActive(false);
        Invoke("ButtonsOn", 1.5f);

    }

    void setTutorialPosition()
    {
       
        tutorialText.SetActive(true);
        StartCoroutine(AnimateText(textmesh.text));
    }

    /// <summary>
    /// Reads the full text once, then rebuilds textmesh from an empty str, adding one character
    /// every 0.03 seconds.
    /// </summary>
    IEnumerator AnimateText(string strComplete)
    {
        int i = 0;
        str = "";
        while (i < strComplete.Length)
        {
            str += strComplete[i++];
            textmesh.text = str;
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(2f);
    }
    
}
