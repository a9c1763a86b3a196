/*
 * Connects accelerator and brake buttons to the vehicle's motor and brake inputs and animates a
 * speed needle. MySpeed is the needle's Euler Y angle, with -100 as its rest position. Update
 * moves it each frame according to whether the accelerator is held.
 */
using UnityEngine;


public class UIDrivePedal : MonoBehaviour {
	public Driving  driving;
	public UISprite imgAccel;
	public UISprite imgBreak;
	public Transform SpeedIV;
	public Transform RPMIV;
	
	bool b_AccelIV=false;
	bool b_gearIV=true;
	/// <summary>
	/// The needle angle in degrees; -100 is the rest position the needle falls back toward.
	/// </summary>
	float MySpeed=-100; 
	
	void Start() {
		imgAccel.spriteName = "ex_Driv_Button_Accel_Normal";
	}

	public void OnPressAccel(){
		
		driving.motor = 1.0f;
		imgAccel.spriteName = "ex_Driv_Button_Accel_Push";
		GameEvent.notify( GameEvent.TAG.DRIVE_PEDAL_ACCEL );
		
		b_AccelIV=true;			
	}
	
	public void OnReleaseAccel(){
		
		driving.motor = 0.0f;
		imgAccel.spriteName = "ex_Driv_Button_Accel_Normal";
		b_AccelIV=false;
	}

	public void OnPressBreak(){
	
		driving.brake = 1.0f;
		imgBreak.spriteName = "ex_Driv_Button_Break_Push";
		GameEvent.notify( GameEvent.TAG.DRIVE_PEDAL_BREAK );
		
		// Runs once per press event, not every frame, so one brake press moves the needle back by
		// only one frame's worth.
		if(MySpeed > -100){
			MySpeed = MySpeed - 80*Time.deltaTime;	
			SpeedIV.localRotation = Quaternion.Euler(90,MySpeed,0);
		}
	}
	public void OnReleaseBreak(){
		
		driving.brake = 0.0f;
		imgBreak.spriteName = "ex_Driv_Button_Break_Normal";
	}

	void SetSpeedIV() {

		if(b_gearIV){
			SpeedIV.localRotation = Quaternion.EulerRotation(new Vector3(0,0,0.1f));
			// While accelerating, the needle rises 10 to 25 degrees per second until it passes a
			// random point between -20 and -10. It then falls 40 per second, so it jitters near
			// that band.
			if(b_AccelIV){
				RPMIV.localRotation = Quaternion.Euler(90,Random.Range(80.0f,75.0f),0);
				if(MySpeed < Random.Range(-20.0f,-10.0f)){
					MySpeed = MySpeed + Random.Range(10.0f,25.0f)*Time.deltaTime;
					SpeedIV.localRotation = Quaternion.Euler(90,MySpeed,0);
				}
				else{
					MySpeed = MySpeed - 40*Time.deltaTime;
					SpeedIV.localRotation = Quaternion.Euler(90,MySpeed,0);
				}
			}
			else{
				// When the accelerator is released, the needle falls toward -97 and is pushed back
				// up below it, so it settles oscillating around -97.
				if(MySpeed > -97){
					MySpeed = MySpeed - 40*Time.deltaTime;
					SpeedIV.localRotation = Quaternion.Euler(90,MySpeed,0);
				}	
				else{
					MySpeed = MySpeed + 30*Time.deltaTime;
					SpeedIV.localRotation = Quaternion.Euler(90,MySpeed,0);
				}	
			}
		}
		else{
			if(MySpeed > -100){
				MySpeed = MySpeed - 40*Time.deltaTime;
				SpeedIV.localRotation = Quaternion.Euler(90,MySpeed,0);
			}
		}
	}

	
	void Update() {
		
		SetSpeedIV();
		
	}
}
