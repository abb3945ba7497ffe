/*
 * Polls the keyboard each frame: Space shakes the camera and fires, A and D turn the turret, and
 * the arrow keys drive the tank.
 */
using UnityEngine;

public class KeyBoardController : MonoBehaviour {


	public TankController Tank;
	

	void Update () {  

		if(Input.GetKeyDown(KeyCode.Space))
		{
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraEffects>().fireShakeCamera();
			Tank.fireRocket();
		}

		if(Input.GetKey(KeyCode.A)){
			Tank.turnTurretLeft();
		}
		
		if(Input.GetKey(KeyCode.D)){
			Tank.turnTurretRight();
		}
		
		// Releasing any arrow sets idle before the held-key checks run, so an arrow still held
		// re-issues its move in the same frame.
		if(Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow) ||Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.LeftArrow)){
			Tank.setIdle();	
		}
		
		if(Input.GetKey(KeyCode.UpArrow)){
			Tank.moveForward();
		}
		
		if(Input.GetKey(KeyCode.DownArrow)){
			Tank.moveBackward();
		}
		
		if(Input.GetKey(KeyCode.RightArrow)){
			Tank.moveRight();
		}
		
		if(Input.GetKey(KeyCode.LeftArrow)){
			Tank.moveLeft();
		}
	}
}
