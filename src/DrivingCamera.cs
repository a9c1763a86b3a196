using UnityEngine;

/// <summary>
/// On the object named "DrivingCamera": follows the chosen mount, and shows the mini camera over a
/// wheel that hit a cone.
/// </summary>
public class DrivingCamera : MonoBehaviour {

	public Transform target;

	// Mounts that UIDriveCamera switches among.
	public Transform center;
	public Transform fornt;
	public Transform rear;

	// DriveMap's MiniCam; DriveMap hides it again.
	public GameObject miniCamera;

	// Wheel order as ConCollision's index minus 11: front right, front left, rear right, rear left.
	public Transform[] wheels;
	public float height = 3.0f;

	void Start()
	{
		// UIDriveCamera starts with the centre button lit.
		if(null == target)	target = center;
	}

	void LateUpdate()
	{
		if(null == target)	return;

		transform.position = target.position;
		transform.rotation = target.rotation;
	}

	/// <summary>
	/// Sent by ConCollision with 11 to 14; other indexes (a Body part that is not a wheel) are
	/// ignored.
	/// </summary>
	void WheelIndex(int index)
	{
		int i = index - 11;
		if(0 > i || wheels.Length <= i)	return;

		miniCamera.SetActive(true);
		miniCamera.transform.position = wheels[i].position + Vector3.up * height;
	}
}
