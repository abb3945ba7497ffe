/*
 * Turns two on-screen joysticks into tank commands every frame. One stick turns the turret and the
 * other drives the hull, and each stick is ignored until its touch force passes its threshold.
 */
using UnityEngine;

public class DoubleJoyStickController : MonoBehaviour {

	private const float touchForce = 20.0f;
	private const float touchX = 60.0f;
	private const float touchY = 50.0f;

	private const float touchForceTurret = 30.0f;
	private const float touchXTurret = 30.0f;

	//Public members

	//reference to joyStick script.
	public UMJDemo_Joystick TankControlJoyStick;
	public UMJDemo_Joystick TurretControlJoyStick;
	public TankController Tank;


	void Update () {
		if(TurretControlJoyStick.JSK_TouchForce > touchForceTurret){
			if(TurretControlJoyStick.JSK_Direction.x > touchXTurret ){
				Tank.turnTurretRight();
			}else if(TurretControlJoyStick.JSK_Direction.x < -touchXTurret ){
				Tank.turnTurretLeft();
			}
		}
		
		
		// Below a force of 20 the tank is set idle. Above it the axis checks are independent, so a
		// push of (70, 60) calls both moveForward and moveRight in the same frame.
		if(TankControlJoyStick.JSK_TouchForce < touchForce){
			Tank.setIdle();
		}else{
			if(TankControlJoyStick.JSK_Direction.y > touchY ){
				Tank.moveForward();
			}
			if(TankControlJoyStick.JSK_Direction.y < -touchY ){
				Tank.moveBackward();
			}
			
			if(TankControlJoyStick.JSK_Direction.x > touchX ){
				Tank.moveRight();
			}
			
			if(TankControlJoyStick.JSK_Direction.x < -touchX ){
				Tank.moveLeft();
			}
		}
	}
}
