/*
 * Runs a scripted airstrike tutorial unless the saved cleared level is 3 or more. In that case it
 * turns the combat controls on and deactivates itself. Otherwise three backup tanks are held back
 * with a huge stopping distance until firstTank is destroyed, and Update then sends them at the
 * player and schedules StartTutorial once. StartTutorial pans the camera toward the tanks, fades
 * their engine sounds in, types instruction text and hides the controls; ResetPosition returns the
 * camera and then pulses the airstrike arrow. These steps are chained by Invoke with method names
 * as strings, so renaming a method silently breaks its timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AirAndMinesTutorial : MonoBehaviour
{
    public Camera cam;
    public Transform ButtonFire;
    public GameObject airStrikButton;
    public GameObject path;
    public bool aircraftTutorial;
    public bool MinesTutorial;
    public TextMesh TutorialText;
    public Transform TutorialPanel;
    public GameObject Fire, Zoom, Pause, Joystick, Gun, AutoAim;
    public GameObject tank1, tank2, tank3;
    public GameObject firstTank;
    public GameObject player;
    public GameObject camTarget;
    public GameObject CamResetPos;
	public GameObject KillShotActive;
    /// <summary>
    /// Holds the running text-typing coroutine so SetText can stop it before starting a new one;
    /// otherwise two coroutines would write TutorialText at the same time.
    /// </summary>
    private IEnumerator routine;
   	public GameObject pauseButton;
    public GameObject joystick;
    public GameObject touchControls;

    /// <summary>
    /// Stays true until CallEnemyBackUp runs; after that Update no longer calls it, so the backup
    /// tanks and the tutorial are triggered only once.
    /// </summary>
    private bool Flag = true;
    /// <summary>
    /// Engine sources that fade in while the camera shows the tanks and fade out when it returns.
    /// </summary>
    public AudioSource[] tankmove;

    // Use this for initialization
    void Start () {
        int tutorialCleared = PreferenceManager.getClearedLevel();

        // A cleared level of 3 or more means the tutorial is done, so the controls are restored
        // and this object is switched off before any tutorial step can run.
        if (tutorialCleared >= 3)
        {
            airStrikButton.SetActive(true);
            Gun.SetActive(true);
            Fire.SetActive(true);
            Zoom.SetActive(true);
            if(touchControls != null)
            {
                touchControls.SetActive(true);
            }

            if(joystick != null)
            {
                joystick.SetActive(true);
            }

            gameObject.SetActive(false);

        }
        else
        {
            if(touchControls != null)
            {
                touchControls.SetActive(false);
            }
            if(joystick != null)
            {
                joystick.SetActive(false);
            }
            
            // Hides the touch controls and joystick again one second later through disable, called
            // by name.
            Invoke("disable",1.0f);
            // A stopping distance of 1000 keeps the backup tanks from closing in; CallEnemyBackUp
            // lowers it to 30.
            tank1.GetComponent<NavMeshAgent>().stoppingDistance = 1000;
            tank2.GetComponent<NavMeshAgent>().stoppingDistance = 1000;
            tank3.GetComponent<NavMeshAgent>().stoppingDistance = 1000;

            // Found by tag here; CallEnemyBackUp reads its position, so it needs a
            // PlayerTank-tagged object in the scene.
            player = GameObject.FindGameObjectWithTag("PlayerTank");
        }
    }

    void disable()
    {
        if(touchControls != null)
            {
                touchControls.SetActive(false);
            }
            if(joystick != null)
            {
                joystick.SetActive(false);
            }
    }

    void StartTutorial() {
       
        // The camera move and sound fade start before the flag checks, so they run even when the
        // text is skipped.
        setCamera();
        
        pauseButton.SetActive(false);
        TutorialPanel.gameObject.SetActive(true);
        TutorialText.text = string.Empty;
        
        if (aircraftTutorial) {
            // A stored value of zero means the airstrike tutorial has not been played; any other
            // value deactivates this object instead.
            if (PreferenceManager.getAirStrikeTutorialPlayed() == 0) {
                Debug.Log("tutorial text");
                SetText("You have been surrounded by Enemies. Use Airstrike Button to attack Enemies from air               ");
                disableButtons();
            } else {
                Debug.Log("tutorial off");
                gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update() {

        // Unity reports a destroyed object as null, so this fires once the first tank is
        // destroyed, or at once if none was assigned.
        if (firstTank == null && Flag)
        {
            CallEnemyBackUp();
        }
    }

    void CallEnemyBackUp()
    {
        // Each tank gets the player's position at this moment; the destination is not refreshed
        // later in this class.
        tank1.GetComponent<NavMeshAgent>().destination = player.transform.position;
        tank2.GetComponent<NavMeshAgent>().destination = player.transform.position;
        tank3.GetComponent<NavMeshAgent>().destination = player.transform.position;

        tank1.GetComponent<NavMeshAgent>().stoppingDistance = 30;
        tank2.GetComponent<NavMeshAgent>().stoppingDistance = 30;
        tank3.GetComponent<NavMeshAgent>().stoppingDistance = 30;

        Flag = true;
        if (Flag)
        {
            // StartTutorial runs 0.1 s later, and Flag set to false stops Update from repeating
            // this method.
            Invoke("StartTutorial", 0.1f);
            Flag = false;
			KillShotActive.GetComponent<KillShotSetting>().isAnyEnemyCall =false;
            
        }

    }

    void SetText(string text) {
        if (routine != null) {
            StopCoroutine(routine);
        }
        // At speed 80 each character waits 1/80 = 0.0125 s, so an 80-character message types out
        // in about one second.
        routine = AnimateText(Constants.ResolveTextSize(text,24), 80);
        StartCoroutine(routine);
    }

    IEnumerator AnimateText(string text, int speed) {
        // i is incremented inside the Substring call, so each pass shows one more character and
        // the last pass shows the whole string.
        for (int i = 1; i <= text.Length;) {
            TutorialText.text = text.Substring(0, i++);
            yield return new WaitForSeconds(1f / speed);
        }
    }

    void showFireArrow() {
        if (ButtonFire != null) {
            airStrikButton.SetActive(true);
            ButtonFire.gameObject.SetActive(true);
            // Scales the arrow to 0.7 and back every 0.5 s in a ping-pong loop until it is hidden.
            LeanTween.scale(ButtonFire.gameObject, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
        }
    }

    void hideFiringArrow() {
        if (ButtonFire != null) {
            ButtonFire.gameObject.SetActive(false);
        }
    }

    public void enableButtons() {
        Fire.SetActive(true);
        Zoom.SetActive(true);
        Pause.SetActive(true);
        Joystick.SetActive(true);
        Gun.SetActive(true);
        AutoAim.SetActive(true);
        ButtonFire.gameObject.SetActive(false);
        // The panel stays visible for one more second after the controls return.
        Invoke("disablePanel", 1.0f);
    }

    public void disableButtons() {
        Fire.SetActive(false);
        Zoom.SetActive(false);
        Pause.SetActive(false);
        Joystick.SetActive(false);
        Gun.SetActive(false);
        AutoAim.SetActive(false);
    }

    public void disablePanel() {
        TutorialPanel.gameObject.SetActive(false);
    }

    void setCamera() {
        cam.gameObject.transform.LookAt(tank1.transform);
        // Both tweens take 2 s and use camTarget's local position and rotation as the goal.
        iTween.MoveTo(cam.gameObject, iTween.Hash("position", camTarget.transform.localPosition, "time", 2));
        iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", camTarget.transform.localRotation, "time", 2));
        enableMoveSounds(true);
        // ResetPosition runs at 4 s, which leaves the camera on the tanks for about 2 s after the
        // tween ends.
        Invoke("ResetPosition", 4.0f);
    }

    void ResetPosition() {
        iTween.MoveTo(cam.gameObject, iTween.Hash("position", CamResetPos.transform.position, "time", 2));
        iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", CamResetPos.transform.rotation, "time", 2));
        cam.gameObject.transform.localRotation = Quaternion.EulerAngles(0, 0, 0);
        enableMoveSounds(false);
        // Counting the 4 s wait in setCamera, the arrow appears about 5.5 s after the camera first
        // starts to move.
        Invoke("showFireArrow", 1.5f);
    }

    void enableMoveSounds(bool enable) {
        foreach (AudioSource au in tankmove)
        { 
            if (enable) {
                StartCoroutine(smoothlyUpVol(au));
            } else {
                StartCoroutine(smoothlyDownVol(au));
            }
        }
    }

    IEnumerator smoothlyUpVol(AudioSource au) {
        au.volume = 0;
        // Steps of 0.01 every 0.05 s take about 20 steps, roughly one second, to reach 0.2. The
        // assignment after the loop removes any float drift.
        while (au.volume < 0.2f) {
            au.volume += 0.01f;
            yield return new WaitForSeconds(0.05f);
        }
        au.volume = 0.2f;
    }

    IEnumerator smoothlyDownVol(AudioSource au) {
        au.volume = 0.2f;
        // Mirrors smoothlyUpVol: the volume falls from 0.2 to 0 in about one second and is then
        // set to exactly 0.
        while (au.volume > 0f) {
            au.volume -= 0.01f;
            yield return new WaitForSeconds(0.05f);
        }
        au.volume = 0;
    }
}
