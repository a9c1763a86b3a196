using UnityEngine;

// One trigger, two roles: every line reports a wheel leaving it (OnCollisionOutIn); a course line also reports the machine entering it (OnCollisionOut).
public class ConLine : MonoBehaviour
{
	public Sender sender;

	// True for the course boundary.
	public bool course = false;

	void	OnTriggerEnter(Collider other)
	{
		if (!course)
		{
			return;
		}

		if (Driving.finish)
		{
			return;
		}

		if (other.transform.tag != "Body")
		{
			return;
		}

		DeviceVibrate.Play();

		sender.SendMessage("OnCollisionOut");
	}

	void	OnTriggerExit(Collider other)
	{
		if (other.transform.tag != "Body")
		{
			return;
		}

		int index = WheelIndex(other.transform.name);

		// Body parts that are not wheels are ignored.
		if (0 == index)
		{
			return;
		}

		// Sent even after the finish, so the mini camera never stays on.
		sender.SendMessage("OnCollisionOutIn", index);
	}

	/// <summary>
	/// Same numbering as ConCollision: 11 front right, 12 front left, 13 rear right, 14 rear left.
	/// </summary>
	int	WheelIndex(string name)
	{
		if (name == "Wheel_F_R")	return 11;
		if (name == "Wheel_F_L")	return 12;
		if (name == "Wheel_R_R")	return 13;
		if (name == "Wheel_R_L")	return 14;
		return 0;
	}
}
