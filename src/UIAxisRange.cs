/*
 * Places the current-angle and target-angle markers along a 340-unit bar that spans axis.min to
 * axis.max.
 */
using UnityEngine;

public class UIAxisRange : MonoBehaviour {

	[HideInInspector]
	public Diging.AXIS axis;

	public float targetAngle = 0;
	public Transform angle;
	public Transform target;

	Vector3 v1 = Vector3.zero;

	void Update ()
	{
		if(null == axis)
			return;

		float length = axis.max - axis.min;
		float pos = axis.angle - axis.min;
		SetPosition(angle, pos * (1/length));

		pos = targetAngle - axis.min;
		SetPosition(target, pos * (1/length));

	}

	void SetPosition(Transform t, float value)
	{
		// Maps 0..1 to -170..170; for example, min -30, max 60 and angle 15 give 0.5 and x = 0.
		v1.x = 340 * value - 170;
		v1.y = -12;
		t.localPosition = v1;
	}
}
