/*
 * Turns a tank's turret and gun from touchpad input through two virtual transforms. Each frame the
 * touchpad axes rotate virtualTurret around world Y and virtualGun around world X, and the gun
 * pitch is clamped. The visible turret, and the gun when top-down is allowed, lerp toward those
 * virtual angles. While the turret is driven, the moving and idle sounds stop and the turret sound
 * plays.
 */
using UnityEngine;

namespace JoyStickNew{
	public class CameraFollowExample : MonoBehaviour
	{
		private CNAbstractController RotateJoystick;
		Tank3DSoundManager soundManager;
		public float RotationSpeed = 10f;
		public Transform virtualTurret;
		public Transform virtualGun;
		
		public float maxUpTurret= -20f;
		public float maxDownTurret= 5f;
		public GameObject turretGun;
		
		public GameObject TurretTank;
		public float TurretLerpSpeed = 2f;
		public float GunLerpSpeed = 4f;
		public AudioSource turretVolume;
		public AudioSource aSourceIdle,aSourceMoving,aSourceTurret;
		// Use this for initialization
		void Start () {
			soundManager=FindObjectOfType<Tank3DSoundManager>();
			turretVolume = gameObject.transform.parent.GetComponent<AudioSource>();
		}
		
		/// <summary>
		/// Looks the touchpad up by tag on each call; when it is not found, the previously found
		/// controller is returned, or null if none was ever found.
		/// </summary>
		private CNAbstractController GetTouchPad(){
			if(GameObject.FindGameObjectWithTag("TouchpadControls") != null){
				RotateJoystick = GameObject.FindGameObjectWithTag("TouchpadControls").GetComponent<CNAbstractController>();
			}
			return RotateJoystick;
		}
		
		
		// Update is called once per frame
		void Update ()
		{
			if(GetTouchPad() != null)
			{
				float tempRotation = RotateJoystick.GetAxis("Horizontal") * RotationSpeed * Time.deltaTime;	
				float tempPitch = RotateJoystick.GetAxis("Vertical") * RotationSpeed * Time.deltaTime;
				virtualTurret.Rotate(0f, tempRotation, 0.0f, Space.World);
				virtualGun.Rotate(tempPitch, 0.0f, 0.0f, Space.World);
				
				// Euler X is reported in 0..360, so 350 becomes -10 before clamping; with the
				// defaults the pitch stays between -20 and 5.
				float angle = virtualGun.transform.localRotation.eulerAngles.x;
				if (angle > 180f)
					angle -= 360f;
				virtualGun.transform.localRotation = Quaternion.Euler(ClampAngle(angle,maxUpTurret,maxDownTurret),virtualGun.transform.localRotation.eulerAngles.y, 0);
				
				if(turretGun != null && Constants.IsTopDownAllowd){
					Vector3 turretGunAngle = turretGun.transform.localEulerAngles;
					// The real gun lerps toward the negated virtual pitch, and LerpAngle takes the
					// short way around 360.
					turretGunAngle = new Vector3(Mathf.LerpAngle(turretGunAngle.x,-virtualGun.localEulerAngles.x,Time.deltaTime*TurretLerpSpeed),turretGunAngle.y,turretGunAngle.z);
					turretGun.transform.localEulerAngles = turretGunAngle;
				}
				if(TurretTank != null)
				{
					Vector3 TurretTankAngle = TurretTank.transform.localEulerAngles;
					TurretTankAngle = new Vector3(TurretTankAngle.x,Mathf.LerpAngle(TurretTankAngle.y,virtualTurret.transform.localEulerAngles.y,Time.deltaTime*TurretLerpSpeed),TurretTankAngle.z);
					TurretTank.transform.localEulerAngles = TurretTankAngle;
					if(aSourceMoving != null && aSourceMoving.isPlaying)
					{
						aSourceMoving.Stop();
					}
					if(aSourceIdle != null && aSourceIdle.isPlaying)
					{
						aSourceIdle.Stop();
					}
					if(aSourceTurret != null && !aSourceTurret.isPlaying)
					{
						aSourceTurret.Play();
					}
					
				}
			}
		}
		
		/// <summary>
		/// Shifts angles just outside -360..360 by one turn, then clamps; for example 370 with min
		/// -20 and max 5 becomes 10, then 5.
		/// </summary>
		public static float ClampAngle(float angle,float min,float max){
			if (angle < -360F)
				angle += 360F;
			if (angle > 360F)
				angle -= 360F;
			return Mathf.Clamp(angle, min, max);
		}
		
	}
}
