using UnityEngine;

/// <summary>
/// The machine's drive: pedals, gear and handle become wheel torques and the front steer angle.
/// </summary>
public class Driving : MonoBehaviour {

	public enum GEAR
	{
		D,
		N,
		R
	}

	// Course flags shared with DriveMap and DriveMessage; the mode scene sets them before loading.
	public static bool finish;
	public static bool tutorial = true;
	public static bool start_at_end;

	public WheelCollider[] frontWheels;
	public WheelCollider[] rearWheels;

	public float maxMotorTorque = 400.0f;
	public float maxBrakeTorque = 1000.0f;
	public float maxSteerAngle = 35.0f;

	// Pedals, 0..1.
	public float motor = 0.0f;
	public float brake = 0.0f;

	public GEAR gear = GEAR.N;

	// Steering, -1 (left) to 1 (right).
	float handle = 0.0f;

	public void OnGearD()
	{
		gear = GEAR.D;
		GameEvent.notify(GameEvent.TAG.DRIVE_GEAR_D);
	}

	public void OnGearR()
	{
		gear = GEAR.R;
		GameEvent.notify(GameEvent.TAG.DRIVE_GEAR_R);
	}

	public void OnGearN()
	{
		gear = GEAR.N;
		GameEvent.notify(GameEvent.TAG.DRIVE_GEAR_N);
	}

	public void OnHandle(float value)
	{
		value = Mathf.Clamp(value, -1.0f, 1.0f);
		// Raised only on a change, so a handle that reports every frame does not flood the guide.
		if(handle == value)	return;

		handle = value;
		GameEvent.notify(GameEvent.TAG.DRIVE_HANDLE);
	}

	void FixedUpdate()
	{
		// N gives no drive, so the machine only rolls.
		float sign = 0.0f;
		if(GEAR.D == gear)	sign = 1.0f;
		else if(GEAR.R == gear)	sign = -1.0f;

		float motorTorque = sign * Mathf.Clamp01(motor) * maxMotorTorque;
		float brakeTorque = Mathf.Clamp01(brake) * maxBrakeTorque;

		// All wheels drive and brake; only the front ones steer.
		for(int i = 0; i < frontWheels.Length; i++)
		{
			if(null == frontWheels[i])	continue;
			frontWheels[i].motorTorque = motorTorque;
			frontWheels[i].brakeTorque = brakeTorque;
			frontWheels[i].steerAngle = handle * maxSteerAngle;
		}

		for(int i = 0; i < rearWheels.Length; i++)
		{
			if(null == rearWheels[i])	continue;
			rearWheels[i].motorTorque = motorTorque;
			rearWheels[i].brakeTorque = brakeTorque;
		}
	}
}
