/*
 * Drives the first-level tutorial. On enable, players who have cleared more than level 1 get their
 * unlocked controls, and the tutorial object turns itself off. Other players have their controls
 * hidden and the prompt typed out. LastTankLeft polls the enemy count every half second, and
 * MoveJoystick steps through prompts and hint animations. The steps share the static
 * Constants.tutorialIncremental counter: the coroutine waits frame by frame until the counter
 * reaches each next value. LastTankLeft advances the counter from 4 to 5 and from 7 to 8.
 */
using UnityEngine;
using System.Collections;
using JoyStickNew;

public class tutorial01 : MonoBehaviour
{
    public CNThrowableTouchpad touchpas;
    public GameObject Joystick;
    public GameObject joystickForward;
    public GameObject fireButtonHand;
    public TextMesh tutText;
    public GameObject TutPanel;
    public GameObject RightSwipe;
    public GameObject touchControls;
    public GameObject joystickRight;
    public GameObject follow2;
    public GameObject touchControl;
    int enemiesCountLeft;
    Tank3DLevelController levelController;
    public Transform turretRotation;
	public GameObject fireButton;
	public GameObject pauseButton;
	public GameObject turret;
	string str;
	public TextMesh textmesh;
	public GameObject tutorialText;
	public GameObject gunFire;
	public GameObject zoomButton;
    public GameObject airStrikeButton;
    public GameObject MenuButtonOnLevelup;
	void OnEnable ()
    {
		// Worked example: with 3 levels cleared, fire, touch, gun and zoom turn on, but air strike
		// needs more than 3.
		int CurrentPlayerLevel =PreferenceManager.getClearedLevel();
		if (CurrentPlayerLevel > 1)
        {
            fireButton.SetActive(true);
            touchControl.SetActive(true);
			if(gunFire!=null){
				gunFire.SetActive(true);
			}
			if(CurrentPlayerLevel > 2){
				if(zoomButton!=null)
				zoomButton.SetActive(true);
			}
			if(CurrentPlayerLevel >3){
				if(airStrikeButton!=null)
				airStrikeButton.SetActive(true);
			}
          // This branch starts no coroutine or repeating call before the object deactivates
          // itself.
          gameObject.SetActive(false);
        }
        else
        {
			Constants.IsTopDownAllowd=false;
			fireButton.SetActive(false);
            // A Tank3DLevelController must exist in the scene, because LastTankLeft reads from it.
            levelController =FindObjectOfType<Tank3DLevelController>();
            // The first check runs after 2 s and then every 0.5 s; nothing here cancels it.
            InvokeRepeating("LastTankLeft", 2, 0.5f);
            joystickForward.SetActive(true);
            StartCoroutine(MoveJoystick());
            touchControl.SetActive(false);
			pauseButton.SetActive(false);
			StartCoroutine(AnimateText(textmesh.text));
			if(MenuButtonOnLevelup!=null)
               MenuButtonOnLevelup.SetActive(false);

        }
    }

    void LastTankLeft()
    {

        enemiesCountLeft = levelController.RemainingEnemies();

        // The counter advances only from exactly 4 or 7, so a kill at any other step changes
        // nothing.
        if (enemiesCountLeft == 1 && Constants.tutorialIncremental ==4)
        {
            Constants.tutorialIncremental = 5;
        }
      else  if (enemiesCountLeft == 0 && Constants.tutorialIncremental == 7)
        {

            Constants.tutorialIncremental = 8;
        }
    }
    IEnumerator MoveJoystick()
    {

         // setLoopClamp replays the rise to local y 5485 from the start every 1.5 s, pointing the
         // player forward.
         LeanTween.moveLocalY(joystickForward, 5485f, 1.5f).setLoopClamp();		
        // Each wait yields every frame until other code raises the counter.
        while (Constants.tutorialIncremental < 1)
        {
            yield return new WaitForEndOfFrame();
        }
        joystickForward.SetActive(false);
        joystickRight.SetActive(true);
        tutText.text = "Turn Joystick Left to turn Tank";
        LeanTween.moveLocalX(joystickRight, -582f, 1.5f).setLoopClamp();
        while (Constants.tutorialIncremental < 2)
        {
            yield return new WaitForEndOfFrame();
        }
        joystickForward.SetActive(true);
        joystickRight.SetActive(false);
        // Cancelling first keeps the new tween from fighting the earlier loop on the same object.
        LeanTween.cancel(joystickForward);
        LeanTween.moveLocalY(joystickForward, 5485f, 1.5f).setLoopClamp();
        tutText.text = "Move forward towards Enemy Tank";
        while (Constants.tutorialIncremental < 3)
        {
            yield return new WaitForEndOfFrame();
        }
        joystickForward.SetActive(false);
        tutText.text = "Aim On The Enemy Tank";
        Joystick.SetActive(false);
        RightSwipe.SetActive(true);
        LeanTween.moveLocalX(RightSwipe, -200f, 1.5f).setLoopClamp();
        
        while (Constants.tutorialIncremental < 4)
        {
            yield return new WaitForEndOfFrame();
        }
        RightSwipe.SetActive(false);
        tutText.text = "Now Press Fire Button";
        fireButtonHand.SetActive(true);
        // Pulses the hand toward 0.7 scale and back every half second.
        LeanTween.scale(fireButtonHand, Vector2.one * .7f, .5f).setLoopPingPong();
        while (Constants.tutorialIncremental < 5)
        {
            yield return new WaitForEndOfFrame();
        }
        fireButtonHand.SetActive(false);


        ///////////////////////////----second time move forward---------------------------------//////


        joystickForward.transform.localPosition = new Vector3(-683,5379.714f,-69.6036f);
        // Its position is reset just above and its old tweens are cancelled, so this tween starts
        // from the same point as the first one.
        joystickForward.SetActive(true);
        Joystick.SetActive(true);
        LeanTween.cancel(joystickForward);
        LeanTween.moveLocalY(joystickForward, 5485f, 1.5f).setLoopClamp();
        tutText.text = "Now Move forward to Kill Another Enemy Tank";
        touchControls.SetActive(true);
        follow2.GetComponent<JoyStickNew.CameraFollowExample>().enabled = true;
        // Keeps 90% decay on the touchpad for the free-aim phase; 889 sets it to 0 for the final
        // shot.
        touchControls.GetComponent<CNThrowableTouchpad>().SpeedDecay=0.9f;
        while (Constants.tutorialIncremental < 6)
        {
            yield return new WaitForEndOfFrame();
        }
		joystickForward.SetActive(false);
		Joystick.SetActive(true);
		// Types the prompt into textmesh one character at a time.
		StartCoroutine (AnimateText ("Swipe Right"));
        RightSwipe.SetActive(true);
		LeanTween.cancel(RightSwipe);
		// The swipe hint is reset to a fixed start so its loop begins where the first swipe hint
		// did.
		RightSwipe.transform.localPosition = new Vector3(-422.631f,5579.914f,-69.60336f);
        LeanTween.moveLocalX(RightSwipe, -200f, 1.5f).setLoopClamp();
        touchControl.SetActive(true);
        // Joystick was turned on at 863 and off again here in the same frame, so it ends up
        // hidden.
        Joystick.SetActive(false);

        while (Constants.tutorialIncremental < 7)
        {
            yield return new WaitForEndOfFrame();
        }
        Joystick.SetActive(false);
        RightSwipe.SetActive(false);
		StartCoroutine (AnimateText ("Finish the Enemy !"));
        fireButtonHand.SetActive(true);
        fireButton.SetActive(true);
        LeanTween.cancel(fireButtonHand);
        LeanTween.scale(fireButtonHand, Vector2.one * .7f, .5f).setLoopPingPong();
        follow2.GetComponent<JoyStickNew.CameraFollowExample>().enabled = false;
        touchControl.SetActive(false);

        // Puts the turret into a fixed pose for the final shot, and turns turretRotation 7 degrees
        // about y.
        Vector3 targetRotation = new Vector3(-2.668042e-07f, 23f, -4f);
        turretRotation.Rotate(0, 7f, 0);
        turret.transform.localEulerAngles = targetRotation;
        touchControls.GetComponent<CNThrowableTouchpad>().SpeedDecay = 0f;

        while (Constants.tutorialIncremental < 8)
        {
            yield return new WaitForEndOfFrame();
        }
        fireButtonHand.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
	/// <summary>
	/// Shows one more character every 0.03 s, then waits 2 s; "Swipe Right" takes 0.33 s to type.
	/// Each run rebuilds the shared str field from empty.
	/// </summary>
	IEnumerator AnimateText(string strComplete)
	{			
		int i = 0;
		str = "";
		while (i < strComplete.Length)
		{
			
			str += strComplete[i++];			
			textmesh.text = str;
			yield return new WaitForSeconds(0.03F);
		}
		yield return new WaitForSeconds(2f);	
	}
}
