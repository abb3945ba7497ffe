/*
 * Runs a level-gated tutorial for the zoom, fire and turn controls. Start reads the cleared level:
 * at 2 or above it enables the regular controls and deactivates its own GameObject, and below 2 it
 * hides most controls and stays active. Update then polls state each frame. Once firstTank's
 * health reaches 0, it schedules StartTutorial after 3 s and swaps the rocket button for the zoom
 * button. The static isZoom flag is consumed to start the fire hint, and the static zoomed flag
 * together with IsTankDestroyed drive the final hides.
 */
using UnityEngine;
using System.Collections;


public class ZoomTutorial : MonoBehaviour
{
    public Camera cam;
    public GameObject hand;
    public GameObject hand2;
    string str = "";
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
    public static bool zoomed;
    public GameObject left;
    public GameObject firebutton;
    public GameObject firehand;
    public GameObject firstTank;
    public GameObject pauseButton;
    public GameObject airStrikeButton;
    public GameObject joystick;
    public GameObject touchControl;
    public static bool isZoom  = false;
    public bool hasZoomed;
    /// <summary>
    /// Lets the first-tank check in Update fire a single time.
    /// </summary>
    bool tobezoomed = true;
    private bool tankdestroyed;


    public GameObject zoom;
    public Transform TankTurretDir;
    public Transform Solider;
    public bool IsTankDestroyed;
    public GameObject MenuButtonOnLevelup;
    // Use this for initialization
    void Start()
    {
        int level = PreferenceManager.getClearedLevel();

        // For example, level 3 turns the controls on without the air strike button, and level 4
        // adds it.
        if(level >= 2)
        {

            if (firebutton != null)
            {
                fireButton.SetActive(true);
            }
            if (zoomButton != null)
            {
                zoomButton.SetActive(true);
            }
            if (rocketButton != null)
            {
                rocketButton.SetActive(true);
            }
            if (level > 3)
            {
                airStrikeButton.SetActive(true);

            }

            if (joystick != null)
            {
                joystick.SetActive(true);
            }
            if (touchControl != null)
            {
                touchControl.SetActive(true);
            }
            // Deactivating this GameObject stops Update, so none of the tutorial steps run for
            // players past level 1.
            gameObject.SetActive(false);
        }
        else
        {
            if (touchControl != null)
            {
                touchControl.SetActive(false);
            }
            fireButton.SetActive(false);
            autoAimButton.SetActive(false);
            rocketButton.SetActive(true);
            hand2.SetActive(false);
            hand.SetActive(false);
            tutorialText.SetActive(false);
            zoomButton.SetActive(false);
            Constants.IsTopDownAllowd = false;
            if(pauseButton != null)
            {
                pauseButton.SetActive(false);
            }
            if (MenuButtonOnLevelup != null)
            {
                MenuButtonOnLevelup.SetActive(false);
            }
        }
    }

   

    void Update()
    {
        // The firstTank null test comes before GetComponent, so a missing tank skips the check
        // instead of throwing.
        if (tobezoomed && firstTank != null && firstTank.GetComponent<HealthController>().health <= 0)
        {
            Invoke("StartTutorial", 3);
            rocketButton.SetActive(false);
            zoomButton.SetActive(true);
            tobezoomed = false;
        }
        if (isZoom)
        {
            // The flag is cleared as soon as it is seen, so each time it is set to true StartFire
            // runs once.
            isZoom = false;
            StartFire();
        }
        // The two tankdestroyed and hasZoomed gates make these blocks run in order and once each:
        // first while still zoomed after the kill, then after zooming back out.
        if (!tankdestroyed && zoomed && IsTankDestroyed)
        {
            left.SetActive(false);
            tankdestroyed = true;
        }
        if (!hasZoomed && !zoomed && tankdestroyed)
        {
            hasZoomed = true;
            hand2.SetActive(false);
            hand.SetActive(false);
            left.SetActive(false);
            zoom.SetActive(false);
            rocketButton.SetActive(false);

        }
    }
    public bool check = true;


   

    /// <summary>
    /// The hand pulse starts at once; after 1.6 s Delay swaps the zoom hint for the rocket hint.
    /// </summary>
    void StartFire()
    {
        Invoke("Delay", 1.6f);
        LeanTween.scale(hand2, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
    }

    void setLeftActive()
    {
        zoom.SetActive(false);
        rocketButton.SetActive(false);
        StartCoroutine(AnimateText("Move Left !"));      
        firebutton.SetActive(false);
        hand.SetActive(false);
        left.SetActive(true);
        LeanTween.moveX(left, left.transform.position.x + 150f, 1.2f).setLoopPingPong();
    }

    public void settoKillSoldier()
    {
        // Turns the turret transform by a fixed 0.019 degrees around its local Y axis on each
        // call.
        TankTurretDir.Rotate(0, 0.019f, 0);
        StartCoroutine(AnimateText("Kill the Soldier !"));
        
        firehand.SetActive(true);
        firebutton.SetActive(true);
        left.SetActive(false);
        LeanTween.scale(firehand, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
    }


    void Delay()
    {
        zoomButton.SetActive(false);
        hand.SetActive(false);
        rocketButton.SetActive(true);
        hand2.SetActive(true);
        tutorialText.SetActive(false);
    }

    void ButtonOff()
    {
        hand2.SetActive(false);
        hand.SetActive(false);
        tutorialText.SetActive(false);

    }

    public void StartTutorial()
    {
        tutorialText.SetActive(true);
        StartCoroutine(AnimateText(textmesh.text));
        hand.SetActive(true);
        hand2.SetActive(false);
        LeanTween.scale(hand, Vector2.one * 0.7f, 0.5f).setLoopPingPong();

    }
    public void zoomOut()
    {
        tutorialText.SetActive(true);
        StartCoroutine(AnimateText("Zoom Out!"));
        hand.SetActive(true);
        hand2.SetActive(false);
        LeanTween.scale(hand, Vector2.one * 0.7f, 0.5f).setLoopPingPong();
    }

    /// <summary>
    /// Builds the text in the str field one character every 0.03 s, so a 20-character message takes
    /// 0.6 s; the trailing 2 s wait only delays the coroutine's end.
    /// </summary>
    IEnumerator AnimateText(string strComplete)
    {
        int i = 0;
        str = "";
        while (i < strComplete.Length)
        {
            str += strComplete[i++];
            textmesh.text = str;
            yield return new WaitForSeconds(.03f);
        }
        yield return new WaitForSeconds(2);


    }
}
