/*
 * A trigger that reacts when a collider tagged Body enters before the drive finishes: it vibrates
 * the device, sends a wheel index to the sender and the driving camera, destroys itself and plays
 * its clip.
 */
using UnityEngine;

public class ConCollision : MonoBehaviour
{
	public AudioClip	clip;

	public Sender sender;

	int _index = 0;
	
	DrivingCamera Cam;
	
	// Use this for initialization
	void	Start()
	{
		Cam = GameObject.Find ("DrivingCamera").GetComponent<DrivingCamera> ();
	}

	void	OnTriggerEnter(Collider other)
	{
		if (Driving.finish)
		{
			return;
		}

		if (other.transform.tag != "Body")
		{
			return;
		}

		// Wheel names map to 11 to 14; any other Body part reuses the last index, which starts at
		// 0.
		if (other.transform.name == "Wheel_F_R")
		{
			_index = 11;
		}
		
		if (other.transform.name == "Wheel_F_L")
		{
			_index = 12;
		}
		
		if (other.transform.name == "Wheel_R_R")
		{
			_index = 13;
		}
		
		if (other.transform.name == "Wheel_R_L")
		{
			_index = 14;
		}
		
		DeviceVibrate.Play();

		sender.SendMessage("OnCollisionCon", _index);
		Cam.SendMessage("WheelIndex", _index);

		Destroy(gameObject);
		
		if(null != clip) { DeviceSound.Instance.Play(clip, DeviceSound.Instance.Effect); }
	}
}
