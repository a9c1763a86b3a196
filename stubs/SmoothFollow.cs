// Stand-in for SmoothFollow (Unity's standard camera-follow script); own code written from the game's calls.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f, height = 5.0f, heightDamping = 2.0f, rotationDamping = 3.0f;

	/// <summary>Damps yaw and height toward the target, sits distance behind it and looks at it.</summary>
	void LateUpdate() {
		if (target == null) return;
		float yaw = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
		Vector3 pos = target.position - (Quaternion.Euler(0, yaw, 0) * Vector3.forward) * distance;
		pos.y = y;
		transform.position = pos;
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
}
